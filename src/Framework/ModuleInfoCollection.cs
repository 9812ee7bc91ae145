/*
 * Keeps one shared, fixed list of the client's ten modules, four windows and six dashboard
 * gadgets; the list is created on the first InstanceOf call and handed out read-only.
 */
using System.Collections.Generic;

namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// The client's modules: its windows and the dashboard's gadgets.
    /// </summary>
    public class ModuleInfoCollection
    {
        /// <summary>
        /// Guards the lazy creation, so concurrent first calls build a single instance.
        /// </summary>
        private static readonly object Lock = new object();
        private static ModuleInfoCollection _instance;

        private readonly List<ModuleInfo> _modules = new List<ModuleInfo>
        {
            new ModuleInfo("Contacts", false),
            new ModuleInfo("Companies", false),
            new ModuleInfo("Projects", false),
            new ModuleInfo("Calendar", false),
            new ModuleInfo("CustomersMapGadget", true),
            new ModuleInfo("TodoListGadget", true),
            new ModuleInfo("CallReportGadget", true),
            new ModuleInfo("NotesGadget", true),
            new ModuleInfo("ActiveOpportunitiesGadget", true),
            new ModuleInfo("CreateCustomersAnaGadget", true),
        };

        private ModuleInfoCollection()
        {
        }

        public static ModuleInfoCollection InstanceOf()
        {
            lock (Lock)
            {
                return _instance ?? (_instance = new ModuleInfoCollection());
            }
        }

        public IEnumerable<ModuleInfo> GetAllModuleInfos()
        {
            // AsReadOnly wraps the list, so callers cannot add or remove modules through it.
            return _modules.AsReadOnly();
        }
    }
}
