// MenuScene, built in code with the objects the menu scripts look up and the buttons a player presses.
// Screens follow the own classes' convention: the component sits on an always-active container and
// shows or hides the container's children.
using TransitionalObjects;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the main menu in code. It makes an event system, the coin label, the in-app store, the
/// main buttons that load Scene01 to Scene08 or quit, the shutters, the upgrades screen and the
/// confirm dialogue. It also adds the objects that carry the music, sound effect, options,
/// first-launch and aspect scripts. Buttons get lambdas that call the shop, the upgrades screen or
/// the GameManager only when pressed. The store, shutters and dialogue start with their children
/// hidden; the upgrades screen is left active.
/// </summary>
public static class MenuScene
{
    // The upgrades screen's rows: button BuyX ("BUYX") with its label TxtBuyX, and the label TxtXCost.
    static readonly (string name, int cost)[] Weapons =
    {
        ("Bullet", 0), ("ElectricBolt", 1000), ("MagmaBall", 2000), ("PlasmaBullet", 3000),
        ("FireBolt", 4000), ("Lazer", 5000), ("BendyLazer", 2000), ("Nuke", 2000),
    };

    /// <summary>
    /// Pack sizes serve both as the button names (Coins2000 and so on) and as the value passed to
    /// PurchaseCoinsPressed.
    /// </summary>
    static readonly string[] CoinPacks = { "2000", "5000", "20000" };

    public static void Build()
    {
        Make.Obj("EventSystem", null, null, typeof(EventSystem));
        Make.Label("TxtCoinsLabel", null, "COINS");

        var store = Make.Obj("StoreScreenContainer", null, null, typeof(InAppPurchases));
        var shop = store.GetComponent<InAppPurchases>();
        // The foreach variable is new on each pass, so each button's lambda keeps its own pack.
        foreach (var pack in CoinPacks) Make.Button("Coins" + pack, store.transform, () => shop.PurchaseCoinsPressed(pack));
        Make.Button("WatchAd", store.transform, () => shop.PurchaseCoinsPressed("WATCHADD"));
        Make.Button("StoreClose", store.transform, () => ShowChildren(store, false));
        ShowChildren(store, false);

        var menu = Make.Obj("MainMenuContainer", null, null, typeof(MainMenu)).transform;
        // UpgradesScreen.Instance is read when the button is pressed, not while the menu is being
        // built; "mainMenu" is passed to Show.
        Make.Button("UpgradesButton", menu, () => UpgradesScreen.Instance.Show("mainMenu"));
        Make.Button("StoreButton", menu, () => ShowChildren(store, true));
        for (int i = 1; i <= 8; i++)
        {
            // {0:00} pads to two digits, so i = 3 gives Scene03. scene is declared inside the
            // loop, so each button loads its own level rather than a shared last value.
            string scene = string.Format("Scene{0:00}", i);
            Make.Button(scene, menu, () => GameManager.Instance.LoadLevel(scene));
        }
        Make.Button("QuitButton", menu, () => GameManager.Instance.QuitApplication());

        var shutters = Make.Obj("Shutters", null, null, typeof(Shutters));
        Make.Obj("ShutterLeft", shutters.transform, null, typeof(Image));
        Make.Obj("ShutterRight", shutters.transform, null, typeof(Image));
        ShowChildren(shutters, false);

        // The screen is active at the start: its Start registers it and hides it; its TransitionGroup shows it.
        var group = Make.Add<TransitionGroup>(Make.Obj("UpgradesScreenContainer"));
        var page = Make.Obj("UpgradesScreen", group.transform, null, typeof(Image));
        var screen = Make.Add<UpgradesScreen>(page, s => s.mainTransition = group);
        // Unlike the level's screen, the UpgradesScreen and its TransitionalObject share the page
        // object here, with an AlphaTransition.
        group.transitionalObjects = new[] { Make.Add<TransitionalObject>(page, t => t.alphaTransition = new AlphaTransition()) };
        Make.Label("CreditsAmount", page.transform);
        foreach (var w in Weapons)
        {
            string command = "BUY" + w.name.ToUpper();
            Make.Label("TxtBuy" + w.name, Make.Button("Buy" + w.name, page.transform, () => screen.BuyButtonSelected(command)).transform);
            // Bullet, at cost 0, gets no cost label.
            if (w.cost > 0) Make.Label("Txt" + w.name + "Cost", page.transform, w.cost.ToString());
        }
        screen.upgradesButton = Make.Add<UpgradesButton>(Make.Button("UpgradesPurchase", page.transform, screen.Purchase).gameObject);
        Make.Button("UpgradesClose", page.transform, screen.Close);

        var dialogue = Make.Add<ConfirmDialogueScreen>(Make.Obj("ConfirmDialogueScreen"));
        Make.Label("DisplayDialogText", dialogue.transform);
        Make.Button("ConfirmOk", dialogue.transform, dialogue.Close);
        ShowChildren(dialogue.gameObject, false);

        Make.Obj("MissionsScreenContainer");
        Make.Obj("OptionsScreenContainer", null, null, typeof(AudioSource), typeof(MusicVolumeControl));
        Make.Clips(Make.Add<MusicPlayer>(Make.Obj("MusicPlayer", null, null, typeof(AudioSource))));
        Make.Clips(Make.Add<SoundFXController>(Make.Obj("SoundFXController", null, null, typeof(AudioSource))));
        Make.Obj("FirstLaunch", null, null, typeof(FirstLaunch));
        Make.Obj("SetScreenAspectMainMenu", null, null, typeof(SetScreenAspectMainMenu));
    }

    static void ShowChildren(GameObject container, bool show)
    {
        // Only the container's direct children are switched on or off.
        foreach (Transform child in container.transform) child.gameObject.SetActive(show);
    }
}
