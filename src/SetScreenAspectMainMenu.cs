using UnityEngine;

public class SetScreenAspectMainMenu : MonoBehaviour {

  void Awake() {
    float a = (float)Screen.width / (float)Screen.height;
    if (a > 1f && a < 1.4f) {
      GameObject.Find("MainMenuContainer").GetComponent<Transform>().localScale             = new Vector3(0.8f, 0.9f,  1);
      GameObject.Find("MissionsScreenContainer").GetComponent<Transform>().localScale       = new Vector3(0.85f, 0.9f, 1);
      GameObject.Find("OptionsScreenContainer").GetComponent<Transform>().localScale        = new Vector3(0.9f, 0.9f, 1);
      GameObject.Find("UpgradesScreenContainer").GetComponent<Transform>().localScale       = new Vector3(0.9f, 0.9f,  1);
      GameObject.Find("StoreScreenContainer").GetComponent<Transform>().localScale          = new Vector3(0.9f, 0.9f, 1);
    }
  } // Awake
}
