using System.Collections.Generic;

/// <summary>
/// An oven at a block position. Convert takes a recipe's materials at once and queues it; each
/// world tick (UpdateTick) the first unfinished recipe burns one unit of fuel, and after
/// CONVERT_TICKS units its product waits at the head of the queue until TakeProduct puts it in the
/// package (ClaimResult: only when it fits). Fuel items give their fuelEnergy in units.
/// </summary>
public class ItemTimedConverter : ItemConverter
{
    public const int QUEUE_SIZE = 4;

    public const int CONVERT_TICKS = 5;

    private static Vector3i illegalPos = new Vector3i(0, -1, 0);

    private Vector3i position = illegalPos;

    private List<Compound> queue = new List<Compound>();

    /// <summary>
    /// The first finishedCount recipes of the queue are done.
    /// </summary>
    private int finishedCount;

    private int progress;

    private int fuel;

    public ItemTimedConverter(ItemPackage itemPackage) : base(itemPackage)
    {
    }

    public Vector3i GetPosition()
    {
        return position;
    }

    public void SetPosition(Vector3i position)
    {
        this.position = position;
    }

    public bool IsFuelBurning()
    {
        return fuel > 0 && finishedCount < queue.Count;
    }

    public bool IsConverterExist()
    {
        return position != illegalPos;
    }

    public void Clear()
    {
        queue.Clear();
        finishedCount = 0;
        progress = 0;
        fuel = 0;
    }

    public List<Compound> GetQueue()
    {
        return queue;
    }

    public bool IsFinished(int index)
    {
        return index < finishedCount;
    }

    public int GetFuel()
    {
        return fuel;
    }

    public int GetProgress()
    {
        return progress;
    }

    /// <summary>
    /// A saved converter's fuel, progress and count of finished recipes, its queue filled first.
    /// </summary>
    public void SetState(int fuel, int progress, int finishedCount)
    {
        this.fuel = fuel;
        this.progress = progress;
        this.finishedCount = finishedCount;
    }

    /// <summary>
    /// Queues the recipe and takes its materials; a full queue or missing materials (or a locked
    /// blueprint) take nothing.
    /// </summary>
    public override void Convert(Compound compound)
    {
        if (queue.Count >= QUEUE_SIZE || !IsCompoundOk(compound))
        {
            return;
        }
        UseMaterials(compound);
        queue.Add(compound);
        if (MonoInstance<World>.instance.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.AddCompoundToQueue(compound);
        }
    }

    /// <summary>
    /// Burns one fuel item from the package; an item that is no fuel is refused.
    /// </summary>
    public bool AddFuel(int itemID)
    {
        ItemCommonProperty property = Item.GetItemProperty(itemID);
        if (property == null || !property.isItemFue || !itemPackage.IsItemEnough(itemID, 1))
        {
            return false;
        }
        itemPackage.RemoveItem(itemID, 1);
        fuel += property.fuelEnergy;
        if (MonoInstance<World>.instance.isTutorial)
        {
            MonoInstance<TutorialManager>.instance.IsFuelOK = true;
        }
        return true;
    }

    /// <summary>
    /// One world tick: the recipe being made burns one unit of fuel.
    /// </summary>
    public void UpdateTick()
    {
        if (!IsFuelBurning())
        {
            return;
        }
        fuel--;
        progress++;
        if (progress >= CONVERT_TICKS)
        {
            progress = 0;
            finishedCount++;
            if (MonoInstance<World>.instance.isTutorial)
            {
                MonoInstance<TutorialManager>.instance.IsConverterFinished = true;
            }
        }
    }

    /// <summary>
    /// Puts a finished product in the package; it stays when the package is full.
    /// </summary>
    public bool TakeProduct(int index)
    {
        if (index < 0 || index >= finishedCount)
        {
            return false;
        }
        if (!ClaimResult(queue[index]))
        {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_package_full"]);
            return false;
        }
        queue.RemoveAt(index);
        finishedCount--;
        return true;
    }
}
