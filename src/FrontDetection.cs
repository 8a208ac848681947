/*
 * Trigger sensor that marks the truck's TrafficAI as stuck while any collider overlaps it, then
 * clears stuck and resets respawnTime on exit.
 */
using UnityEngine;

public class FrontDetection : MonoBehaviour
{
    private EVP.TrafficAI trafficAI;
    public GameObject truck;

    void OnEnable()

    {
        trafficAI = truck.GetComponent<EVP.TrafficAI>();
    }

    void OnTriggerEnter(Collider other)
    {

        trafficAI.isStuck = true;
    }

    void OnTriggerExit(Collider other)

    {

        trafficAI.isStuck = false;

        trafficAI.respawnTime = trafficAI.savedRespawnTime;

    }
}
