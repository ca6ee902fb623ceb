// Stand-in for Unity's navigation (UnityEngine.AI): agents walk a straight line to their destination at their speed.
using System;

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        [NonSerialized] private Vector3 m_Destination;
        [NonSerialized] private bool m_HasPath;
        [NonSerialized] private Vector3 m_Velocity;

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        [field: NonSerialized] public bool isStopped { get; set; }

        /// <summary>
        /// Fixed false here; Unity computes paths asynchronously, and this is true while one is
        /// pending.
        /// </summary>
        public bool pathPending => false;
        public Vector3 velocity => m_Velocity;
        public float remainingDistance => m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        // Each frame: move toward the destination by speed * deltaTime, halting at stoppingDistance.
        private void Update()
        {
            m_Velocity = Vector3.zero;
            if (!m_HasPath || isStopped || Time.deltaTime <= 0f) return;
            Vector3 position = transform.position;
            Vector3 toTarget = m_Destination - position;
            // The agent goes straight at the destination at full speed; Unity plans a path over
            // the NavMesh and accelerates up to speed.
            float step = Mathf.Min(speed * Time.deltaTime, toTarget.magnitude - stoppingDistance);
            if (step <= 0f) return;
            Vector3 move = toTarget.normalized * step;
            transform.position = position + move;
            m_Velocity = move / Time.deltaTime;
            var flat = new Vector3(move.x, 0f, move.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * Time.deltaTime);
            }
        }
    }
}
