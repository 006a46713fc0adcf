// Stand-in for LocalNavMeshBuilder (the engine's NavMeshComponents sample): a component that would bake the navmesh around it; every place is walkable here.
using UnityEngine;

public class LocalNavMeshBuilder : MonoBehaviour { }
