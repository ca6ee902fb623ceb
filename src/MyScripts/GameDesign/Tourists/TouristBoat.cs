/*
 * Drives a boat along one of two waypoint chains, toward the beach or back home. It always moves
 * forward at a fixed speed while turning toward the current waypoint. SetToBeach or SetToHome
 * picks the chain, restarts from its first point and starts the engine audio. Update then calls
 * HandleMovement each frame until the last waypoint comes within one unit, and StopMoving halts
 * the boat and silences the engine. The debug flags let either trip be triggered from the
 * Inspector and are cleared after one use.
 */
using UnityEngine;
using MyScripts.Utilities;
using MyScripts.GameCore;

namespace MyScripts.GameDesign.Tourists
{
    public class TouristBoat : JokerBehaviour
    {
        [Header("======== DEBUG")]
        [SerializeField] private bool debugSetToBeach;
        [SerializeField] private bool debugSetToHome;

        [Header("======== SETUP")]
        [Tooltip("Is moving?")]
        [SerializeField] private bool isOnTheMove = false;
        [SerializeField] private float moveSpeed = 5f;
        [Tooltip("Waypoints to follow to get to the beach")]
        [SerializeField] private Transform[] waypointsToBeach;
        [Tooltip("Waypoints to follow to go away")]
        [SerializeField] private Transform[] waypointsToHome;
        [Tooltip("Next waypoint")]
        [SerializeField] [ReadOnly] private int waypointStep = 0;
        [SerializeField][ReadOnly] private Transform[] waypointsToFollow;

        [SerializeField][ReadOnly] private float wpDistance;

        [Header("======== AUDIO")]
        [SerializeField] private AudioSource engineSound;
        [SerializeField] private AudioSource engineHorn;

        private Transform myTransform;
        private Vector3 wpDestination;

        void Start()
        {
            myTransform = GetComponent<Transform>();

            // The check only logs; the boat stays enabled and can still be sent on a trip.
            if (waypointsToBeach.Length == 0 || waypointsToHome.Length == 0)
            {
                Debug.LogError("TouristBoat ERROR: no waypoint set.");
            }
        }

        void Update()
        {            
            // Movement runs before the debug flags are read, so a trip started by a flag takes its
            // first step on the next frame.
            HandleMovement();

            if (debugSetToBeach)
            {
                debugSetToBeach = false;
                SetToBeach();
            }

            if (debugSetToHome)
            {
                debugSetToHome = false;
                SetToHome();
            }
        }

        void HandleMovement()
        {
            if (!isOnTheMove)
            {
                return;
            }

            // Distance is measured before this frame's step, so the arrival test below uses the
            // position at the start of the frame.
            wpDistance = Vector3.Distance(myTransform.position, wpDestination);
            // The boat moves along its own facing, not straight at the waypoint, so its path
            // curves while the heading catches up.
            myTransform.Translate(myTransform.forward * (Time.deltaTime * moveSpeed), Space.World);

            //smoothly rotate
            Quaternion rot = Quaternion.LookRotation((wpDestination - myTransform.position).normalized);
            Quaternion rotation = myTransform.rotation;
            // Each frame turns by a fraction of the remaining angle. At 60 fps the factor is 5/60,
            // about 0.083, so turns ease out.
            rotation = Quaternion.Slerp(rotation, rot, Time.deltaTime * 5f);
            // Keeping only the yaw holds the boat level even when waypoints sit at different
            // heights.
            rotation = Quaternion.Euler(0f, rotation.eulerAngles.y, 0f);
            myTransform.rotation = rotation;

            //is near waypoint?
            if (wpDistance <= 1f)
            {
                // The arrival radius is 1 unit. With three waypoints, reaching index 2 makes the
                // step 3, which is at least Length, so the boat stops.
                waypointStep++;
                if (waypointStep >= waypointsToFollow.Length)
                {
                    StopMoving();
                }
                else
                {
                    wpDestination = waypointsToFollow[waypointStep].position;
                }
            }
        }

        /// <summary>
        /// waypointsToFollow is kept, but the step returns to 0, so a new trip must go through
        /// SetToBeach or SetToHome.
        /// </summary>
        void StopMoving()
        {
            isOnTheMove = false;
            waypointStep = 0;
            engineSound.Stop();
        }

        /// <summary>
        /// Restarts from the first beach waypoint even in the middle of a trip. The horn is
        /// optional and plays only on beach trips.
        /// </summary>
        public void SetToBeach()
        {
            isOnTheMove = true;
            waypointStep = 0;
            waypointsToFollow = waypointsToBeach;
            wpDestination = waypointsToFollow[waypointStep].position;
            engineSound.Play();
            if(engineHorn != null)
            {
                engineHorn.Play();
            }
        }

        /// <summary>
        /// Same restart as SetToBeach, but on the home chain and without the horn.
        /// </summary>
        public void SetToHome()
        {
            isOnTheMove = true;
            waypointStep = 0;
            waypointsToFollow = waypointsToHome;
            wpDestination = waypointsToFollow[waypointStep].position;
            engineSound.Play();
        }
    }
}
