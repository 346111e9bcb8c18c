/*
 * The pause screen. Show shows it and pauses the game through GameManager.IsPaused and stops the
 * clock (Time.timeScale 0), so bodies in flight hold still too; Close hides it and resumes the game.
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
        Time.timeScale = 0f;
    }

    public override void Close()
    {
        base.Close();
        GameManager.Instance.IsPaused = false;
        Time.timeScale = 1f;
    }
}
