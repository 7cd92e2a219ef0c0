// Stand-in for UNet (UnityEngine.Networking), the engine's network layer: only whether this
// process is the server, which the host sets. Nothing is sent anywhere.
namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        public static bool active { get; set; }
    }
}
