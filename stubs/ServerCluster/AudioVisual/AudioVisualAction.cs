// Stand-in for the CRM server's shared assembly: what the audio-visual server is told to change.
namespace PELDEBEX.ServerCluster.AudioVisual
{
    public enum AudioVisualAction
    {
        Recording,
    }
}
