/*
 * Shows a random line from the alarm or question list through the attached CSpeech, and does
 * nothing when the chosen list is empty.
 */
using UnityEngine;

public class AI_Speeches : MonoBehaviour
{
    public CSpeech speech;
    public string[] alarmTexts;
    public string[] questionTexts;

    public void Alarm()
    {
        if (alarmTexts.Length == 0)
        {
            return;
        }
        speech.ShowText(alarmTexts[Random.Range(0, alarmTexts.Length)], false);
    }

    public void Question()
    {
        if (questionTexts.Length == 0)
        {
            return;
        }
        speech.ShowText(questionTexts[Random.Range(0, questionTexts.Length)], false);
    }
}
