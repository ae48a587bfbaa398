// Stand-in for Unity's NavMeshAgent (no nav mesh here): walks its object straight toward the destination, facing it;
// written from the callers and GAPS.md.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;

        bool hasDestination;
        Vector3 target;

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return hasDestination ? Vector3.Distance(transform.position, target) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            if (!enabled || !hasDestination)
            {
                return;
            }
            Vector3 to = target - transform.position;
            float left = to.magnitude, step = speed * Time.deltaTime;
            if (left <= stoppingDistance || step <= 0f)
            {
                return;
            }
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
            // Never past the destination; it stops once within stoppingDistance.
            transform.position = step >= left ? target : transform.position + to * (step / left);
        }
    }
}
