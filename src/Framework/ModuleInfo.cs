namespace PELDEBEX.Client.Framework
{
    /// <summary>
    /// One of the client's modules.
    /// </summary>
    public class ModuleInfo
    {
        public ModuleInfo(string name, bool isGadgetControl)
        {
            Name = name;
            IsGadgetControl = isGadgetControl;
        }

        public string Name { get; }

        /// <summary>Whether the module is a gadget the dashboard can show.</summary>
        public bool IsGadgetControl { get; }
    }
}
