using UnityEngine;
using TMPro;

public class HUD : MonoBehaviour
{
    [SerializeField] private GameObject fartMessage;
    /// <summary>
    /// Spawns a floating popup from the fartMessage prefab under the nearest parent Canvas.
    /// </summary>
    public void SetMessage(string fMessage)
    {
        MessagePopup.Create(fMessage, GetComponentInParent<Canvas>(),fartMessage);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
