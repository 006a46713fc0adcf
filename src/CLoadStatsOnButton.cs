using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// <para> Устанавливает значения характеристик игрока. </para>
/// </summary>
public class CLoadStatsOnButton : MonoBehaviour
{
    public GameObject imageObject; // Иконка характеристик игрока.
    public Text statsText; // Строка на UI объекте текста - текущие характеристики.
    public GameObject textObject; // Родитель строки характеристик игрока.
    public ELoadStatsOnButtonType type; // Тип характеристик, для которых выводится строка.
    CGameManager gameManager; // Ссылка на игровой менеджер - доступ к характеристикам игрока.

    /// <summary>
    /// <para> Получение ссылки на игровой менеджер. </para>
    /// </summary>
    private void Awake()
    {
        // An object named "GAMEMANAGER" carrying a CGameManager must already exist at Awake, or
        // this line throws.
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>(); // Получение доступа к игровому менеджеру.
    }

    /// <summary>
    /// <para> Устангавливает значения характеристик игрока. </para>
    /// </summary>
    public void Show()
    {
        
        if (type == ELoadStatsOnButtonType.health) // Если характеристика - здоровье игрока, то устанавливается значение, и запускается переключение значений текста иконки.
        {
            // The stat is rounded to the nearest integer; Mathf.RoundToInt sends 2.5 to 2 and 3.5
            // to 4.
            statsText.text = Mathf.RoundToInt(gameManager.playerStats.parameters.healthCurrent).ToString();

            if (imageObject != null)
            {
                imageObject.SetActive(false);
            }

            textObject.SetActive(true);
            // Cancels an earlier timer, so pressing again restarts the 1.5 s window and the text
            // is not hidden early.
            StopAllCoroutines();
            StartCoroutine(Delay(1.5f));
        }
        else if (type == ELoadStatsOnButtonType.food) // Если характеристика калорий.
        {
            statsText.text = Mathf.RoundToInt(gameManager.playerStats.parameters.foodCurrent).ToString();

            if (imageObject != null)
            {
                imageObject.SetActive(false);
            }

            textObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(Delay(1.5f));
        }
        else if (type == ELoadStatsOnButtonType.water) // Если характеристика воды.
        {
            statsText.text = Mathf.RoundToInt(gameManager.playerStats.parameters.waterCurrent).ToString();
            if (imageObject != null)
            {
                imageObject.SetActive(false);
            }

            textObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(Delay(1.5f));
        }
        else if (type == ELoadStatsOnButtonType.clock) // Если характеристика время.
        {
            // The clock type changes only the visibility and leaves statsText as it was.
            if (imageObject != null)
            {
                imageObject.SetActive(false);
            }

            textObject.SetActive(true);
            StopAllCoroutines();
            StartCoroutine(Delay(1.5f));

        }
    }

    /// <summary>
    /// <para> Корутина. </para>
    /// <para> Переключение между иконкой и текстом о значениях характеристиках. </para>
    /// </summary>
    /// <param name="timer"> Задержка после переключения вывода иконки и текста. </param>
    IEnumerator Delay(float timer)
    {
        // After the delay the icon comes back and the stat text is hidden.
        yield return new WaitForSeconds(timer);
        if (imageObject != null)
        {
            imageObject.SetActive(true);
        }
        textObject.SetActive(false);
    }
}
