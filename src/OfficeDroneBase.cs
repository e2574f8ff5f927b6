/*
 * Asset holding an employee's name, seven voice clips and an assigned chair; employee loads the
 * clips into its numbered response table.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "OfficeDroneBase", menuName = "Office/Employee Drone")]

public class OfficeDroneBase: ScriptableObject
{
    public string employeeName;
    public AudioClip response1;
    public AudioClip response2;
    public AudioClip response3;
    public AudioClip response4;
    public AudioClip chase;
    public AudioClip inTheShit;
    public AudioClip slappy;

    public Chair assignedChair;
}
