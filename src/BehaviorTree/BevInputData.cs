using System;

namespace BehaviorTree
{
    /// <summary>
    /// What a creature's behaviour tree reads each frame.
    /// </summary>
    public class BevInputData
    {
        public EntityLiving entity;
        public S_EssePlayer entityPlayer;
        public float deltaTime;
        public bool isHited;

        public void Reset() { throw new NotImplementedException(); }
    }
}
