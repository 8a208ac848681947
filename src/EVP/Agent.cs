/*
 * Steers a NavMeshAgent around a looping list of waypoints taken from the TrafficManager's track
 * at index track. It moves to the next point when within tollerance and wraps to 0 after the last
 * one. The agent only moves while the linked TrafficAI is neither stuck nor collided and lies
 * within 10 units; otherwise it stops. Start records the spawn pose and starting waypoint, which
 * Respawn restores before clearing the car's respawn flag.
 */
using UnityEngine;

namespace EVP
{
    public class Agent : MonoBehaviour
    {
        internal NavMeshAgent agent;
        public int wayPoint;
        public int track;
        public TrafficAI car;
        internal Vector3 position;
        Quaternion rotation;
        public int savedWayPoint;

        public float tollerance = 2;

        void Start()
        {
            agent = GetComponent<NavMeshAgent>();

            position = transform.position;
            rotation = transform.rotation;

            // Kept so Respawn can return the agent to the waypoint it began at.
            savedWayPoint = wayPoint;

        }

        // Update is called once per frame
        void Update()
        {

            float distance = Vector3.Distance(transform.position, currentWayPoint.position);
            float distancePlayer = Vector3.Distance(transform.position, car.transform.position);

            if (distance < tollerance)
            {
                // For example, with 5 waypoints, reaching index 4 wraps to 0 instead of indexing
                // past the array.
                if (wayPoint < currentTrackLength - 1)
                {
                    wayPoint++;
                }
                else
                {

                    wayPoint = 0;

                }
            }

            // The 10-unit check keeps this agent from running ahead of the car it is paired with.
            if (car.isStuck == false && car.hasCollided == false && distancePlayer < 10)
            {
                agent.Resume();
                agent.SetDestination(currentWayPoint.position);

            }
            else
            {
                agent.Stop();
            }


        }

        public Transform currentWayPoint
        {
            get
            {
                return CustomUnitySingleton<TrafficManager>.Instance.tracks[track].GetComponent<WayPoints>().wayPoints[wayPoint];
            }
        }

        public int currentTrackLength
        {
            get
            {
                return CustomUnitySingleton<TrafficManager>.Instance.tracks[track].GetComponent<WayPoints>().wayPoints.Length;
            }
        }

        public Transform[] currentTrack
        {
            get
            {
                return CustomUnitySingleton<TrafficManager>.Instance.tracks[track].GetComponent<WayPoints>().wayPoints;
            }
        }

        void Respawn()
        {




            transform.position = position;
            transform.rotation = rotation;

            wayPoint = savedWayPoint;

            car.carRespawn = false;

        }

    }
}
