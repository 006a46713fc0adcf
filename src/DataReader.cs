using System;

/// <summary>
/// Reads the game scene's data tables.
/// </summary>
public class DataReader
{
    public static bool ReadInitialData() { throw new NotImplementedException(); }
}
