/*
 * Bundles a SoundFXType with a count and an interval; the one-argument constructor chains to count
 * 1 and interval 0.
 */
using UnityEngine;

public class SoundFX  {

  public SoundFX(Shooter.SoundFXType _soundFXType) : this(_soundFXType, 1, 0f) {} // SoundFX

  public SoundFX(Shooter.SoundFXType _soundFXType, int _count, float _interval) {
    soundFXType        = _soundFXType;
    count        = _count;
    interval  = _interval;
  } // SoundFX

  public Shooter.SoundFXType  soundFXType {
    get;
    set;
  }
  public int count {
    get;
    set;
  }
  public float interval {
    get;
    set;
  }
} // SoundFX
