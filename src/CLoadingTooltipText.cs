using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI; // Для UI объектов.

/// <summary>
/// <para> Устанавливает случайным образом выбранный текст и 3D модель из массива на текстовый меш или UI объект. </para>
/// </summary>
public class CLoadingTooltipText : MonoBehaviour
{
    public Text textObject; // Текст в UI формате.
    public TextMesh textMesh; // Текст в 3D формате.
    public Transform objectPlace; // Место, где спавнится 3D модель.
    public List<CLoadingTooltipTextAndModel> tooltips; // Массив подсказков игроку.

    /// <summary>
    /// <para> Выводится случайный текст из массива подсказок и только 1 3D модель, если таковая есть. </para>
    /// </summary>
    private void Awake()
    {
        // One index serves text and model alike, so they always belong to the same tip. An empty
        // tooltips list makes the indexer throw.
        int randomTip = Random.Range(0, tooltips.Count);
        if(textMesh != null)
        {
            textMesh.text = tooltips[randomTip].toolTipText;
        }
        if(textObject != null)
        {
            textObject.text = tooltips[randomTip].toolTipText;
        }

        if(objectPlace != null && tooltips[randomTip].obj!=null)
        {
            // The model is parented to objectPlace, so it moves and is destroyed together with
            // that transform.
            Instantiate(tooltips[randomTip].obj, objectPlace);
        }
    }
}

/// <summary>
/// Serializable so that the list of tips can be edited in the Inspector.
/// </summary>
[System.Serializable]
public class CLoadingTooltipTextAndModel
{
    [TextArea(3, 10)] public string toolTipText; // Текст подсказку.
    public GameObject obj; // 3D модель.
}
