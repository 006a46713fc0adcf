/// <summary>
/// Reads the game scene's data tables.
/// </summary>
public class DataReader
{
    /// <summary>
    /// The shop's sales; false if a table cannot be read.
    /// </summary>
    public static bool ReadInitialData()
    {
        return ShopFileReader.SetShopAttribute();
    }
}
