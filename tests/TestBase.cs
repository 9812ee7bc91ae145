/*
 * The static constructor wires one InMemoryServer and a per-run temp data folder into the client,
 * once per run. The instance constructor, which xUnit runs before each test, clears the server and
 * both registries and restores the login user. Parallel runs are off because every test shares
 * these statics.
 */
using System;
using System.IO;

using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Server.Stub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PELDEBEX.Client.Config.Tests
{
    /// <summary>
    /// One stand-in server and one data folder for the whole run, emptied before each test.
    /// </summary>
    public abstract class TestBase
    {
        protected static readonly Guid UserId = Guid.NewGuid();
        protected static readonly InMemoryServer Server = new InMemoryServer();
        protected static readonly string DataPath = Path.Combine(Path.GetTempPath(), "peldebex-tests-" + Guid.NewGuid());

        static TestBase()
        {
            ServerProvider.Server = Server;
            Global.Global.DataPath = DataPath;
        }

        protected TestBase()
        {
            Server.Clear();
            Global.Global.LoginUserId = UserId;
            Global.Global.UserRegistry.Reset();
            Global.Global.LayoutRegistry.Reset();
        }
    }
}
