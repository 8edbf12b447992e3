// Stand-in for Unity's UnityEngine.AI (NavMeshAgent, NavMesh, NavMeshHit, OffMeshLinkData): the whole world counts as walkable, so SamplePosition finds the point asked for, and an enabled agent moves its transform in a straight line toward its destination at its speed each frame, stopping at stoppingDistance.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    public struct OffMeshLinkData
    {
        public Vector3 endPos { get; internal set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = 0f, hit = true };
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Always false here, whereas Unity reports true while a path is still being computed after
        /// SetDestination.
        /// </summary>
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return m_HasPath; } }
        public bool isOnOffMeshLink { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return default(OffMeshLinkData); } }
        public Vector3 destination { get { return m_HasPath ? m_Destination : transform.position; } set { SetDestination(value); } }
        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

        /// <summary>
        /// Always succeeds and sets hasPath here with no path search, whereas Unity can return
        /// false when the request fails.
        /// </summary>
        public bool SetDestination(Vector3 target) { m_Destination = target; m_HasPath = true; return true; }
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_HasPath = false; velocity = Vector3.zero; return true; }
        /// <summary>
        /// Empty here, whereas Unity moves the agent to the far end of its current link.
        /// </summary>
        public void CompleteOffMeshLink() { }

        internal override void EngineUpdate()
        {
            if (!m_HasPath || isStopped || Time.deltaTime <= 0f) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position, to = m_Destination - pos;
            float dist = to.magnitude;
            if (dist <= stoppingDistance) { velocity = Vector3.zero; return; }
            Vector3 next = Vector3.MoveTowards(pos, m_Destination, Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance));
            velocity = (next - pos) / Time.deltaTime;
            transform.position = next;
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
