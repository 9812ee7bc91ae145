// Stand-in for DevExpress: the forms, panels, split container and tab controls, on
// System.Windows.Forms.
using System.Windows.Forms;

using DevExpress.LookAndFeel;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
        /// <summary>The form's own look and feel.</summary>
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class PanelControl : Control
    {
    }

    public class XtraUserControl : UserControl
    {
    }

    /// <summary>Two panels side by side (Horizontal) or one above the other.</summary>
    public class SplitContainerControl : Control
    {
        public bool Horizontal { get; set; } = true;

        /// <summary>The splitter's distance, in pixels, from the first panel's edge.</summary>
        public int SplitterPosition { get; set; }
    }
}

namespace DevExpress.XtraTab
{
    public class XtraTabControl : Control
    {
    }

    public class XtraTabPage : Control
    {
    }
}
