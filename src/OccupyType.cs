/// <summary>
/// Four kinds of occupation, with None as the default value 0.
/// </summary>
public enum OccupyType
{
    None,
    Forbid,
    Override,
    Stone,
}
