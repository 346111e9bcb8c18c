/*
 * When a MainCameraTrigger collider first enters, and the bendy laser has not been purchased,
 * shows a bonus message, then three seconds later turns on the player's Gun bendy laser and
 * destroys this object.
 */
using UnityEngine;

public class ActivateBonusBendyLazer : MonoBehaviour
{
	private bool notified;

	void OnTriggerEnter2D( Collider2D col ) {
		// The notified flag makes only the first camera contact count, even if the trigger
		// re-enters before the delayed activation runs.
		if ( !notified && col.tag == "MainCameraTrigger" ) {
			notified = true;

			if ( !GameManager.Instance.savedData.PurchasedBendyLaser ) {
				MessageDialogue.Instance.Show("Bendy Lazer|Bonus Weapon", true, 2.25f);
				// Invoke looks the method up by name, so renaming ActivateBendyLazer breaks this
				// call without a compile error.
				Invoke ( "ActivateBendyLazer", 3 );
			}
		}
	}

	void ActivateBendyLazer() {
		Gun gun = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Gun>();
		gun.InitiateBendyLazer();

		Destroy(this.gameObject);
	}
}
