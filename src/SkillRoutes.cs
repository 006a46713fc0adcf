using System.Collections.Generic;

public class SkillRoutes {
    public const int ROUTES_COUNT = 3;
    public List<NodeCombat>[] routes = new List<NodeCombat>[ROUTES_COUNT];
    /// <summary>
    /// ResetLevel sets -1 for no route chosen; a new instance starts at 0.
    /// </summary>
    public int selected;
    public SkillRoutes() {
        for (int i = 0; i < ROUTES_COUNT; i++) {
            routes[i] = new List<NodeCombat>();
        }
    }
}
