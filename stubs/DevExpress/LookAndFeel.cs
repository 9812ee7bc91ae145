// Stand-in for DevExpress: the look and feel (a style, or a skin by name) of the application and
// of each form.
namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        WindowsXP,
        Skin,
    }

    public class UserLookAndFeel
    {
        /// <summary>The application's look and feel.</summary>
        public static UserLookAndFeel Default { get; } = new UserLookAndFeel();

        public LookAndFeelStyle Style { get; private set; }

        /// <summary>The skin in use, or null.</summary>
        public string SkinName { get; private set; }

        public UserLookAndFeel ActiveLookAndFeel => this;

        public void SetSkinStyle(string skinName)
        {
            Style = LookAndFeelStyle.Skin;
            SkinName = skinName;
        }

        /// <summary>Back to the default: no skin, the flat style.</summary>
        public void SetDefaultStyle() => SetStyle(LookAndFeelStyle.Flat);

        public void SetFlatStyle() => SetStyle(LookAndFeelStyle.Flat);

        public void SetUltraFlatStyle() => SetStyle(LookAndFeelStyle.UltraFlat);

        public void SetStyle3D() => SetStyle(LookAndFeelStyle.Style3D);

        public void SetOffice2003Style() => SetStyle(LookAndFeelStyle.Office2003);

        public void SetWindowsXPStyle() => SetStyle(LookAndFeelStyle.WindowsXP);

        private void SetStyle(LookAndFeelStyle style)
        {
            Style = style;
            SkinName = null;
        }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        /// <summary>Whether the bonus skins are known to the application.</summary>
        public static bool IsRegistered { get; private set; }

        public static void Register() => IsRegistered = true;
    }
}
