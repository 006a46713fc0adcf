// Stand-ins for namespaces that the scripts import and use nothing from (Game.NPCComponent, Game.UserSettingComponent).
namespace Game.NPCComponent { internal class Imported { } }
namespace Game.UserSettingComponent { internal class Imported { } }
