/*
 * Static counters that carry round results from player, which writes them when productivity runs
 * out, to ScoreTally in the next scene.
 */
using UnityEngine;
using TMPro;

public class Score : MonoBehaviour
{
    public static int fart1score;
    public static int fart2score;
    public static int fart3score;
    public static int fart4score;
    public static int slapscore;
    public static int crapped;
}
