// Stand-in for the Unity engine: NavMeshAgent walking straight on x/z, NavMeshObstacle.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped;
        public Vector3 destination;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
            velocity = Vector3.zero;
        }

        internal override void OnDisabled() => ResetPath();

        // One frame: an enabled agent that is not stopped and has a path walks toward its destination.
        internal void Move(float deltaTime)
        {
            if (isStopped || !hasPath) { velocity = Vector3.zero; return; }
            var p = transform.position;
            // This stub walks straight toward the destination on x and z and keeps y. Unity's
            // agent follows a path over the navigation mesh, around obstacles.
            var toGoal = new Vector3(destination.x - p.x, 0, destination.z - p.z);
            float distance = toGoal.magnitude, step = speed * deltaTime;
            if (distance <= step)
            {
                transform.position = new Vector3(destination.x, p.y, destination.z);
                ResetPath();
                return;
            }
            var direction = toGoal / distance;
            transform.position = p + direction * step;
            velocity = direction * speed;
        }
    }

    public class NavMeshObstacle : Behaviour { }
}
