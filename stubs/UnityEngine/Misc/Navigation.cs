// Stand-in for the Unity engine: navigation (see README). Nothing walks: the mesh is level at the heights where agents
// stand (elsewhere every point is on it), every path is complete and an agent that moves its transform is put at its
// destination (remainingDistance 0) as soon as it is given one.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0,
        HighQualityObstacleAvoidance = 4
    }

    public sealed partial class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public partial struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public partial struct OffMeshLinkData
    {
        public OffMeshLink offMeshLink { get; set; }
        public Vector3 startPos { get; set; }
        public Vector3 endPos { get; set; }
    }

    public static partial class NavMesh
    {
        public const int AllAreas = -1;

        // The point at the height of the nearest agent's floor within maxDistance above or below it, else the point itself.
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            // areaMask is ignored and the result is always true, while Unity filters by area and
            // returns false when no mesh lies within maxDistance.
            Vector3 position = sourcePosition;
            float nearest = maxDistance;
            NavMeshAgent.s_Agents.RemoveAll(a => a == null);
            foreach (NavMeshAgent agent in NavMeshAgent.s_Agents)
            {
                float floor = agent.transform.position.y;
                if (agent.isActiveAndEnabled && agent.gameObject.IsInScene && Mathf.Abs(floor - sourcePosition.y) <= nearest)
                {
                    nearest = Mathf.Abs(floor - sourcePosition.y);
                    position.y = floor;
                }
            }
            hit = new NavMeshHit { position = position };
            return true;
        }
    }

    public partial class NavMeshData : Object
    {
    }

    public partial class NavMeshAgent : Behaviour
    {
        internal static readonly System.Collections.Generic.List<NavMeshAgent> s_Agents = new System.Collections.Generic.List<NavMeshAgent>();

        public NavMeshAgent() => s_Agents.Add(this);

        NavMeshPath currentPath = new NavMeshPath();
        Vector3 currentDestination;

        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool updatePosition = true;
        public bool updateRotation = true;
        public bool autoTraverseOffMeshLink = true;
        public ObstacleAvoidanceType obstacleAvoidanceType = ObstacleAvoidanceType.HighQualityObstacleAvoidance;

        public Vector3 velocity { get; set; }
        public Vector3 desiredVelocity => Vector3.zero;
        public bool pathPending => false;
        public float remainingDistance => 0f;
        public bool isOnOffMeshLink => false;
        public OffMeshLinkData currentOffMeshLinkData => default;

        public Vector3 destination
        {
            get => currentDestination;
            set => SetDestination(value);
        }

        public NavMeshPath path
        {
            get => currentPath;
            set => SetPath(value);
        }

        public bool SetDestination(Vector3 target)
        {
            CalculatePath(target, currentPath);
            currentDestination = target;
            if (updatePosition && enabled) transform.position = target;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            // A straight two-corner line from the agent that always counts as complete; Unity
            // plans around the mesh and can report a partial or invalid path.
            path.corners = new[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool SetPath(NavMeshPath path)
        {
            currentPath = path;
            if (path.corners.Length > 0) currentDestination = path.corners[path.corners.Length - 1];
            if (updatePosition && enabled && path.corners.Length > 0) transform.position = currentDestination;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            // Always succeeds here, while Unity returns false when newPosition is off the mesh.
            transform.position = newPosition;
            return true;
        }

        public void CompleteOffMeshLink() { }
    }

    public partial class NavMeshObstacle : Behaviour
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public partial class OffMeshLink : Behaviour
    {
        public bool activated = true;
        public float costOverride = -1f;
        public Transform startTransform;
        public Transform endTransform;

        public void UpdatePositions() { }
    }
}

namespace Unity.AI.Navigation
{
    public partial class NavMeshSurface : UnityEngine.MonoBehaviour
    {
        public UnityEngine.AI.NavMeshData navMeshData { get; set; }

        public void BuildNavMesh() { }
        public UnityEngine.AsyncOperation UpdateNavMesh(UnityEngine.AI.NavMeshData data)
        {
            // Already complete when returned, unlike Unity's, which finishes over later frames.
            var op = new UnityEngine.AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
