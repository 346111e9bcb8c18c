/*
 * The end of level statistics. Show fills its rows from the saved data: score, coins, enemies
 * killed, enemies spawned and the kill ratio (as a percent), in the name order of the row objects,
 * and counts each value up. Close hides it.
 */
using UnityEngine;

public class StatisticsScreen : DialogueScreen
{
    public static StatisticsScreen Instance;

    private const float StepDuration = 1.5f;

    void Awake()
    {
        Instance = this;
    }

    public override void Show()
    {
        SetChildrenActive(true);

        SavedData savedData = GameManager.Instance.savedData;
        float killRatio = savedData.Spawned > 0 ? MyMaths.Percentage(savedData.Killed, savedData.Spawned) * 100f : 0f;

        string[] names = { "Score", "Coins", "Enemies Killed", "Enemies Spawned", "Kill Ratio" };
        float[] values = { savedData.Score, savedData.CoinsCount, savedData.Killed, savedData.Spawned, killRatio };

        StatDisplay[] displays = GetComponentsInChildren<StatDisplay>(true);
        GameObject[] rows = new GameObject[displays.Length];
        for (int i = 0; i < displays.Length; i++)
        {
            rows[i] = displays[i].gameObject;
        }
        rows = MyMaths.SortAlphabetically(rows);

        for (int i = 0; i < rows.Length && i < names.Length; i++)
        {
            StatDisplay display = rows[i].GetComponent<StatDisplay>();
            display.InitStatDisplay(names[i], values[i], "normal");
            display.RefreshDisplay(StepDuration);
        }
    }
}
