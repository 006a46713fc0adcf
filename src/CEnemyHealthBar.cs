/*
 * Shows the enemy name and a health bar for two seconds after each ShowEnemy call. A new call
 * restarts the timer because it first stops the pending hide coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CEnemyHealthBar : MonoBehaviour {

    public RectTransform uiEnemyHealthBar;
    public Text enemyNameText;
    private float deactivationTime;
    public GameObject HealthUI;

    private Vector2 sizer;

    public void ShowEnemy(string nameEnemy, float healthCurrent, float healthMaximum)
    {
        HealthUI.SetActive(true);


        StopAllCoroutines();
        enemyNameText.text = LocalizationText.GetLocalizeTextByKey(nameEnemy);
        // The bar is 200 units wide at full health and scales linearly: 30 of 120 health gives a
        // width of 50.
        sizer.x = (200f / healthMaximum) * healthCurrent;
        sizer.y = uiEnemyHealthBar.sizeDelta.y;
        uiEnemyHealthBar.sizeDelta = sizer;
        StartCoroutine(ShowEnemyHealth());
    }



    IEnumerator ShowEnemyHealth()
    {
        yield return new WaitForSeconds(2f);
        HealthUI.SetActive(false);
    }
}
