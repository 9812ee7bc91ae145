namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// Holds the connection to the CRM server; the caller sets it when it connects.
    /// </summary>
    public static class ServerProvider
    {
        public static IClientImpl Server { get; set; }
    }
}
