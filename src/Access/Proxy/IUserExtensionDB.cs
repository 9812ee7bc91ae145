/*
 * Declares reading a user's phone extensions by user id and updating one extension.
 */
using System;
using System.Collections.Generic;

using PELDEBEX.ServerCluster.Property;

namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The users' phone extensions.
    /// </summary>
    public interface IUserExtensionDB
    {
        IList<UserExtension> Read(Guid userId);

        void Update(UserExtension extension);
    }
}
