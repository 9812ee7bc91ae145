namespace PELDEBEX.Client.Global
{
    /// <summary>
    /// The client's current connection to the server.
    /// </summary>
    public class ClientConnection
    {
        /// <summary>A preview connection: the user's layouts are not saved.</summary>
        public bool Unsafe { get; set; }
    }
}
