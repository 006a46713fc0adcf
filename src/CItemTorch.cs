/*
 * Burns down the torch while enabled: every tickrate seconds, the quickbar's selected item loses
 * one durability point and the quickbar UI is refreshed. When durability reaches zero, it calls
 * the backpack's TakeItem with the item and 0, sets count to 1 when that returns true, and
 * refreshes the selection.
 */
using UnityEngine;

public class CItemTorch : MonoBehaviour
{
    private CGameManager gameManager;
    public float tickrate;
    private float _tickrate;
    BIItem item;
    void Awake()
    {
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
        _tickrate = tickrate;
    }
    private void Update()
    {
        _tickrate -= Time.deltaTime;
        if (_tickrate < 0)
        {
            _tickrate = tickrate;
            item = gameManager.playerInventory.inventoryQuickbar.GetSelectedItem();
            item.durabilityCurrent -= 1f;
            if (item.durabilityCurrent <= 0)
            {
                if (gameManager.playerInventory.inventoryBackpack.TakeItem(item, 0))
                {
                    item.count = 1;
                }
                gameManager.playerInventory.inventoryQuickbar.UpdateUI();
                gameManager.playerInventory.SelectionChanged(gameManager.playerInventory.inventoryQuickbar.uiContainer);
            }
            gameManager.playerInventory.inventoryQuickbar.UpdateUI();
        }
    }
}
