using UnityEngine;

namespace EVP
{
    public class WayPoints : MonoBehaviour
    {
        public Transform[] wayPoints;
    }
}
