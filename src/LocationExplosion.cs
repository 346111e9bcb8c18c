/*
 * Pairs a 2D position with a Shooter.Explosion kind; the constructor sets both, and either can be
 * reassigned later.
 */
using UnityEngine;

public class LocationExplosion {

  public LocationExplosion(Vector2 _location, Shooter.Explosion _explosion) {
    location = _location;
    explosion = _explosion;
  } // LocationExplosion

  public Vector2 location {
    get;
    set;
  }

  public Shooter.Explosion explosion {
    get;
    set;
  }
} // LocationExplosion
