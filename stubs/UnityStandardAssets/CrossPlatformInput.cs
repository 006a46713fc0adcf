// Stand-in for UnityStandardAssets.CrossPlatformInput: the virtual axes and buttons, read from Input (the host's input state).
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxisRaw(string name) => Input.GetAxisRaw(name);
        public static bool GetButtonUp(string name) => Input.GetButtonUp(name);
    }
}
