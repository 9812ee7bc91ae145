using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The configs the server hands every client.
    /// </summary>
    public interface IClientConfigDB
    {
        /// <summary>The server's config object of that kind, or null.</summary>
        object GetConfig(ClientConfigType type);
    }
}
