// Stands in for UnityEngine.AI: NavMeshAgent (walks a straight path each frame, on flat ground) and NavMeshSurface.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        private Vector3 target;
        private bool hasTarget;

        public Vector3 destination
        {
            get => target;
            set => SetDestination(value);
        }

        /// <summary>The path is straight, so it is never pending.</summary>
        public bool pathPending => false;

        public float remainingDistance => hasTarget ? (target - transform.position).magnitude : 0;

        /// <summary>The ground is flat: the agent keeps its own height and walks in x and z.</summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = new Vector3(target.x, transform.position.y, target.z);
            hasTarget = true;
            return true;
        }

        private void Update()
        {
            float left = remainingDistance;
            if (left == 0) return;
            float step = System.Math.Min(speed * Time.deltaTime, left) / left;
            Vector3 p = transform.position;
            transform.position = p + (target - p) * step;
        }
    }

    public class NavMeshSurface : Behaviour
    {
    }
}
