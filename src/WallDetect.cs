using UnityEngine;

/// <summary>
/// Trigger volume on a child of a Zombie; while it overlaps a wall it turns the parent away and
/// stops it dead.
/// </summary>
public class WallDetect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter(Collider other)
    {
        
    }
    void OnTriggerStay(Collider other)
    {
        if(other.tag.Equals("wall"))
        {
            GetComponentInParent<Zombie>().RotateFromWall();
            GetComponentInParent<Animator>().SetFloat("Speed", 0);
            GetComponentInParent<Rigidbody>().velocity = Vector3.zero;
        }
    }
    void OnTriggerExit(Collider other)
    {
        
    }
}
