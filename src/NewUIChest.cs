using UnityEngine;

/// <summary>
/// The chest window: the chest's items beside the player's package grid. A tap selects an item on
/// one side; a tap on the other side then moves the selected stack across.
/// </summary>
public class NewUIChest : NewUIBase
{
    public GameObject buttonMask;
    public NewUIChestPackage uiChestPackage;
    public NewUIChestPackage uiChestPlayerPackage;

    /// <summary>
    /// Opens the window for the chest at this world block position.
    /// </summary>
    public void Show(Vector3i pos)
    {
        base.Show();
        uiChestPackage.currentSelect = -1;
        uiChestPlayerPackage.currentSelect = -1;
        uiChestPackage.SetEntrys(MonoInstance<World>.instance.chestPackageController.GetChestPackage(pos));
        uiChestPlayerPackage.SetEntrys(GetPackageGrid());
    }

    /// <summary>
    /// The close button: back to the playing overlay.
    /// </summary>
    public void Close()
    {
        Hide();
        if (MonoInstance<World>.instance.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.ShowUIPlaying();
        }
        else
        {
            MonoInstance<GameSceneController>.instance.uiPlaying.Show();
        }
    }

    public void OnItemClick(NewUIChestPackage side, int index)
    {
        NewUIChestPackage other = side == uiChestPackage ? uiChestPlayerPackage : uiChestPackage;
        if (other.currentSelect >= 0)
        {
            ChestPackageController controller = MonoInstance<World>.instance.chestPackageController;
            ItemPackage itemPackage = MonoInstance<World>.instance.itemPackage;
            if (other == uiChestPackage)
            {
                controller.MoveToPackage(uiChestPackage.entrys[other.currentSelect], itemPackage);
            }
            else
            {
                controller.MoveToChest(uiChestPlayerPackage.entrys[other.currentSelect], uiChestPackage.entrys, itemPackage);
            }
            other.currentSelect = -1;
            side.currentSelect = -1;
        }
        else if (side.entrys[index].id >= 0)
        {
            side.currentSelect = index;
        }
        uiChestPackage.Refresh();
        uiChestPlayerPackage.SetEntrys(GetPackageGrid());
    }

    private ItemPackageEntry[] GetPackageGrid()
    {
        ItemPackage itemPackage = MonoInstance<World>.instance.itemPackage;
        ItemPackageEntry[] grid = new ItemPackageEntry[itemPackage.currentCapacity - ItemPackage.SHORT_PACKAGE_COUNT];
        for (int i = 0; i < grid.Length; i++)
        {
            grid[i] = itemPackage.itemEntrys[i + ItemPackage.SHORT_PACKAGE_COUNT];
        }
        return grid;
    }
}
