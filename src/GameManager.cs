/*
 * Keeps game-wide state in a lazily created singleton that is a plain class, so it lasts the whole
 * run across scene loads rather than belonging to a scene. Saved data is read through Helper on
 * first access and written back on fresh level loads, level unlocks and quit. ProceedToNextLevel
 * maps each finished scene to the next one, unlocking it first, and LoadLevel resets per-level
 * state before asking Unity to load the scene.
 */
using UnityEngine;

public class GameManager
{

    private static GameManager instance;

    public bool IsPaused;

    public bool levelCompleted = false;

    public string playerSpawnPoint = "PlayerSpawnPoint_01";

    public bool gameCompleted = false;

    public int deathCount = 0;

    public int showVideoCount = 0;

    private SavedData _savedData;

    public SavedData savedData
    {
        get
        {
            // Read from storage once; later calls return the same object, so edits to it hold in
            // memory until SaveGameData writes them.
            if (_savedData == null)
            {
                _savedData = Helper.GetSavedData();
            }
            return _savedData;
        }
    }

    public static GameManager Instance
    {
        get
        {
            // Created on first access and kept for the rest of the run.
            if (instance == null)
            {
                instance = new GameManager();
            }
            return instance;
        }
    }

    public void LoadLevel(string level, bool maintainSpawnPoints = false)
    {
        Debug.Log("Loading Level");
        // A fresh load resets the spawn point, kill and spawn counts and side gun, then saves;
        // passing true keeps all of them.
        if (!maintainSpawnPoints)
        {
            playerSpawnPoint = "PlayerSpawnPoint_01";
            savedData.Killed = savedData.Spawned = 0;
            Gun.sideGunOn = false;
            SaveGameData();
        }

        // Cleared on every load so the new scene starts unpaused and not completed.
        IsPaused = levelCompleted = false;
        Application.LoadLevel(level);
    }

    public void QuitApplication()
    {
        SaveGameData();
        Application.Quit();
    }

    public void SaveGameData()
    {
        Helper.SaveGameData(savedData);
    }

    public void SaveEnabledLevel(int enableLevel)
    {
        // Only raises the unlocked level; finishing an earlier scene again neither lowers it nor
        // writes to disk.
        if (savedData.EnabledLevel < enableLevel)
        {
            savedData.EnabledLevel = enableLevel;
            SaveGameData();
        }
    }

    public void ProceedToNextLevel(string finishedLevel)
    {
        // Scene0N unlocks level N+1 and loads the next scene, so "Scene03" unlocks 4 and loads
        // Scene04. Scene08 returns to MenuScene with nothing unlocked, and any other name does
        // nothing. Each load here is a fresh one that resets the spawn point and counts.
        switch (finishedLevel)
        {
            case "Scene01":
                SaveEnabledLevel(2);
                LoadLevel("Scene02");
                break;
            case "Scene02":
                SaveEnabledLevel(3);
                LoadLevel("Scene03");
                break;
            case "Scene03":
                SaveEnabledLevel(4);
                LoadLevel("Scene04");
                break;
            case "Scene04":
                SaveEnabledLevel(5);
                LoadLevel("Scene05");
                break;
            case "Scene05":
                SaveEnabledLevel(6);
                LoadLevel("Scene06");
                break;
            case "Scene06":
                SaveEnabledLevel(7);
                LoadLevel("Scene07");
                break;
            case "Scene07":
                SaveEnabledLevel(8);
                LoadLevel("Scene08");
                break;
            case "Scene08":
                LoadLevel("MenuScene");
                break;
        }
    }
}
