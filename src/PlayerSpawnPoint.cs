/*
 * The first time a collider tagged MainCameraTrigger enters, this stores the object's name as
 * GameManager's player spawn point; later entries do nothing.
 */
using UnityEngine;

public class PlayerSpawnPoint : MonoBehaviour {

  bool handled = false;

  void OnTriggerEnter2D(Collider2D col) {
    if (!handled && col.tag == "MainCameraTrigger") {
      handled = true;
      if (this.gameObject.name == GameManager.Instance.playerSpawnPoint) {
        return;
      }
      GameManager.Instance.playerSpawnPoint = this.gameObject.name;
      return;
    }
  }
} // PlayerSpawnPoint
