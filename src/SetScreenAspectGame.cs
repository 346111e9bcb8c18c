/*
 * Adapts the game scene to the screen's width-to-height ratio once, in Awake. Narrow landscape
 * screens get shrunk HUD containers plus letterboxing from SetIPadAspectRatio, while ratios near
 * 1.6 and 1.5 only enlarge the main camera's orthographic size. Objects are looked up by scene
 * name, so a renamed or missing one makes GetComponent fail on null.
 */
using UnityEngine;

public class SetScreenAspectGame : MonoBehaviour {

  private static Camera backgroundCam;
  void Awake() {
    float aspect = (float)Screen.width / Screen.height;
    // Wide screens such as 16:9 (1.778) keep the scene unchanged.
    if (aspect > 1.65f) {
      return;
    }  
    // 4:3 (1.333) lands here; ratios between the bands, such as 1.45, and portrait screens get no
    // adjustment.
    if (aspect > 1f && aspect < 1.425f) {
      GameObject.Find("StatisticsContainer").GetComponent<Transform>().localScale     = new Vector3(0.8f, 0.75f,  1);
      GameObject.Find("UpgradesContainer").GetComponent<Transform>().localScale       = new Vector3(0.8f, 0.75f,  1);
      GameObject.Find("StoreContainer").GetComponent<Transform>().localScale          = new Vector3(0.8f, 0.75f,  1);
      GameObject.Find("PauseButtonContainer").GetComponent<Transform>().localScale    = new Vector3(0.8f, 0.8f,  1);
      GameObject.Find("NukeButtonContainer").GetComponent<Transform>().localScale     = new Vector3(0.8f, 0.8f,  1);

      SetIPadAspectRatio(); 
    } else if (aspect > 1.58f && aspect < 1.62f) {
      Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
      mainCamera.orthographicSize = 5.75F;
    } else if (aspect > 1.48f && aspect < 1.52f) {
      Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
      mainCamera.orthographicSize = 6F;
    }
  } // Awake

  /// <summary>
  /// Called only for ratios between 1 and 1.425, but its own check does nothing above 1.4.
  /// </summary>
  void SetIPadAspectRatio() {


    float targetaspect = 1.7778f;
    float windowaspect = (float)Screen.width / Screen.height;

    // this is of course assuming that we want to fit a 16:9 game,
    // but position it within a 4:3 frame with letterboxing

    if (windowaspect > 1f && windowaspect < 1.4f) {
      Camera mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
      Camera spaceCamera  = GameObject.Find("SpaceCamera").GetComponent<Camera>();
      mainCamera.orthographicSize = 6.0f;

      if (windowaspect > targetaspect) {
        // its too wide. 
        float inset = 1.0f - targetaspect / windowaspect;
        mainCamera.rect = new Rect(inset / 2, 0, 1.0f - inset, 1);
      } else {
        // For 4:3, inset = 1 - 1.333/1.778 = 0.25, so both cameras draw into a centred band 0.75
        // high, with bars of 0.125 above and below.
        float inset = 1.0f - windowaspect / targetaspect;
        mainCamera.rect = new Rect(0, inset / 2, 1, 1.0f - inset);
        spaceCamera.rect = new Rect(0, inset / 2, 1, 1.0f - inset);
      }
      // Depth -100 renders first and cullingMask 0 draws no layers, so this camera only clears to
      // black and fills the bars.
      backgroundCam = new GameObject("BackgroundCam", typeof(Camera)).GetComponent<Camera>();
      backgroundCam.depth            = -100;
      backgroundCam.clearFlags       = CameraClearFlags.SolidColor;
      backgroundCam.backgroundColor  = Color.black;
      backgroundCam.cullingMask       = 0;
    }
  }
}
