using UnityEngine;

namespace EVP
{
    public class TrafficAI : MonoBehaviour
    {
        public Agent agent;
        public float speed = 4;
        public bool isStuck, hasCollided, carRespawn;
        public float respawnTime = 5;
        internal float savedRespawnTime;

        void Start()
        {
            savedRespawnTime = respawnTime;
        }

        void Update()
        {
            if (isStuck || hasCollided)
            {
                respawnTime -= Time.deltaTime;
                if (respawnTime <= 0)
                {
                    respawn();
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, agent.transform.position, speed * Time.deltaTime);
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            hasCollided = true;
        }

        public void respawn()
        {
            carRespawn = true;
            agent.gameObject.SendMessage("Respawn");
            transform.position = agent.position;
            isStuck = false;
            hasCollided = false;
            respawnTime = savedRespawnTime;
        }
    }
}
