using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog for splitting a stack: the slider chooses how many items are dropped into the world, and
/// the rest stays in the inventory.
/// </summary>
public class BUISplitter : MonoBehaviour
{
    public Text itemNameText;
    public Text valueAvailableText;
    public Text valueDropText;
    public Slider slider;

    public BITemContainer container;
    public BIItem item;

    public void Setup(BIItem item_, BITemContainer container_)
    {
        itemNameText.text = LocalizationText.GetLocalizeTextByKey(item_.name) + " x ";
        valueAvailableText.text = item_.count.ToString();
        valueDropText.text = "0";
        item = item_;
        container = container_;

        slider.minValue = 0f;
        slider.maxValue = item_.count;
        // Starts at half the stack, rounded. For example, a count of 7 gives 3.5 and the slider
        // starts at 4.
        slider.value = Mathf.RoundToInt(slider.maxValue / 2);
    }

    public void SliderValueChanged()
    {
        // вывести колво на постройку
        valueDropText.text = slider.value.ToString();
        // расчитать остаток итемов
        int itemDropCount = Mathf.RoundToInt(item.count - slider.value);
        // вывести колво останущихся итемов
        valueAvailableText.text = itemDropCount.ToString();
    }

    public void Accept()
    {
        // скопировать итем в новый временный инстанцированый итем
        // убрать из инвентаря старый временный инстанцированый итем
        // положить в инвентарь новый временный инстанцированый итем
        // дропнуть в мир итем который разделили
        if (container.uiContainer.currentSelection >= 0)
        {
            BIItem thrownItem = new BIItem();
            thrownItem.CopyValuesFrom(item);
            thrownItem.count = Mathf.RoundToInt(slider.value);
            // The dropped amount is taken out of the selected slot and then also passed to PutItem
            // with true.
            container.TakeItem(thrownItem, container.uiContainer.currentSelection);
            container.PutItem(thrownItem, true);

            if (thrownItem.count > 0 && thrownItem.worldRepresentationPrefab)
            {
                GameObject thrownItemObject = GameObject.Instantiate(thrownItem.worldRepresentationPrefab);
                // если у префаба есть CPickableItem
                CPickableItem cPickItem = thrownItemObject.GetComponent<CPickableItem>();
                if (cPickItem)
                {
                    cPickItem.itemCount = thrownItem.count;
                    cPickItem.itemId = thrownItem.id;
                }

                // The dropped object appears at the player's position.
                thrownItemObject.transform.position = CGameManager.manager.playerObjectTransform.position;
            }
        }

        // обновить контейнеры, обновить себя
        container.UpdateUI();
        

        // The dialog hides itself after every Accept, whether or not anything was dropped.
        gameObject.SetActive(false);
    }
}
