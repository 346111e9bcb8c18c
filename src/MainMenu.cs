/*
 * The main menu. Minimise hides its children while another screen is open; Show brings them back.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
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

    public void Show()
    {
        SetChildrenActive(true);
    }

    private void SetChildrenActive(bool active)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(active);
        }
    }
}
