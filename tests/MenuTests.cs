// The menu through MenuScene as play builds it, and the shop's rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Tests drive the menu by pressing named objects through TestGame.Do and read labels by object
/// name through Text. Each test starts from TestGame.Fresh, which may take a callback that sets
/// saved-data fields.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// GameObject.Find returns only active objects, so false means the object is missing or hidden.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }
    /// <summary>
    /// Counts log entries by prefix, so entries whose tails vary still match.
    /// </summary>
    static int Logged(string start) { return TestGame.Log.Count(l => l.StartsWith(start)); }

    [Fact]
    public void FirstLaunchIsMarkedAndQuitSavesAndEndsTheRun()
    {
        TestGame.Fresh();
        Assert.True(Helper.GetSavedData().FirstLaunchNotified);
        // Score is changed only in memory and never saved here, so the 42 read after the restart
        // shows that pressing quit saved it.
        TestGame.Saved.Score = 42;
        TestGame.Do("press QuitButton");
        Assert.True(Engine.QuitRequested);
        TestGame.Restart();
        Assert.Equal(42, TestGame.Saved.Score);
        Assert.True(TestGame.Saved.FirstLaunchNotified);
    }

    [Fact]
    public void UpgradesScreenShowsTheSavedStateAndCloseBringsTheMenuBack()
    {
        TestGame.Fresh();
        TestGame.Do("press UpgradesButton");
        // On a fresh save, Bullet is loaded, Electric Bolt is for sale at 1000, Magma Ball is
        // locked behind it, and there are no credits.
        Assert.Equal(new[] { "Loaded", "BUY", "Locked", "0", "1000" },
            new[] { "TxtBuyBullet", "TxtBuyElectricBolt", "TxtBuyMagmaBall", "CreditsAmount", "TxtElectricBoltCost" }.Select(Text));
        Assert.False(Shown("StoreButton"));
        Assert.True(Shown("ShutterLeft"));
        // A "played" query returns the sound name with its count: opening the screen played one
        // button-press sound.
        Assert.Equal("buttonPress x1", TestGame.Do("played SoundFXController"));

        // The wait lets the closing transition finish before the menu is checked.
        TestGame.Do("press UpgradesClose", "wait 0.5");
        Assert.True(Shown("StoreButton"));
        Assert.False(Shown("ShutterLeft"));
        Assert.False(Shown("TxtBuyBullet"));
    }

    [Fact]
    public void UpgradesScreenLabelsFollowPurchasesSelectionAndAddOnFlags()
    {
        TestGame.Fresh(s =>
        {
            s.CoinsCount = 7;
            s.Purchased2ElectricBolt = s.Purchased3MagmaBall = true;
            s.SelectedWeapon = "MAGMABALL";
            s.PurchasedBendyLaser = s.BendyLaserHot = s.PurchasedNuke = true;
        });
        TestGame.Do("press UpgradesButton");
        // A bought but unselected weapon shows "Load" and the selected one "Loaded", and bought
        // items lose their cost. Plasma Bullet is for sale because Magma Ball is bought, while
        // Fire Bolt stays locked. Each add-on shows "Loaded" when hot and "Load" when only bought.
        var expected = new[] { ("TxtBuyBullet", "Load"), ("TxtBuyElectricBolt", "Load"), ("TxtElectricBoltCost", ""),
            ("TxtBuyMagmaBall", "Loaded"), ("TxtBuyPlasmaBullet", "BUY"), ("TxtBuyFireBolt", "Locked"),
            ("TxtBuyBendyLazer", "Loaded"), ("TxtBendyLazerCost", ""), ("TxtBuyNuke", "Load"), ("TxtCoinsLabel", "COINS: 7") };
        Assert.Equal(expected, expected.Select(e => (e.Item1, Text(e.Item1))));
    }

    [Fact]
    public void BuyingDebitsSelectsRelabelsAndIsSavedForTheNextRun()
    {
        TestGame.Fresh(s => s.CoinsCount = 2500);
        TestGame.Do("press UpgradesButton", "press BuyElectricBolt");
        // 2500 − 1000 = 1500 on both coin labels. The new bolt becomes the selected weapon, Bullet
        // drops to "Load", and Magma Ball unlocks.
        Assert.Equal(new[] { "1500", "COINS: 1500", "Load", "Loaded", "", "BUY" },
            new[] { "CreditsAmount", "TxtCoinsLabel", "TxtBuyBullet", "TxtBuyElectricBolt", "TxtElectricBoltCost", "TxtBuyMagmaBall" }.Select(Text));
        Assert.False(Shown("DisplayDialogText"));

        // Restart reloads from storage, so these values prove the purchase was saved.
        TestGame.Restart();
        Assert.Equal((1500, "ELECTRICBOLT", true), (TestGame.Saved.CoinsCount, TestGame.Saved.SelectedWeapon, TestGame.Saved.Purchased2ElectricBolt));

        // Pressing an owned weapon's button selects it again. Helper.GetSavedData shows the stored
        // save holds the change without a restart.
        TestGame.Do("press UpgradesButton", "press BuyBullet");
        Assert.Equal(("Loaded", "Load"), (Text("TxtBuyBullet"), Text("TxtBuyElectricBolt")));
        Assert.Equal("BULLET", Helper.GetSavedData().SelectedWeapon);
    }

    /// <summary>
    /// With 500 coins, each refusal is a different case: too few coins (1000 and 2000), locked, or
    /// already loaded.
    /// </summary>
    [Theory]
    [InlineData("BuyElectricBolt", "Electric Bolt costs 1000 coins")]
    [InlineData("BuyMagmaBall", "Weapon Magma Ball is locked")]
    [InlineData("BuyBullet", "Weapon Bullet is already loaded")]
    [InlineData("BuyNuke", "Nuke costs 2000 coins")]
    public void RefusedPurchasesAnswerInTheDialogueAndChangeNothing(string button, string answer)
    {
        TestGame.Fresh(s => s.CoinsCount = 500);
        TestGame.Do("press UpgradesButton", "press " + button);
        Assert.StartsWith(answer, Text("DisplayDialogText"));
        // Coins, selection and the nuke flag are read from storage to show that nothing was
        // written.
        Assert.Equal((500, "BULLET", false), (Helper.GetSavedData().CoinsCount, Helper.GetSavedData().SelectedWeapon, Helper.GetSavedData().PurchasedNuke));
        TestGame.Do("press ConfirmOk");
        Assert.False(Shown("DisplayDialogText"));
        // After the dialogue is closed, UpgradesPurchase brings it back.
        TestGame.Do("press UpgradesPurchase");
        Assert.True(Shown("DisplayDialogText"));
    }

    [Fact]
    public void PrimaryWeaponsAreBoughtInSequence()
    {
        // The five weapons cost 15000 together, so 20000 leaves the 5000 checked at the end.
        TestGame.Fresh(s => s.CoinsCount = 20000);
        TestGame.Do("press UpgradesButton");
        var weapons = new[] { "ElectricBolt", "MagmaBall", "PlasmaBullet", "FireBolt", "Lazer" };
        foreach (var w in weapons.Skip(1)) Assert.Equal("Locked", Text("TxtBuy" + w));
        for (int i = 0; i < weapons.Length; i++)
        {
            TestGame.Do("press Buy" + weapons[i]);
            Assert.Equal(weapons[i].ToUpper(), TestGame.Saved.SelectedWeapon);
            // Each purchase unlocks only the next weapon in the list.
            if (i + 1 < weapons.Length) Assert.Equal("BUY", Text("TxtBuy" + weapons[i + 1]));
        }
        Assert.Equal(5000, Helper.GetSavedData().CoinsCount);
        Assert.Equal(new[] { "Load", "Load", "Load", "Load", "Loaded" }, weapons.Select(w => Text("TxtBuy" + w)));
    }

    [Theory]
    [InlineData("BendyLazer")]
    [InlineData("Nuke")]
    public void AddOnsAreBoughtOnceThenToggle(string addOn)
    {
        // One add-on costs 2000, so 2500 leaves 500 and no second purchase is possible.
        TestGame.Fresh(s => s.CoinsCount = 2500);
        TestGame.Do("press UpgradesButton");
        // Reads storage on each call, so every check sees the saved flag.
        System.Func<bool> hot = () => addOn == "Nuke" ? Helper.GetSavedData().NukeHot : Helper.GetSavedData().BendyLaserHot;
        TestGame.Do("press Buy" + addOn);
        Assert.Equal(("Loaded", "", 500, true), (Text("TxtBuy" + addOn), Text("Txt" + addOn + "Cost"), Helper.GetSavedData().CoinsCount, hot()));
        // The second press only turns the add-on off: coins stay at 500.
        TestGame.Do("press Buy" + addOn);
        Assert.Equal(("Load", 500, false), (Text("TxtBuy" + addOn), Helper.GetSavedData().CoinsCount, hot()));
        TestGame.Do("press Buy" + addOn);
        Assert.Equal(("Loaded", true), (Text("TxtBuy" + addOn), hot()));
        // Add-on purchases and toggles never change the selected weapon.
        Assert.Equal("BULLET", TestGame.Saved.SelectedWeapon);
    }

    [Fact]
    public void WatchingAnAdAddsCoinsToTheSavedDataAndTheLabel()
    {
        TestGame.Fresh(s => s.CoinsCount = 50);
        TestGame.Restart();
        TestGame.Do("press StoreButton", "press WatchAd");
        // Exactly one rewarded ad is shown. It adds 100 coins, taking 50 to 150 in storage and on
        // the label.
        Assert.Equal(1, Logged("Ad shown: rewardedVideoZone"));
        Assert.Equal(150, Helper.GetSavedData().CoinsCount);
        Assert.Equal("COINS: 150", Text("TxtCoinsLabel"));
        TestGame.Do("press StoreClose");
        Assert.False(Shown("WatchAd"));
    }

    [Theory]
    [InlineData(RuntimePlatform.IPhonePlayer, 1)]
    [InlineData(RuntimePlatform.Android, 0)]
    public void CoinPacksAreUnpaidOnIPhoneAndNotSoldElsewhereAndPressesWait1_5s(RuntimePlatform platform, int asked)
    {
        TestGame.Fresh(s => s.CoinsCount = 10);
        // "platform" sets the reported runtime platform before the store opens.
        TestGame.Do("platform " + platform, "press StoreButton", "press Coins2000");
        // `asked` is 1 on iPhone, where the request is made and declined, and 0 on Android, where
        // nothing is requested.
        Assert.Equal(asked, Logged("Purchasing product asychronously: 'com.belveto.projectg.2000coins'"));
        Assert.Equal(asked, Logged("OnPurchaseFailed: FAIL. Product: 'com.belveto.projectg.2000coins', PurchaseFailureReason: PaymentDeclined"));
        Assert.Equal((10, false), (Helper.GetSavedData().CoinsCount, Helper.GetSavedData().PurchaseMade));

        // A press 1.4 s after the last accepted one plays no sound and the count stays at x1. At
        // 1.5 s a press counts again (x2).
        Assert.Equal("buttonPress x1", TestGame.Do("wait 1.4", "press Coins5000", "played SoundFXController"));
        Assert.Equal("buttonPress x2", TestGame.Do("wait 0.1", "press Coins5000", "played SoundFXController"));
        // Only the 5000 press made at 1.5 s reaches the store.
        Assert.Equal(asked, Logged("OnPurchaseFailed: FAIL. Product: 'com.belveto.projectg.5000coins'"));
        Assert.Equal(10, Helper.GetSavedData().CoinsCount);
    }
}
