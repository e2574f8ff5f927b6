/*
 * Hover feedback for a quit button. Entering sets the animator's Hovering flag and swaps the label
 * text, and leaving restores both; QuitGame calls Application.Quit, which has no effect in the
 * editor.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class QuitButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Animator animator;
    public TextMeshProUGUI txt;


    public void OnPointerEnter(PointerEventData eventData)
    {
        animator.SetBool("Hovering", true);
        txt.text = "SHIT";
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        animator.SetBool("Hovering", false);
        txt.text = "QUIT";
    }

    public void QuitGame()
    {
        Debug.Log("QUIT!");
        Application.Quit();
    }
}
