namespace BehaviorTree
{
    /// <summary>
    /// What a creature's behaviour tree reads each frame.
    /// </summary>
    [System.Serializable]
    public class BevInputData
    {
        public EntityLiving entity;
        public S_EssePlayer entityPlayer;
        public float deltaTime;
        public bool isHited;

        /// <summary>
        /// A creature taken from the pool again starts unhurt; its entity and player stay.
        /// </summary>
        public void Reset()
        {
            deltaTime = 0f;
            isHited = false;
        }
    }
}
