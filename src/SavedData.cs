/*
 * Holds the player's persistent progress and settings as public read-write properties. The
 * parameterless constructor fills in a fresh game's values and is also what XmlSerializer needs to
 * create an instance when reading a save.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class SavedData {

  public SavedData(){
    // A new save starts with zero counters, level 1 enabled, both volumes at 80 and every flag
    // false.
    CoinsCount                = 0;
    Score                     = 0;
    Spawned                   = 0;
    Killed                    = 0;
    EnabledLevel              = 1;
    MusicVolume               = 80;
    FXVolume                  = 80;
    // SelectedWeapon is free text; the default "BULLET" matches no Shooter.Weapon member name, so
    // it cannot be parsed into that enum.
    SelectedWeapon            = "BULLET";
    Purchased2ElectricBolt    = false;
    Purchased3MagmaBall       = false;
    Purchased4PlasmaBullet    = false;
    Purchased5FireBolt        = false;
    Purchased6Lazer           = false;
    PurchasedBendyLaser       = false;
    BendyLaserHot             = false;
    PurchasedSideGun          = false;
    SideGunHot                = false;
    PurchasedNuke             = false;
    NukeHot                   = false;
    PurchaseMade              = false;
    FirstLaunchNotified       = false;
  }

  public int CoinsCount {
    get;set;
  }
  public int Score {
    get;set;
  }
  public int Spawned {
    get;set;
  }
  public int Killed {
    get;set;
  }
  public int EnabledLevel {
    get;set;
  }
  public int MusicVolume {
    get;set;
  }
  public int FXVolume {
    get;set;
  }
  public string SelectedWeapon {
    get;set;
  }
  public bool Purchased2ElectricBolt {
    get;set;
  }
  public bool Purchased3MagmaBall {
    get;set;
  }
  public bool Purchased4PlasmaBullet {
    get;set;
  }
  public bool Purchased5FireBolt {
    get;set;
  }
  public bool Purchased6Lazer {
    get;set;
  }
  public bool PurchasedBendyLaser {
    get;set;
  }
  public bool BendyLaserHot {
    get;set;
  }
  public bool PurchasedSideGun {
    get;set;
  }
  public bool SideGunHot {
    get;set;
  }
  public bool PurchasedNuke {
    get;set;
  }
  public bool NukeHot {
    get;set;
  }
  public bool PurchaseMade {
    get;set;
  }
  public bool FirstLaunchNotified {
    get;set;
  }
} // SavedData
