/*
 * Shows a floating text label that rises and fades out. Create instantiates the prefab under the
 * canvas and calls Setup, which sets the text and copies its color. Update raises the label by 50
 * units per second. Once one second has passed, it lowers the copied alpha by 3 per second and
 * destroys the object when alpha drops below zero.
 */
using UnityEngine;
using TMPro;

public class MessagePopup : MonoBehaviour
{
    private float popSpeed;
    private float disappearTime;
    private float fadeSpeed;
    private Color textColor;
    private TextMeshProUGUI textMesh;


    /// <summary>
    /// textMesh is fetched in Awake rather than Start because Create calls Setup right after
    /// Instantiate, before this object's Start has run.
    /// </summary>
    void Awake()
    {
        textMesh = GetComponent<TextMeshProUGUI>();
    }
    void Start()
    {
        popSpeed = 50f;
        disappearTime = 1f;
        fadeSpeed = 3f;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position += new Vector3(0, popSpeed) * Time.deltaTime;
        disappearTime -= Time.deltaTime;
        if (disappearTime < 0)
        {
           
            textColor.a -= fadeSpeed * Time.deltaTime;
            textMesh.color = textColor;
            if (textColor.a < 0)
            {
                Destroy(gameObject);
            }
        }
        
    }

    

    public static MessagePopup Create(string popUpMessage, Canvas canvas, GameObject pfPop)
    {
        // The spawn x is the prefab text's rect width; y and z are 0.
        Vector3 pos = new Vector3(pfPop.GetComponent<TextMeshProUGUI>().rectTransform.sizeDelta.x, 0, 0);
        GameObject messageObj = Instantiate(pfPop, pos, Quaternion.identity, canvas.transform);
        MessagePopup messagePopup = messageObj.GetComponent<MessagePopup>();
        messagePopup.Setup(popUpMessage);
        return messagePopup;
    }

    public void Setup(string popUpMessage)
    {
        textMesh.SetText(popUpMessage);
        textColor = textMesh.color;
    }
}
