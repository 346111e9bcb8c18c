/*
 * The shutters drawn behind a screen opened from the main menu: Show shows them, Close hides them.
 */
using UnityEngine;

public class Shutters : MonoBehaviour
{
    public static Shutters Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Show()
    {
        SetChildrenActive(true);
    }

    public void Close()
    {
        SetChildrenActive(false);
    }

    private void SetChildrenActive(bool active)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(active);
        }
    }
}
