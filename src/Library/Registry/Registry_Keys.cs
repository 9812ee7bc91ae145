namespace PELDEBEX.Library.Registry
{
    /// <summary>
    /// The layout registry's key and value names.
    /// </summary>
    public static class Registry_Keys
    {
        public const string LAYOUT = "Layout";
        public const string VERSION = "Version";

        /// <summary>Stored layouts of another version are discarded.</summary>
        public const string LAYOUT_VERSION = "1";

        public const string PATH_SEPARATOR = "\\";

        /// <summary>The field the layout walk never follows.</summary>
        public const string PARENT_FIELD = "parent";

        public const string X_VALUE = "X";
        public const string Y_VALUE = "Y";
        public const string WIDTH_VALUE = "Width";
        public const string HEIGHT_VALUE = "Height";
        public const string WINDOW_STATE_VALUE = "WindowState";
        public const string HORIZONTAL = "Horizontal";
        public const string SPLITTER_POSITION_ON_PERCENTAGE = "SplitterPositionOnPercentage";

        /// <summary>The path of a component's layout file.</summary>
        public const string LAYOUT_FILE = "LayoutFile";

        /// <summary>The dock layout files: a new Guid each, with the .xml extension.</summary>
        public const string COMPONENT_MASK = "????????-????-????-????-????????????.xml";

        /// <summary>The tree list and grid view layout files: a new Guid each, with the .tree extension.</summary>
        public const string TREE_MASK = "????????-????-????-????-????????????.tree";
    }
}
