/*
 * Counts the Text on its object from 0 up to FinalValue over a given duration, a step each frame,
 * as a whole number or as minutes and seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextStepper : MonoBehaviour
{
    public enum ValueFormat { Normal, TimeFormat }

    public ValueFormat valueFormat;

    public float FinalValue { get; set; }

    public void PlayStepper(float duration)
    {
        StopAllCoroutines();

        if (duration <= 0f || !gameObject.activeInHierarchy)
        {
            Display(FinalValue);
            return;
        }

        StartCoroutine(Step(duration));
    }

    private IEnumerator Step(float duration)
    {
        float elapsed = 0f;
        Display(0f);

        while (elapsed < duration)
        {
            yield return null;
            elapsed += Time.deltaTime;
            Display(FinalValue * Mathf.Clamp01(elapsed / duration));
        }

        Display(FinalValue);
    }

    private void Display(float value)
    {
        Text text = GetComponent<Text>();
        if (text == null) return;

        if (valueFormat == ValueFormat.TimeFormat)
        {
            int seconds = Mathf.FloorToInt(value);
            text.text = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
        }
        else
        {
            text.text = Mathf.RoundToInt(value).ToString();
        }
    }
}
