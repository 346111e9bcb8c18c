/*
 * Runs one level from start to finish. Start places the camera and parks the player off screen,
 * then a timed chain of Invoke calls shows optional instructions and a get-ready message, flies
 * the ship in, and turns on shooting and music. During play it reacts to notifications for score,
 * coins, bonus weapons, player collision and level completion. Both death and completion save
 * coins, score and kill stats to GameManager's saved data, then reload the scene or load the next
 * level. Players whose saved data shows no purchase see a Unity Ads video first. State shared with
 * other scripts goes through GameManager.Instance and the static Gun.shoot and enemiesSpawned
 * fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{
    private GameObject objPlayer;
    private GameObject objMainCamera;
    private ShipController2D shipController;
    private CameraMove cameraMove;
    private Vector3 cameraStartPosition;

    private Text scoreText;
    private Text coinText;
    private Text topInfoTextLeft;
    private Text topInfoTextRight;

    public int score;
    public int coinsCount;
    public int enemiesKilled;
    /// <summary>
    /// Static, so it is shared by all instances and survives a scene reload; Start zeroes it, and
    /// SaveCoinsAndScore zeroes it after adding it to the saved Spawned total.
    /// </summary>
    public static int enemiesSpawned = 0;

    public AudioClip[] musicTracks;
    private AudioSource audioSource;

    private GameObject nukeButton;

    private Gun gunScript;
    private Coroutine bonusWeaponCountDown;

    /// <summary>
    /// Set once the level-complete steps run; stops a pending nuke re-enable from showing the
    /// button again afterwards.
    /// </summary>
    private bool _levelCompleted;
    /// <summary>
    /// Collision notifications can repeat, so this makes death run once per scene load; the shown
    /// code only ever sets it, and the reload brings a fresh instance.
    /// </summary>
    private bool handledDeath;
    /// <summary>
    /// True from a nuke firing until the button is re-enabled; blocks a second press meanwhile.
    /// </summary>
    private bool nukeHandled;
    /// <summary>
    /// True while a re-enable is scheduled, so ReenableNuke never queues two timers.
    /// </summary>
    private bool reEnablingNuke;

    private void Awake()
    {
        // Initialize ads if enabled in game.
        if( !GameManager.Instance.savedData.PurchaseMade && Advertisement.isSupported && !Advertisement.isInitialized )
        {
            // Ads are only initialised for players with no purchase; the second argument turns
            // test mode off.
            Advertisement.Initialize( "YOUR_UNITY_ADS_GAME_ID", false );
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Shooting stays off through the intro; StartGame turns it on.
        Gun.shoot = false;

        // The camera starts at the spawn point's x, at y 0 and z -10; the spawn object is found by
        // the name GameManager holds.
        cameraStartPosition = new Vector3( GameObject.Find( GameManager.Instance.playerSpawnPoint ).transform.position.x, 0.0f, -10.0f);

        // Set camera to start position before first movement (Needed for scene changing)
        objMainCamera = GameObject.FindGameObjectWithTag( "MainCamera" );
        cameraMove = objMainCamera.GetComponent<CameraMove>();
        cameraMove.MoveToPosition( cameraStartPosition );

        // Start player out of view
        objPlayer = GameObject.FindGameObjectWithTag( "Player" );
        // Local x -12 keeps the ship left of the view until MovePlayerIntoView runs.
        objPlayer.transform.localPosition = new Vector3( -12.0f, 0.0f, 10.0f );
        shipController = objPlayer.GetComponent<ShipController2D>();

        // Instructions appear only in Scene01, when the spawn point is near the level start (x
        // below 10) and fewer than three deaths are counted; otherwise the intro starts at once.
        if ( Application.loadedLevelName == "Scene01" && cameraStartPosition.x < 10.0f && GameManager.Instance.deathCount < 3 )
        {
            // ShowInstructions starts the intro itself after its message, so ProcessGameStart is
            // not called here.
            Invoke( "ShowInstructions", 1.0f );
        }
        else
        {
            ProcessGameStart();
        }


        // Reset, Read in and show the score
        scoreText = GameObject.Find( "TxtScoreLabel" ).GetComponent<Text>();
        // Score and coins are read back from saved data, so values saved on death or completion
        // carry into the reloaded or next scene.
        score = GameManager.Instance.savedData.Score;
        UpdateScoreDisplay();

        // Reset, Read in and show the coins count
        coinText = GameObject.Find( "TxtCoinsLabel" ).GetComponent<Text>();
        coinsCount = GameManager.Instance.savedData.CoinsCount;
        UpdateCoinsDisplay();

        topInfoTextLeft  = GameObject.Find( "TxtTopInfoLabelLeft" ).GetComponent<Text>();
        topInfoTextRight = GameObject.Find( "TxtTopInfoLabelRight" ).GetComponent<Text>();

        // Set up notifications
        NotificationCenter.DefaultCenter().AddObserver( this, "PlayerCollision" );
        // Each name matches a method of the same name below.
        NotificationCenter.DefaultCenter().AddObserver( this, "AdjustScore" );
        NotificationCenter.DefaultCenter().AddObserver( this, "CoinCollected" );
        NotificationCenter.DefaultCenter().AddObserver( this, "LevelCompleted" );
        NotificationCenter.DefaultCenter().AddObserver( this, "BonusWeaponCollected" );

        // Zero the enemies counter
        enemiesKilled = enemiesSpawned = 0;

        // Music
        audioSource = GetComponent<AudioSource>();
        // Divides the saved volume by 100, so a saved 75 gives 0.75.
        audioSource.volume = GameManager.Instance.savedData.MusicVolume / 100f;

        // Nuke
        nukeButton = GameObject.Find( "NukeButton" );

        // Cached for the bonus weapon switch and the nuke button.
        gunScript = objPlayer.GetComponentInChildren<Gun>();
    }

    private void ShowInstructions()
    {
        string instructions = "Control your ship by dragging your|left thumb on the touch screen||" +
                              "Collect coins and upgrade your weapons from the pause menu||" +
                              "Shoot everything that moves";

        // The message stays for 7.5 s; the intro chain starts one second after it closes.
        MessageDialogue.Instance.Show( instructions, true, 7.5f );

        Invoke( "ProcessGameStart", 8.5f );
    }

    private void ProcessGameStart()
    {
        // Timeline from this call: get-ready message at 1 s, ship flies in at 3.5 s, and camera
        // scrolling, shooting and music start at 5 s.
        Invoke( "DisplayGetReadyMessage", 1.0f );
        Invoke( "MovePlayerIntoView", 3.5f );
        Invoke( "StartGame", 5.0f );
    }

    private void BonusWeaponCollected( Notification note )
    {
        // Payload is "name|seconds" as posted by BonusWeapon; int.Parse throws if the second field
        // is not a whole number.
        string[] data = ((string)note.data).Split('|');

        var weaponName = data[0];
        var weaponTime = int.Parse( data[1] );

        this.gunScript.SetWeapons( weaponName, true );

        // The seconds value becomes the countdown length, and the coroutine restores the weapons
        // when it ends.
        // A new bonus replaces a running countdown, whose end would otherwise cut the new one short.
        if ( bonusWeaponCountDown != null ) StopCoroutine( bonusWeaponCountDown );
        bonusWeaponCountDown = StartCoroutine( BonusWeaponDisplayCountDown( weaponTime ) );
    }

    private IEnumerator BonusWeaponDisplayCountDown( float duration ) 
    {
        this.topInfoTextLeft.text = "Bonus Weapon Bullets: ";

        float t = 0.0f;
        float stepValue = 0.0f;
 
        while ( t < duration ) 
        {
            // The counter eases from 1000 to 0 over the duration. With 50 s, SmoothStep at t = 25
            // is 0.5, giving 500; at t = 12.5 it is 0.15625, giving 844.
            stepValue = Mathf.Lerp( 1000, 0.0f, Mathf.SmoothStep( 0.0f, 1.0f, t/duration ) );
            t += Time.deltaTime;

            this.topInfoTextRight.text = string.Format(" {0}", Mathf.RoundToInt(stepValue));

            yield return null;
        }

        this.topInfoTextLeft.text = this.topInfoTextRight.text = string.Empty;

        // Ends the bonus by calling SetWeapons with a null name; StopAllCoroutines in
        // LevelCompleted skips this step.
        var gun = GameObject.FindGameObjectWithTag( "Player" ).GetComponentInChildren<Gun>();
        gun.SetWeapons( null, true );
    }

    /// <summary>
    /// An empty payload marks a normal level end and "Level08BossDefeated" the final boss; both run
    /// the completion steps. An empty payload or "GameCompleted" schedules the stats screen 4 s
    /// later.
    /// </summary>
    private void LevelCompleted( Notification note )
    {
        // Don't handle the normal level complete msg for end of scene errors
        if ( note.data.ToString() == string.Empty || note.data.ToString() == "Level08BossDefeated" )
        {
            _levelCompleted = true;

            // Stop any coroutines (bonus weapon timer)
            this.StopAllCoroutines();

            // save coins and score
            SaveCoinsAndScore();

            // Set only after saving, because SaveCoinsAndScore returns early once levelCompleted
            // is true; reversing the order would drop this level's coins and score.
            GameManager.Instance.levelCompleted = GameManager.Instance.IsPaused = true;

            // Stop any firing
            Gun.shoot = false;

            // Flag the game as completed
            if ( note.data.ToString() == "Level08BossDefeated" )
            {
                GameManager.Instance.gameCompleted = true;
            }
            
            // Hide nuke button if required
            if ( this.nukeButton != null )
            {
                this.nukeButton.SetActive( false );
            }

            
            // Hide pause button
            GameObject.Find( "PauseButton" ).SetActive( false );

            this.topInfoTextLeft.text = this.topInfoTextRight.text = string.Empty;

            // The ship flies off two seconds after completion.
            Invoke( "MoveShipOutOfView", 2.0f );
        }

        // Show stats
        if ( note.data.ToString() == string.Empty || note.data.ToString() == "GameCompleted" )
        {
            Invoke( "ShowStatsScreen", 4.0f );
        }
    }

    private void MoveShipOutOfView()
    {
        this.shipController.speed = 0.5f;
        // Targets a point 30 units right of the ship at speed 0.5, carrying it past the right
        // edge.
        this.shipController.targetMovePosition = new Vector3( objPlayer.transform.position.x + 30.0f, objPlayer.transform.position.y, 10.0f );
        this.shipController.moveToTargetPosition = true;
    }

    private void ShowStatsScreen()
    {
        // Hide score and coin
        StatisticsScreen.Instance.Show();
        coinText.text = scoreText.text = string.Empty;

        // Update free mode only bottom line
        if ( !GameManager.Instance.savedData.PurchaseMade )
        {
            GameObject.Find( "TxtBottomInfoLabel" ).GetComponent<Text>().text = "Making any coins purchase will disable all in game ads";
        }
    }

    public void StatsScreenContinuePressed()
    {
        StatisticsScreen.Instance.Close();

        // Reset game completed variable to display game finished stats
        GameManager.Instance.gameCompleted = false;

        // Display ad if not made a purchase
        if ( !GameManager.Instance.savedData.PurchaseMade )
        {
            // Both branches wait 2 s; on the ad branch the next level loads from the ad's
            // callback.
            Invoke( "ProcessShowAd", 2.0f );
        }
        else
        {
            Invoke( "ProcessLoadNextLevel", 2.0f );
        }

        // Play FX
        NotificationCenter.DefaultCenter().PostNotification( this, "SoundFX", new SoundFX( Shooter.SoundFXType.ButtonPress ) );
    }

    public void ProcessShowAd()
    {
        // The next level loads whatever the ad result, including a skipped or failed ad.
        Advertisement.Show( "rewardedVideoZone", new ShowOptions
        {
            resultCallback = result =>                          
            {
                ProcessLoadNextLevel();
            }
        } );
    }

    private void CoinCollected()
    {
        coinsCount++;
        UpdateCoinsDisplay();
    }

    private void AdjustScore( Notification note )
    {
        // The payload must be a boxed int; every call also counts as one kill.
        this.score += (int)note.data;

        //Stats update
        ++enemiesKilled;

        UpdateScoreDisplay();
    }

    private void UpdateScoreDisplay()
    {
        this.scoreText.text = string.Format( "SCORE: {0}", this.score );
    }

    private void UpdateCoinsDisplay()
    {
        this.coinText.text = string.Format( "COINS: {0}", coinsCount );
    }

    private void DisplayGetReadyMessage()
    {
        MessageDialogue.Instance.Show( "Player Get Ready", true, 2.25f );
    }

    private void StartGame()
    {
        this.cameraMove.moveCamera = true;

        // Allow shooting
        Gun.shoot = true;
        // Restores normal speed after the slow 3.5 used for the fly-in.
        shipController.speed = 15;
        shipController.initialising = false;

        PlayNextTrack();
    }

    private void PlayNextTrack()
    {
        // Picks any track at random (upper bound exclusive), so a track can repeat. The method
        // then reschedules itself for when the clip ends, which keeps music playing for the rest
        // of the scene.
        this.audioSource.clip = this.musicTracks[UnityEngine.Random.Range( 0, this.musicTracks.Length )];
        this.audioSource.Play();
        Invoke( "PlayNextTrack", this.audioSource.clip.length ); 
    }

    private void MovePlayerIntoView()
    {
        this.shipController.speed = 3.5f;
        // Stops 3.5 units left of the camera's start x, at y 0.
        this.shipController.targetMovePosition = new Vector3( cameraStartPosition.x - 3.5f, 0.0f, 10.0f );
        this.shipController.moveToTargetPosition = true;
    }

    private void PlayerCollision( Notification note )
    {
        if ( this.handledDeath ) return;

        this.handledDeath = true;

        StartCoroutine( "ProcessPlayerDeath" );
    }

    private IEnumerator ProcessPlayerDeath()
    {
        // Wait until the game is unpaused
        while ( GameManager.Instance.IsPaused )
        {
            // Polls every half second, so the death only plays out after the game is unpaused.
            yield return new WaitForSeconds( 0.5f );
        }

        shipController.ProcessDeath();

        // Move camera back to last position
        cameraMove.moveCamera = false;

        // Save coins and score
        SaveCoinsAndScore();

        // Timeline after death: ship reset at 3 s and 3.2 s, then reload at 10 s, with any ad
        // shown before the reload.
        Invoke( "MovePlayerToDefaultPosition", 3.0f );
        Invoke( "MovePlayerToDefaultPosition2", 3.2f );
        Invoke( "ProcessReloadLevel", 10.0f );
    }

    private void ProcessReloadLevel()
    {
        // Free mode will show ad after 'x' deaths
        if ( !GameManager.Instance.savedData.PurchaseMade )
        {
            // Counted only for players with no purchase; Start also reads it to skip the
            // instructions after three deaths.
            GameManager.Instance.deathCount++;

            // Scenes not listed keep 1, so every death there shows an ad.
            var deathCountDivisor = 1;

            switch ( Application.loadedLevelName )
            {
                case "Scene01": deathCountDivisor = 4; break;
                case "Scene02": deathCountDivisor = 3; break;
                case "Scene03": deathCountDivisor = 3; break;
                case "Scene04": case "Scene05": case "Scene06": deathCountDivisor = 2; break;
                case "Scene07" : case "Scene08": deathCountDivisor =1; break;
            }

            // An ad plays when deathCount is a multiple of the divisor: in Scene02 (divisor 3) on
            // the 3rd, 6th and 9th death.
            if ( GameManager.Instance.deathCount % deathCountDivisor == 0 )
            {
                GameManager.Instance.showVideoCount++;

                string zoneType;

                // Every third ad shown uses the rewarded zone and the rest use the default zone.
                if ( GameManager.Instance.showVideoCount % 3 == 0 )
                {
                    zoneType = "rewardedVideoZone";
                }
                else
                {
                    zoneType = "defaultZone";
                }

                // Show ad if this is next video to show
                Advertisement.Show( zoneType, new ShowOptions
                {
                    resultCallback = result =>                          
                    {
                        // Reloads whatever the ad result.
                        ReloadLevel();
                    }
                });
                
            }
            else
            {
                ReloadLevel();
            }
        }
        else
        {
            ReloadLevel();
        }
    }

    /// <summary>
    /// Two-step reset 0.2 s apart: this drops the ship to local y -6. The second step removes
    /// gravity, re-enables the animator and returns the ship to the off-screen start used in Start.
    /// </summary>
    private void MovePlayerToDefaultPosition()
    {
        objPlayer.transform.localPosition = new Vector3( -12.0f, -6.0f, 10.0f );
    }

    private void MovePlayerToDefaultPosition2()
    {
        objPlayer.GetComponent<Rigidbody2D>().gravityScale = 0.0f;
        shipController.anim.enabled = true;
        objPlayer.transform.localPosition = new Vector3( -12.0f, 0.0f, 10.0f );
    }

    private void ReloadLevel()
    {
        // Unpauses before the reload, since the death wait and the pickups' movement check
        // IsPaused.
        GameManager.Instance.IsPaused = false;
        Application.LoadLevel( Application.loadedLevel );
    }

    public void NukeButtonPressed()
    {
        // Ignored while a previous nuke awaits re-enable, while shooting is off (intro or
        // completion), or while paused.
        if ( this.nukeHandled ) return;

        // No firing if pausing... Or at start
        if ( !Gun.shoot || GameManager.Instance.IsPaused ) return;

        this.nukeHandled = true;

        this.nukeButton.SetActive( false );

        this.gunScript.FireNuke();

        // With NukeHot saved, the button returns after 50 s; otherwise only a later call to
        // ReenableNuke brings it back.
        if ( GameManager.Instance.savedData.NukeHot )
        {
            ReenableNuke();
        }
    }

    public void ReenableNuke()
    {
        // No double calls
        if ( this.reEnablingNuke ) return;

        this.reEnablingNuke = true;

        Invoke( "ProcessReEnableNuke", 50.0f );
    }

    private void ProcessReEnableNuke()
    {
        // No re-enable after level completion, which hides the button.
        if ( this._levelCompleted ) return;

        this.nukeButton.SetActive( true );

        // Clears both flags so the next press and the next re-enable both work.
        this.nukeHandled = this.reEnablingNuke = false;
    }

    /// <summary>
    /// Only replaces the field; the coins label keeps its old text until the next coin updates it.
    /// </summary>
    public void UpdateCoinsFromStorage()
    {
        // Only call this from Upgrade screen where a purchase has taken place
        coinsCount = GameManager.Instance.savedData.CoinsCount;
    }

    public void SaveCoinsAndScore()
    {
        // If level completed already saved
        if ( GameManager.Instance.levelCompleted ) return;

        // Overwrites the saved values, since both started from them in Start.
        GameManager.Instance.savedData.CoinsCount = coinsCount;
        GameManager.Instance.savedData.Score = score;

        // Save killed and spawned version stats
        GameManager.Instance.savedData.Killed += enemiesKilled;
	    // Killed and Spawned are running totals, so each counter is zeroed right after being
	    // added; otherwise a later save would count it twice.
	    enemiesKilled = 0;
        
        GameManager.Instance.savedData.Spawned += enemiesSpawned;
	    enemiesSpawned = 0;

        GameManager.Instance.SaveGameData();
    }

    private void ProcessLoadNextLevel()
    {
        // GameManager chooses the next scene from the current scene name.
        GameManager.Instance.ProceedToNextLevel( Application.loadedLevelName );
    }
}
