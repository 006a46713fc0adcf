/// <summary>
/// One cell of a generated map: its type, 0 water, 0.25 sand, 0.5 grass, 0.75 poison, 1 rock.
/// </summary>
public class MapCell
{
    public float cellType;

    public MapCell(float cellType)
    {
        this.cellType = cellType;
    }
}
