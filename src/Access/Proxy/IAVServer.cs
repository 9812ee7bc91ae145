using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The audio-visual server, which handles the phone extensions' calls.
    /// </summary>
    public interface IAVServer
    {
        void UpdateExtension(UserExtension extension, AudioVisualAction action);
    }
}
