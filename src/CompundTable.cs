using System;

/// <summary>
/// The recipes.
/// </summary>
public class CompundTable
{
    public static void Init() { throw new NotImplementedException(); }
}
