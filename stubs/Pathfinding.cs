// Stands in for the A* Pathfinding Project. No grid search: AIPath moves its object in a straight line
// toward AIDestinationSetter.target at maxSpeed and stops within endReachedDistance.
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : Component
    {
    }

    public class AIDestinationSetter : Behaviour
    {
        public Transform target;
    }

    public class AIPath : Behaviour
    {
        public float maxSpeed = 1f;
        public float endReachedDistance = 0.2f;

        public bool reachedDestination
        {
            get
            {
                Transform target = GetComponent<AIDestinationSetter>()?.target;
                return target != null && Vector3.Distance((Vector2)transform.position, (Vector2)target.position) <= endReachedDistance;
            }
        }

        internal void Move(float deltaTime)
        {
            Transform target = GetComponent<AIDestinationSetter>()?.target;
            if (!enabled || target == null || reachedDestination)
            {
                return;
            }
            Vector2 toTarget = (Vector2)target.position - (Vector2)transform.position;
            float step = Mathf.Clamp(maxSpeed * deltaTime, 0, toTarget.magnitude - endReachedDistance);
            transform.position += (Vector3)(toTarget.normalized * step);
        }
    }
}
