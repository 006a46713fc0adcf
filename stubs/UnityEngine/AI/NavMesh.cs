// Stand-in for UnityEngine.AI: with no baked navmesh, every place is walkable; an agent walks straight
// to its destination at its speed each frame, facing where it goes.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        /// <summary>
        /// Always true, with the source point itself, whatever maxDistance and areaMask are; Unity
        /// returns false when no navmesh lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = 0f, hit = true };
            return true;
        }
    }

    public class NavMeshAgent : MonoBehaviour
    {
        Vector3 target;
        bool hasPath;
        public float speed { get; set; } = 3.5f;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        public bool isOnNavMesh => isActiveAndEnabled;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public Vector3 destination { get => hasPath ? target : transform.position; set => SetDestination(value); }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            hasPath = true;
            return true;
        }

        void Update()
        {
            velocity = Vector3.zero;
            if (!hasPath || isStopped) return;
            var to = target - transform.position;
            float step = speed * Time.deltaTime;
            // Moves in a straight line at full speed with no acceleration or avoidance, unlike
            // Unity's agent.
            if (to.magnitude <= step) { transform.position = target; hasPath = false; return; }
            velocity = to.normalized * speed;
            transform.position += to.normalized * step;
            var flat = new Vector3(to.x, 0f, to.z);
            if (flat.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
