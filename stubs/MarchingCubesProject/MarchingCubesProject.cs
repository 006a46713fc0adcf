// Stand-in for the MarchingCubesProject library: Item.cs imports the namespace and uses nothing from it.
namespace MarchingCubesProject
{
    internal static class Unused { }
}
