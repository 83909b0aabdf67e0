// Stand-in for Unity's NavMeshAgent: there is no navigation mesh, so while enabled the agent walks
// its object in a straight line toward the destination at its speed and stops there. As in Unity,
// a new destination's path is pending until the navigation step after the scripts' Update.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool updateRotation = true;
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        Vector3 m_destination;
        bool m_hasPath;

        public bool pathPending { get; private set; }

        // As in Unity, only an active and enabled agent takes a destination; without one it reports
        // its own position.
        public Vector3 destination
        {
            get { return m_hasPath ? m_destination : transform.position; }
            set
            {
                if (!isActiveAndEnabled) return;
                m_destination = value;
                m_hasPath = true;
                pathPending = true;
            }
        }

        // The straight distance left (Unity measures along the path); zero while no path is computed.
        public float remainingDistance { get { return pathPending ? 0f : Vector3.Distance(transform.position, destination); } }

        void Update()
        {
            if (!m_hasPath || isStopped || pathPending) return;
            Vector3 from = transform.position, to = Vector3.MoveTowards(from, m_destination, speed * Time.deltaTime);
            Vector3 flat = new Vector3(to.x - from.x, 0f, to.z - from.z);
            if (updateRotation && flat.sqrMagnitude > 1e-12f) transform.rotation = Quaternion.LookRotation(flat);
            transform.position = to;
        }

        // The path to a new destination is ready once the frame's scripts have run.
        void LateUpdate() { pathPending = false; }

        // A disabled agent leaves its path behind.
        void OnDisable() { m_hasPath = pathPending = false; }
    }
}
