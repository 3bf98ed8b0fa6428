// Plain stand-in for the Unity Ads service: not the service. Ads are not supported here, and what
// the game asks is told on standard output, one line tagged [ads].
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool allowPrecache;

        public static bool isSupported
        {
            get
            {
                Host.Tell("ads", "isSupported: false");
                return false;
            }
        }

        public static void Initialize(string gameId) => Host.Tell("ads", "Initialize " + gameId);
    }
}
