/*
 * Checks the saved data on a first run: the defaults, that the save is stored in PlayerPrefs under
 * "SavedData" as XML, and that Helper reads a later save back.
 */
using UnityEngine;
using Xunit;

public class SavedDataTests
{
    [Fact]
    public void FirstRunStoresDefaultsAsXmlAndChangesAreReadBack()
    {
        TestGame.Fresh();
        Assert.Equal(1, TestGame.Saved.EnabledLevel);
        Assert.Equal("BULLET", TestGame.Saved.SelectedWeapon);
        Assert.StartsWith("<?xml", PlayerPrefs.GetString("SavedData"));

        TestGame.Saved.CoinsCount = 1234;
        GameManager.Instance.SaveGameData();
        Assert.Equal(1234, Helper.GetSavedData().CoinsCount);
    }
}
