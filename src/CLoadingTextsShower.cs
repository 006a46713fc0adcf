using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// <para> Устанавливает случайным образом выбранный текст из массива на текстовый меш. </para>
/// </summary>
public class CLoadingTextsShower : MonoBehaviour
{
    public TextMeshProUGUI textMesh; // Текстовый меш 3D текста, куда устанавливается строка.
    public List<string> loadingTexts; // Строки, которые устанавливаются на текстовый меш.

    public void OnEnable()
    {
        StartCoroutine(LoadingTextUpdating()); // Запуск альтернативного устанавления случайной строки на текстовый меш.
    }

    /// <summary>
    /// <para> Альтернативный вывод строки из листа строк на текстовый меш. </para>
    /// </summary>
    IEnumerator LoadingTextUpdating()
    {
        // A new random text is shown every 0.2 seconds while the object is enabled.
        yield return new WaitForSeconds(0.2f);
        if (textMesh != null)
        {
            // An empty loadingTexts list makes Random.Range(0, 0) return 0, and the indexer then
            // throws.
            textMesh.text = loadingTexts[Random.Range(0, loadingTexts.Count)];
        }
        // The coroutine restarts itself instead of looping. Only StopAllCoroutines in OnDisable
        // ends the chain.
        StartCoroutine(LoadingTextUpdating());
    }

    public void OnDisable()
    {
        // Stops the chain so that re-enabling does not run two text updaters in parallel.
        StopAllCoroutines();
    }
}
