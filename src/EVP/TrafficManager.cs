using UnityEngine;

namespace EVP
{
    public class TrafficManager : CustomUnitySingleton<TrafficManager>
    {
        public GameObject[] tracks;

        public void respawnCars()
        {
            foreach (TrafficAI car in FindObjectsOfType<TrafficAI>())
            {
                car.respawn();
            }
        }
    }
}
