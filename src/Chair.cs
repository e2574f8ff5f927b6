using UnityEngine;

/// <summary>
/// Seat state, set by Intro when someone sits or stands; player counts empty chairs to drain
/// productivity.
/// </summary>
public class Chair : MonoBehaviour
{
    public bool satUpon;

    // Start is called before the first frame update
    void Start()
    {
        satUpon = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void setSat(bool sit)
    {
        satUpon = sit;
    }

    public bool getSat()
    {
        return satUpon;
    }
    void OnTriggerEnter(Collider other)
    {
        
    }

    void OnTriggerExit(Collider other)
    {

    }
}
