/*
 * Keeps one Network object alive across scene loads and offers a static check of whether the
 * device reports any internet reachability.
 */
using UnityEngine;

namespace MELTALOR
{
    public class Network : MonoBehaviour
    {
        public static Network Instance;

        void Awake ()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Any later copy, such as one in a reloaded scene, destroys its whole GameObject,
                // so Instance stays the first one.
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Carrier data and local area network both count as connected; this reflects the
        /// reachability the platform reports, not a tested connection.
        /// </summary>
        public static bool IsConnected()
        {
            bool connected = false;
            switch (Application.internetReachability)
            {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    connected = true;
                    break;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    connected = true;
                    break;
                case NetworkReachability.NotReachable:
                    connected = false;
                    break;
            }

            return connected;
        }
    }
}
