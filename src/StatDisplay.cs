/*
 * Fills one row of a stats list: the name goes straight into a text label, while the value and its
 * display format go to a TextStepper that animates toward that value when RefreshDisplay runs.
 * InitStatDisplay must run before RefreshDisplay so the stepper has its final value and format.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class controls the behaviour of each stat in the stats screen. A stat is shown
/// either as a normal value or in time format.
/// </summary>
public class StatDisplay : MonoBehaviour {
    public Text nameLabel;
    public TextStepper valueLabel;

    /// <summary>
    /// When a new stat animation is required, this function will need to be called.
    /// </summary>
    /// <param name="_name">Name of the stat to be shown.</param>
    /// <param name="_value">The value of the stat.</param>
    /// <param name="_format">The display format of the value, "normal" or "time".</param>
    public void InitStatDisplay(string _name, float _value, string _format) {
        // A format other than "normal" or "time" leaves the stepper's current format unchanged.
        switch (_format) {
            case "normal":
                valueLabel.valueFormat = TextStepper.ValueFormat.Normal;
                break;
            case "time":
                valueLabel.valueFormat = TextStepper.ValueFormat.TimeFormat;
                break;
        }
        nameLabel.text = _name;
        valueLabel.FinalValue = _value;
    }

    public void RefreshDisplay(float _duration) {
        // The duration is passed straight to the stepper's animation.
        valueLabel.PlayStepper(_duration);
    }
}
