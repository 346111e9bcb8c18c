/*
 * The main menu. Minimise hides its children while another screen is open; Show brings them back.
 */
using UnityEngine;

public class MainMenu : DialogueScreen
{
    public static MainMenu Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Minimise()
    {
        SetChildrenActive(false);
    }
}
