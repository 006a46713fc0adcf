using UnityEngine;

/// <summary>
/// The tabs of the package window (tabs[i], opened by a tap on tabButtons[i], each with a
/// UIEventListener); shows one at a time and tells its owner when the tab changes. A tab whose
/// IsLevelLimited is true is refused with its GetErrorMessage.
/// </summary>
public class NewUITabHolder : MonoBehaviour
{
    public delegate void EventChangeTab(int from, int to);

    public EventChangeTab eventChangeTab;

    public NewUITabBase[] tabs;

    public GameObject[] tabButtons;

    public int currentSelect = -1;

    public void InstanceItems()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            if (tabs[i] != null)
            {
                tabs[i].InstanceItems();
            }
        }
    }

    public void SetSelect(int index)
    {
        if (index < 0 || index >= tabs.Length || tabs[index] == null)
        {
            return;
        }
        if (tabs[index].IsLevelLimited())
        {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(tabs[index].GetErrorMessage());
            return;
        }
        for (int i = 0; i < tabs.Length; i++)
        {
            if (tabs[i] != null && i != index)
            {
                tabs[i].Hide();
            }
        }
        tabs[index].Show();
        int from = currentSelect;
        currentSelect = index;
        if (eventChangeTab != null)
        {
            eventChangeTab(from, index);
        }
    }

    private void OnTabClick(GameObject go)
    {
        for (int i = 0; i < tabButtons.Length; i++)
        {
            if (tabButtons[i] == go)
            {
                SetSelect(i);
                return;
            }
        }
    }

    private void Start()
    {
        for (int i = 0; i < tabButtons.Length; i++)
        {
            if (tabButtons[i] != null)
            {
                tabButtons[i].GetComponent<UIEventListener>().onClick = OnTabClick;
            }
        }
    }
}
