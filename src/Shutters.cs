/*
 * The shutters drawn behind a screen opened from the main menu: Show shows them, Close hides them.
 */
using UnityEngine;

public class Shutters : DialogueScreen
{
    public static Shutters Instance;

    void Awake()
    {
        Instance = this;
    }
}
