/*
 * Adds no members to OfficeDroneBase; it is a separate subclass of the same asset type.
 */
using UnityEngine;

public class OfficeDroneEmployee : OfficeDroneBase
{
    
}
