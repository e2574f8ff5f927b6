using UnityEngine;

public class Poop : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("poop here");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any Zombie entering the poop's trigger is told to react.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Zombie zombie = other.GetComponent<Zombie>();
        if (zombie == true)
        {
            zombie.RepremandThePoop();
        }
    }

    void OnTriggerExit(Collider other)
    {
    }
}
