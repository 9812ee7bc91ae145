namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The project's settings.
    /// </summary>
    public interface IProjectDB
    {
        /// <summary>The address bulk e-mail is sent from.</summary>
        string GetBulkEmailAddress();
    }
}
