/*
 * The pause screen. Show shows it and pauses the game through GameManager.IsPaused; Close hides it
 * and resumes the game.
 */
using UnityEngine;

public class PauseDialogueScreen : MonoBehaviour
{
    public static PauseDialogueScreen Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        SetChildrenActive(true);
        GameManager.Instance.IsPaused = true;
    }

    public void Close()
    {
        SetChildrenActive(false);
        GameManager.Instance.IsPaused = false;
    }

    private void SetChildrenActive(bool active)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(active);
        }
    }
}
