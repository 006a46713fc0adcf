/// <summary>
/// An item a creature may drop, with its chance in percent.
/// </summary>
public class DropoutUnion
{
    public int id;
    public int probabilityPercentage;
}
