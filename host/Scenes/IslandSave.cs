// The island level's saving, added to Island and ChristmasIslandScene through the AddSaveLoad hook: the
// "Saving" message that the daily autosave shows goes away by itself after two seconds (CAutoDeactivate).
using UnityEngine;

namespace Host.Scenes
{
    public partial class Island
    {
        static partial void AddSaveLoad(Parts p)
        {
            p.manager.uiSavingMessage.AddComponent<CAutoDeactivate>().timer = 2f;
        }
    }
}
