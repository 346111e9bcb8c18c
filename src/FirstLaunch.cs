/*
 * On the first launch recorded in saved data, initialises ads where they are supported and not yet
 * initialised, then saves the flag so later launches skip this.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class FirstLaunch : MonoBehaviour {

    void Awake () {
        if (GameManager.Instance.savedData.FirstLaunchNotified == false) {
            if (Advertisement.isSupported && Advertisement.isInitialized == false) {
                Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
            }
            GameManager.Instance.savedData.FirstLaunchNotified = true;
            GameManager.Instance.SaveGameData();
        }
	}
}
