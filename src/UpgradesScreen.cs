/*
 * Runs the weapon shop screen: it opens from the main menu or another screen, sets its button
 * labels from the saved game data, and turns button presses into purchases, weapon loads or add-on
 * toggles. The label each button shows (BUY, Locked, Load or Loaded) is written by UpdateDisplay
 * and then read back by BuyButtonSelected to choose the action, so the labels and the saved data
 * must stay in step. Every action that changes saved data saves it through
 * GameManager.SaveGameData and then refreshes the labels. Close uses the screen name stored by
 * Show to decide where to return.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradesScreen : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so it stays null until this object has started once.
    /// </summary>
    public static UpgradesScreen Instance;

    public UpgradesButton upgradesButton;
    public TransitionGroup mainTransition;

    /// <summary>
    /// Maps each button command string to its price in coins; ProcessButtonSelected and
    /// ProcessPurchaseWeapon look prices up by the same command, so a command that reaches a
    /// purchase without a key here would throw KeyNotFoundException.
    /// </summary>
    private Dictionary<string, int> weaponCost;
    /// <summary>
    /// Remembered by Show so Close knows which screen to bring back.
    /// </summary>
    private string _fromScreen;

    // Use this for initialization
    void Start () {

        Instance = this;

        // Start runs once, when the object is first active, so the screen registers itself and
        // then hides until it is shown.
        gameObject.SetActive(false ); 

        weaponCost = new Dictionary<string, int>();
        weaponCost.Add("BUYBULLET", 0);
        weaponCost.Add("BUYELECTRICBOLT", 1000);
        weaponCost.Add("BUYMAGMABALL", 2000);
        weaponCost.Add("BUYPLASMABULLET", 3000);
        weaponCost.Add("BUYFIREBOLT", 4000);
        weaponCost.Add("BUYLAZER", 5000);
        weaponCost.Add("BUYBENDYLAZER", 2000);
        weaponCost.Add("BUYNUKE", 2000);
    }

   

    public void Show(string fromScreen) {
        NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.ButtonPress));
        // Ads are initialized only on supported platforms and only once, so reopening the screen
        // does not initialize them again.
        if (Advertisement.isSupported && !Advertisement.isInitialized) {
            // Initialize; testMode is false!
            Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);
        }

        _fromScreen = fromScreen;
        mainTransition.TriggerGroupTransition();
        // Only the exact string "mainMenu" takes this path; any other value is treated as coming
        // from the pause screen, both here and in Close.
        if(fromScreen == "mainMenu") {
            //Hide the main menu
            MainMenu.Instance.Minimise();

            //Regenerate the shutters
            Shutters.Instance.Show();

        }

        // Labels are rebuilt every time the screen opens, because coins and purchases may have
        // changed since it was last shown.
        UpdateDisplay();

    }

    public void Close()
    {
        NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.ButtonPress));
        mainTransition.TriggerGroupFadeOut();

        // The same case-sensitive test as in Show decides where to return.
        if (_fromScreen == "mainMenu") {
            //Resume showing the main menu
            MainMenu.Instance.Show();

            //Hide the shutters
            Shutters.Instance.Close();

        } else {
            // Needs an object tagged Player with a Gun child; SetWeapons(null, false) is called on
            // it before the pause screen is shown again.
            Gun gun = GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<Gun>();
            gun.SetWeapons(null, false);

            //Resume showing the pause game screen
            PauseDialogueScreen.Instance.Show();
        }
    }

    /// <summary>
    /// Fades the screen out without the button sound and without bringing back any other screen.
    /// </summary>
    public void JustClose() {
        mainTransition.TriggerGroupFadeOut();
    }

    public void Purchase() {
        //If the player does not have sufficient funds
        if(upgradesButton.sufficientCredits == false) {
            ConfirmDialogueScreen.Instance.Show();
        }
    }
  

    //Refresh the display
    private void UpdateDisplay(){

        // GameObject.Find only returns active objects, so every label looked up below must be
        // active when this runs; a missing one makes GetComponent throw.
        SavedData savedData = GameManager.Instance.savedData;

        //Button Text
        Text txtBuyBullet = GameObject.Find("TxtBuyBullet").GetComponent<Text>();
        Text txtBuyElectricBolt = GameObject.Find("TxtBuyElectricBolt").GetComponent<Text>();
        Text txtBuyMagmaBall = GameObject.Find("TxtBuyMagmaBall").GetComponent<Text>();
        Text txtBuyPlasmaBullet = GameObject.Find("TxtBuyPlasmaBullet").GetComponent<Text>();
        Text txtBuyFireBolt = GameObject.Find("TxtBuyFireBolt").GetComponent<Text>();
        Text txtBuyLazer = GameObject.Find("TxtBuyLazer").GetComponent<Text>();
        Text txtBuyBendyLazer = GameObject.Find("TxtBuyBendyLazer").GetComponent<Text>();
        Text txtBuyNuke = GameObject.Find("TxtBuyNuke").GetComponent<Text>();

        Text txtElectricBoltCost = GameObject.Find("TxtElectricBoltCost").GetComponent<Text>();
        Text txtMagmaBallCost = GameObject.Find("TxtMagmaBallCost").GetComponent<Text>();
        Text txtPlasmaBulletCost = GameObject.Find("TxtPlasmaBulletCost").GetComponent<Text>();
        Text txtFireBoltCost = GameObject.Find("TxtFireBoltCost").GetComponent<Text>();
        Text txtLazerCost = GameObject.Find("TxtLazerCost").GetComponent<Text>();
        Text txtBendyLazerCost = GameObject.Find("TxtBendyLazerCost").GetComponent<Text>();
        Text txtNukeCost = GameObject.Find("TxtNukeCost").GetComponent<Text>();

        // The basic bullet is never bought, so it only ever shows Load or Loaded.
        if (savedData.SelectedWeapon == "BULLET")
        {
            txtBuyBullet.text = "Loaded";
        }
        else
        {
            txtBuyBullet.text = "Load";
        }

        // A purchased weapon shows Loaded only when its name matches SelectedWeapon, which holds
        // the command without its BUY prefix.
        if (savedData.Purchased2ElectricBolt == true) {
            txtBuyElectricBolt.text = (savedData.SelectedWeapon == "ELECTRICBOLT") ? "Loaded" : "Load";
            txtElectricBoltCost.text = string.Empty; //N/A, no longer need to purchase
        }
        else {
            txtBuyElectricBolt.text = "BUY";
        }

        // For example, with Electric Bolt bought and Magma Ball not, Magma Ball shows BUY while
        // Plasma Bullet, Fire Bolt and Lazer show Locked.
        if(savedData.Purchased3MagmaBall == true) {
            txtBuyMagmaBall.text = (savedData.SelectedWeapon == "MAGMABALL") ? "Loaded" : "Load";
            txtMagmaBallCost.text = string.Empty; //N/A, no longer need to purchase
        }
        else {
            //The weapon can only be bought once the previous one has been purchased
            txtBuyMagmaBall.text = (savedData.Purchased2ElectricBolt == true) ? "BUY" : "Locked";
        }

        if(savedData.Purchased4PlasmaBullet == true) {
            txtBuyPlasmaBullet.text = (savedData.SelectedWeapon == "PLASMABULLET") ? "Loaded" : "Load";
            txtPlasmaBulletCost.text = string.Empty; //N/A, no longer need to purchase
        }
        else {
            txtBuyPlasmaBullet.text = (savedData.Purchased3MagmaBall == true) ? "BUY" : "Locked"; 
        }

        if(savedData.Purchased5FireBolt == true) {
            txtBuyFireBolt.text = (savedData.SelectedWeapon == "FIREBOLT") ? "Loaded" : "Load";
            txtFireBoltCost.text = string.Empty; //N/A, no longer need to purchase
        }
        else {
            txtBuyFireBolt.text = (savedData.Purchased4PlasmaBullet == true) ? "BUY" : "Locked"; 
        }

        if(savedData.Purchased6Lazer == true) {
            txtBuyLazer.text = (savedData.SelectedWeapon == "LAZER") ? "Loaded" : "Load";
            txtLazerCost.text = string.Empty; //N/A, no longer need to purchase
        }
        else {
            txtBuyLazer.text = (savedData.Purchased5FireBolt == true) ? "BUY" : "Locked";
        }

        // Bendy Lazer and Nuke skip the sequence and follow their own Hot flags rather than
        // SelectedWeapon, so either can be Loaded alongside the primary weapon.
        if (savedData.PurchasedBendyLaser == true) {
            txtBuyBendyLazer.text = (savedData.BendyLaserHot == true) ? "Loaded" : "Load";
            txtBendyLazerCost.text = string.Empty; //N/A, no longer need to purchase
        }
        else {
            txtBuyBendyLazer.text = "BUY";
        }

        if (savedData.PurchasedNuke == true) {
            txtBuyNuke.text = (savedData.NukeHot == true) ? "Loaded" : "Load";
            txtNukeCost.text = string.Empty; //N/A, no longer need to purchase
        }
        else {
            txtBuyNuke.text = "BUY";
        }

        //Update the Credit Count
        GameObject.Find("CreditsAmount").GetComponent<Text>().text = GameManager.Instance.savedData.CoinsCount.ToString();

        // This label is optional and updated only if it exists, unlike CreditsAmount, which must
        // exist.
        GameObject txtCoinsLabel = GameObject.Find("TxtCoinsLabel");
        if(txtCoinsLabel != null) {
            txtCoinsLabel.GetComponent<Text>().text = "COINS: " + GameManager.Instance.savedData.CoinsCount;
        }

    }

    //Handle the button selected
    public void BuyButtonSelected(string buttonCommand) {

        // Each case reads the button's current label and passes it on, so the action depends on
        // what UpdateDisplay last wrote.
        switch (buttonCommand) {
            case "BUYBULLET":

                ProcessButtonSelected(buttonCommand, "Bullet", GameObject.Find("TxtBuyBullet").GetComponent<Text>().text);
                break;

            case "BUYELECTRICBOLT":
                ProcessButtonSelected(buttonCommand, "Electric Bolt", GameObject.Find("TxtBuyElectricBolt").GetComponent<Text>().text);
                break;

            case "BUYMAGMABALL":
                ProcessButtonSelected(buttonCommand, "Magma Ball", GameObject.Find("TxtBuyMagmaBall").GetComponent<Text>().text);
                break;

            case "BUYPLASMABULLET":
                ProcessButtonSelected(buttonCommand, "Plasma Bullet", GameObject.Find("TxtBuyPlasmaBullet").GetComponent<Text>().text);
                break;

            case "BUYFIREBOLT":
                ProcessButtonSelected(buttonCommand, "Fire Bolt", GameObject.Find("TxtBuyFireBolt").GetComponent<Text>().text);
                break;


            case "BUYLAZER":
                ProcessButtonSelected(buttonCommand, "Lazer", GameObject.Find("TxtBuyLazer").GetComponent<Text>().text);
                break;


            case "BUYBENDYLAZER":
                var txtBendyLaserSelected = GameObject.Find("TxtBuyBendyLazer").GetComponent<Text>().text;

                //If the option is to purchase the item...
                if (txtBendyLaserSelected == "BUY")
                {
                    ProcessButtonSelected(buttonCommand, "Bendy Lazer", txtBendyLaserSelected);
                }
                else { //Else if the player has already purchased the item
                    ProcessToggleButtonSelected(buttonCommand, "Bendy Lazer", txtBendyLaserSelected);
                }
                 
                break;


            case "BUYNUKE":
                var txtNukeSelected = GameObject.Find("TxtBuyNuke").GetComponent<Text>().text;

                //If the option is to purchase the item...
                if (txtNukeSelected == "BUY")
                {
                    ProcessButtonSelected(buttonCommand, "Nuke", txtNukeSelected);
                }
                else//Else if the player has already purchased the item
                {
                    ProcessToggleButtonSelected(buttonCommand, "Nuke", txtNukeSelected);
                }
                 
                break;
        }
    }
     
    //This method processes the selected weapon
    private void ProcessButtonSelected(string buttonCommand, string weaponName, string buttonText) {
        // The label picks the branch; for example, a Lazer button showing Locked opens the
        // sequence message and never reaches the coin check.
        if (buttonText == "Loaded"){
            ShowDialogue("Weapon " + weaponName + " is already loaded" + Environment.NewLine + Environment.NewLine + "Choose a different weapon");
        }
        else if(buttonText == "Locked") {
            ShowDialogue("Weapon " + weaponName + " is locked" + Environment.NewLine + Environment.NewLine + "Primary weapon must be upgraded in sequence" + Environment.NewLine + Environment.NewLine + "Scroll up to see weapons you can buy");
        }
        else if (buttonText == "BUY") {
            // With 1500 coins, Magma Ball costs 2000, so the dialogue reads "Magma Ball costs 2000
            // coins" and nothing is bought.
            if(GameManager.Instance.savedData.CoinsCount < weaponCost[buttonCommand]) {
                ShowDialogue(weaponName + " costs " + weaponCost[buttonCommand] + " coins" + Environment.NewLine + Environment.NewLine + "Obtain coins by shooting enemies or press the Get Coins button to visit the shop");
            }
            else {
                ProcessPurchaseWeapon(buttonCommand);
            }
        }
        else if(buttonText == "Load") {
            // Substring(3) removes the BUY prefix, so "BUYPLASMABULLET" becomes "PLASMABULLET",
            // the same form UpdateDisplay compares against SelectedWeapon.
            LoadWeapon(buttonCommand.Substring(3), true, true);
        }
    }

    //This method process the Bendy Laser and Nuke toggle buttons
    private void ProcessToggleButtonSelected(string buttonCommand, string weaponName, string buttonText) {
        
        // The load sound plays whether the add-on is being switched on or off.
        NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.WeaponLoad));

        // Loaded switches the add-on off and Load switches it on, so after the refresh below the
        // label shows the opposite state.
        if (buttonText == "Loaded") {
            switch (buttonCommand)
            {
                case "BUYBENDYLAZER":
                    GameManager.Instance.savedData.BendyLaserHot = false;
                    break;
                case "BUYNUKE":
                    GameManager.Instance.savedData.NukeHot = false;
                    break;
            }
        }
        else if (buttonText == "Load") {

            switch (buttonCommand) {
                case "BUYBENDYLAZER":
                    GameManager.Instance.savedData.BendyLaserHot = true;
                    break;
                case "BUYNUKE":

                    GameManager.Instance.savedData.NukeHot = true;

                    //Make sure the Nuke is re-enabled
                    var levelManager = GameObject.Find ("_LevelManager");
                    // The level manager is only found when it exists in the loaded scene; without
                    // it only the saved flag changes.
                    if (levelManager != null)
                    {
                        levelManager.GetComponent<LevelManager>().ReenableNuke();
                    }

                    break;
            }

        }

        // Saving before refreshing keeps the stored flags and the new labels in agreement.
        GameManager.Instance.SaveGameData();
        UpdateDisplay();
    }

    //Purchase the weapon and save the data
    private void ProcessPurchaseWeapon(string buttonCommand) {
        // The caller has already checked the coin balance; this method only records the purchase.
        switch (buttonCommand)
        {
            case "BUYELECTRICBOLT":
                GameManager.Instance.savedData.Purchased2ElectricBolt = true;

                //Load the newly purchased weapon
                LoadWeapon(buttonCommand.Substring(3));

                break;
            case "BUYMAGMABALL":
                GameManager.Instance.savedData.Purchased3MagmaBall = true;

                //Load the newly purchased weapon
                LoadWeapon(buttonCommand.Substring(3));

                break;

            case "BUYPLASMABULLET":
                GameManager.Instance.savedData.Purchased4PlasmaBullet = true;

                //Load the newly purchased weapon
                LoadWeapon(buttonCommand.Substring(3));

                break;

            case "BUYFIREBOLT":

                GameManager.Instance.savedData.Purchased5FireBolt = true;

                //Load the newly purchased weapon
                LoadWeapon(buttonCommand.Substring(3));

                break;

            case "BUYLAZER":
                GameManager.Instance.savedData.Purchased6Lazer = true;

                //Load the newly purchased weapon
                LoadWeapon(buttonCommand.Substring(3));

                break;

            case "BUYBENDYLAZER":
                GameManager.Instance.savedData.PurchasedBendyLaser = true;
                GameManager.Instance.savedData.BendyLaserHot = true;

                break;

            case "BUYNUKE":
                //Re-enable available nuke
                var levelManager = GameObject.Find ("_LevelManager");
                // Re-enabling happens only on the first Nuke purchase and only when a level
                // manager exists.
                if (levelManager != null && GameManager.Instance.savedData.PurchasedNuke == false)
                {
                    levelManager.GetComponent<LevelManager>().ReenableNuke();
                }

                GameManager.Instance.savedData.PurchasedNuke = true;
                GameManager.Instance.savedData.NukeHot = true;

                break;
        }

        //Debit the amount of coins used to purchase the weapon
        GameManager.Instance.savedData.CoinsCount -= weaponCost[buttonCommand]; 

        GameManager.Instance.SaveGameData();
        UpdateDisplay();
    }

    //This method loads the weapon into the player
    private void LoadWeapon(string weapon, bool saveGameData = false, bool updateDisplay = false) {

        //Play the weapon load sound FX
        NotificationCenter.DefaultCenter().PostNotification(this, "SoundFX", new SoundFX(Shooter.SoundFXType.WeaponLoad));

        // Stores the name without the BUY prefix, such as "LAZER", which is what UpdateDisplay
        // compares against.
        GameManager.Instance.savedData.SelectedWeapon = weapon;

        if(saveGameData == true) {
            GameManager.Instance.SaveGameData();
        }

        if(updateDisplay == true) {
            UpdateDisplay();
        }
    }

    private void ShowDialogue(string diagText) {
        // The dialogue is shown before its text label is looked up, since GameObject.Find only
        // returns active objects.
        ConfirmDialogueScreen.Instance.Show();
        GameObject.Find("DisplayDialogText").GetComponent<Text>().text = diagText;

    }
}
