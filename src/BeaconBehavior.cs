using UnityEngine;

/// <summary>
/// Waypoint linked to the next one, forming a chain read through NextBeacon.
/// </summary>
public class BeaconBehavior : MonoBehaviour
{
    public BeaconBehavior beacon;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public Vector3 NextBeaconLocation()
    {
        return beacon.transform.position; 
    }

    public BeaconBehavior NextBeacon()
    {
        return beacon;
    }
}
