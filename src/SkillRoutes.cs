using System.Collections.Generic;

public class SkillRoutes {
    public const int ROUTES_COUNT = 3;
    public List<NodeCombat>[] routes = new List<NodeCombat>[ROUTES_COUNT];
    /// <summary>
    /// -1 for no route chosen, as a new instance starts and ResetLevel sets.
    /// </summary>
    public int selected = -1;
    public SkillRoutes() {
        for (int i = 0; i < ROUTES_COUNT; i++) {
            routes[i] = new List<NodeCombat>();
        }
    }
}
