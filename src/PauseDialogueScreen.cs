/*
 * The pause screen. Show shows it and pauses the game through GameManager.IsPaused; Close hides it
 * and resumes the game.
 */
using UnityEngine;

public class PauseDialogueScreen : DialogueScreen
{
    public static PauseDialogueScreen Instance;

    void Awake()
    {
        Instance = this;
    }

    public override void Show()
    {
        base.Show();
        GameManager.Instance.IsPaused = true;
    }

    public override void Close()
    {
        base.Close();
        GameManager.Instance.IsPaused = false;
    }
}
