/*
 * Hover feedback for the start button that swaps the animator's Hovering flag and label text on
 * pointer enter and exit; PlayGame loads the scene after the active one in build order.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using TMPro;

public class StartButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Animator animator;
    public TextMeshProUGUI txt;

    public void OnPointerEnter(PointerEventData eventData)
    {
        animator.SetBool("Hovering", true);
        txt.text = "FART";
    }

      public void OnPointerExit(PointerEventData eventData)
    {
        animator.SetBool("Hovering", false);
        txt.text = "START";
    }

    public void PlayGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
