/*
 * Keeps one lazily created Background instance, guarded by a lock. LoadConfig and SaveConfig have
 * empty bodies, so calling them reads and stores nothing.
 */
namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// MALoader.exe 界面背景颜色配置对象, 为了能用户通过配图进行修改后保存, 颜色内容存储在注册表中, 该功能去除
    /// </summary>
    public class Background : IClientConfig
    {
        private static Background _config;

        private static readonly object Lock = new object();

        public static Background InstanceOf()
        {
            lock (Lock)
            {
                return _config ?? (_config = new Background());
            }
        }

        private Background()
        {
        }

        public void LoadConfig()
        {
        }

        public void SaveConfig()
        {
        }
    }
}
