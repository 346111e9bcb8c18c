/*
 * Shrinks the five main-menu screen containers once, in Awake, when the width-to-height ratio is
 * strictly between 1 and 1.4, as with 4:3 at 1.333. Wider and portrait screens keep the scene's
 * own scales. Each container is found by its scene name.
 */
using UnityEngine;

public class SetScreenAspectMainMenu : MonoBehaviour {

  void Awake() {
    float aspect = (float)Screen.width / Screen.height;
    if (aspect > 1f && aspect < 1.4f) {
      GameObject.Find("MainMenuContainer").GetComponent<Transform>().localScale             = new Vector3(0.8f, 0.9f,  1);
      GameObject.Find("MissionsScreenContainer").GetComponent<Transform>().localScale       = new Vector3(0.85f, 0.9f, 1);
      GameObject.Find("OptionsScreenContainer").GetComponent<Transform>().localScale        = new Vector3(0.9f, 0.9f, 1);
      GameObject.Find("UpgradesScreenContainer").GetComponent<Transform>().localScale       = new Vector3(0.9f, 0.9f,  1);
      GameObject.Find("StoreScreenContainer").GetComponent<Transform>().localScale          = new Vector3(0.9f, 0.9f, 1);
    }
  } // Awake
}
