// Stand-in for FMODUnity (the FMOD engine integration): event paths, instances created silent, 3D attributes from a GameObject.
using System;
using UnityEngine;

namespace FMODUnity
{
    /// <summary>Marks a string field as an FMOD event path.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        public static FMOD.Studio.EventInstance CreateInstance(string path) => new FMOD.Studio.EventInstance(path);
    }

    public static class RuntimeUtils
    {
        public static void EnforceLibraryOrder() { }

        static FMOD.VECTOR ToFMODVector(Vector3 v) => new FMOD.VECTOR { x = v.x, y = v.y, z = v.z };

        public static FMOD.ATTRIBUTES_3D To3DAttributes(this GameObject go)
        {
            var t = go.transform;
            return new FMOD.ATTRIBUTES_3D { position = ToFMODVector(t.position), forward = ToFMODVector(t.forward), up = ToFMODVector(t.up) };
        }
    }
}
