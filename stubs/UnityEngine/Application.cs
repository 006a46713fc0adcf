// Stand-in for UnityEngine.Application: data folders under GAME_DATA, quitting, and level loading through the host.
using System.IO;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public static class Application
    {
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>The player settings' version; this project has none, so the stand-in's default.</summary>
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static string persistentDataPath
        {
            get { var p = Path.Combine(Engine.DataRoot, "persistent"); Directory.CreateDirectory(p); return p; }
        }
        public static void Quit() => Engine.QuitRequested = true;
        public static void LoadLevel(string name) => Engine.RequestScene(name);
    }
}
