/*
 * Fills the result labels from the static Score fields on Start, and returns to the first scene in
 * build order while Cancel is held.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class ScoreTally : MonoBehaviour
{
    public TextMeshProUGUI f1;
    public TextMeshProUGUI f2;
    public TextMeshProUGUI f3;
    public TextMeshProUGUI f4;
    public TextMeshProUGUI s1;
    public TextMeshProUGUI p1;
    // Start is called before the first frame update
    void Start()
    {
        f1.text = "Squeakers landed: " + Score.fart1score.ToString();
        f2.text = "Beefwhispers landed: " + Score.fart2score.ToString();
        f3.text = "Firm Rudes landed: " + Score.fart3score.ToString();
        f4.text = "Epic Beefs landed: " + Score.fart4score.ToString();
        s1.text = "You were slapped " + Score.slapscore.ToString() + " times!";
        // p1 is written only when at least one poop was recorded; otherwise it keeps its text from
        // the scene.
        if (Score.crapped > 0)
        {
            p1.text = "You even crapped on the floor!";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButton("Cancel"))
        {
            SceneManager.LoadScene(0);
        }
    }
}
