/*
 * Plays weapon and interface sound effects when "SoundFX" notifications arrive. Start puts the
 * saved effects volume on the attached AudioSource and registers with the NotificationCenter. Each
 * notification carries a SoundFX payload, and its count decides between one immediate play and a
 * coroutine that repeats the sound at a set interval. ProcessSoundFX maps each Shooter.SoundFXType
 * to a clip: the unnumbered array types pick a clip at random, the numbered ones use a fixed
 * index.
 */
using System.Collections;
using UnityEngine;

public class SoundFXController : MonoBehaviour
{
    /// <summary>
    /// The numbered GunMultiple and GunSingle cases read indexes 0 to 2, so these arrays need at
    /// least three clips for those types.
    /// </summary>
    public AudioClip[] gunMultiple;

    public AudioClip[] gunSingle;

    /// <summary>
    /// BlasterLight6 reads index 5 and BlasterHeavy3 reads index 2, so these arrays need at least
    /// six and three clips for those types.
    /// </summary>
    public AudioClip[] blasterLight;

    public AudioClip[] blasterHeavy;

    public AudioClip blasterMultiple3;

    public AudioClip blasterMultiple6;

    public AudioClip rocket;

    public AudioClip energyBeam;

    public AudioClip lazerWarmup;

    public AudioClip nukeSound;

    public AudioClip buttonPress;

    public AudioClip weaponLoad;

    /// <summary>
    /// Taken from the same GameObject in Start and used by every play call.
    /// </summary>
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // Dividing by 100.0f maps the saved value onto the AudioSource's 0 to 1 range in float
        // arithmetic, so a saved 75 gives 0.75.
        audioSource.volume = GameManager.Instance.savedData.FXVolume / 100.0f;
        // Registration comes after audioSource is assigned, so notifications handled later find it
        // set.
        NotificationCenter.DefaultCenter().AddObserver(this, "SoundFX");
    }

    void SoundFX(Notification note)
    {
        // The as-cast gives null when the data is not a SoundFX.
        SoundFX soundFX = (note.data as SoundFX);

        // Only a count of exactly 1 plays at once. Any other count goes to the coroutine, which
        // plays nothing when the count is 0 or below.
        if (soundFX.count == 1)
        {
            ProcessSoundFX(soundFX.soundFXType);
        }
        else
        {
            // Each notification starts its own coroutine, so overlapping bursts play together.
            StartCoroutine("ProcessMultipleSoundFX", soundFX);
        }
    }

    /// <summary>
    /// Plays first, then waits. With count 3 and interval 0.2, sounds play at 0, 0.2 and 0.4
    /// seconds, and the coroutine ends after one more wait, at 0.6.
    /// </summary>
    IEnumerator ProcessMultipleSoundFX(SoundFX soundFX)
    {
        int fxCount = 0;
        while (fxCount < soundFX.count)
        {
            ProcessSoundFX(soundFX.soundFXType);
            yield return new WaitForSeconds(soundFX.interval);
            fxCount++;
        }
    }

    /// <summary>
    /// A type with no matching case plays nothing.
    /// </summary>
    void ProcessSoundFX(Shooter.SoundFXType soundFXType)
    {
        switch (soundFXType)
        {
            case Shooter.SoundFXType.GunSingle:
                // Random.Range with int arguments excludes the upper bound, so three clips give
                // index 0, 1 or 2.
                audioSource.PlayOneShot(gunSingle[Random.Range(0, gunSingle.Length)]);
                break;

            case Shooter.SoundFXType.GunSingle1:
                audioSource.PlayOneShot(gunSingle[0]);
                break;

            case Shooter.SoundFXType.GunSingle2:
                audioSource.PlayOneShot(gunSingle[1]);
                break;

            case Shooter.SoundFXType.GunSingle3:
                audioSource.PlayOneShot(gunSingle[2]);
                break;

            case Shooter.SoundFXType.GunMultiple:
                audioSource.PlayOneShot(gunMultiple[Random.Range(0, gunMultiple.Length)]);
                break;

            case Shooter.SoundFXType.GunMultiple1:
                audioSource.PlayOneShot(gunMultiple[0]);
                break;

            case Shooter.SoundFXType.GunMultiple2:
                audioSource.PlayOneShot(gunMultiple[1]);
                break;

            case Shooter.SoundFXType.GunMultiple3:
                audioSource.PlayOneShot(gunMultiple[2]);
                break;

            case Shooter.SoundFXType.BlasterLight:
                audioSource.PlayOneShot(blasterLight[Random.Range(0, blasterLight.Length)]);
                break;

            case Shooter.SoundFXType.BlasterLight1:
                audioSource.PlayOneShot(blasterLight[0]);
                break;

            case Shooter.SoundFXType.BlasterLight2:
                audioSource.PlayOneShot(blasterLight[1]);
                break;

            case Shooter.SoundFXType.BlasterLight3:
                audioSource.PlayOneShot(blasterLight[2]);
                break;

            case Shooter.SoundFXType.BlasterLight4:
                audioSource.PlayOneShot(blasterLight[3]);
                break;

            case Shooter.SoundFXType.BlasterLight5:
                audioSource.PlayOneShot(blasterLight[4]);
                break;

            case Shooter.SoundFXType.BlasterLight6:
                audioSource.PlayOneShot(blasterLight[5]);
                break;

            case Shooter.SoundFXType.BlasterHeavy:
                audioSource.PlayOneShot(blasterHeavy[Random.Range(0, blasterHeavy.Length)]);
                break;

            case Shooter.SoundFXType.BlasterHeavy1:
                audioSource.PlayOneShot(blasterHeavy[0]);
                break;

            case Shooter.SoundFXType.BlasterHeavy2:
                audioSource.PlayOneShot(blasterHeavy[1]);
                break;

            case Shooter.SoundFXType.BlasterHeavy3:
                audioSource.PlayOneShot(blasterHeavy[2]);
                break;

            case Shooter.SoundFXType.BlasterMultiple3:
                audioSource.PlayOneShot(blasterMultiple3);
                break;

            case Shooter.SoundFXType.BlasterMultiple6:
                audioSource.PlayOneShot(blasterMultiple6);
                break;

            case Shooter.SoundFXType.Rocket:
                audioSource.PlayOneShot(rocket);
                break;

            case Shooter.SoundFXType.EnergyBeam:
                audioSource.PlayOneShot(energyBeam);
                break;

            case Shooter.SoundFXType.LazerWarmup:
                audioSource.PlayOneShot(lazerWarmup);
                break;

            case Shooter.SoundFXType.Nuke:
                audioSource.PlayOneShot(nukeSound);
                break;

            case Shooter.SoundFXType.ButtonPress:
                audioSource.PlayOneShot(buttonPress);
                break;

            case Shooter.SoundFXType.WeaponLoad:
                audioSource.PlayOneShot(weaponLoad);
                break;
        }
    }
}
