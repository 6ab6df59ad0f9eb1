// Stand-in for DevExpress.Utils (DevExpress WinForms, not served by any registry here): appearance and tooltips, on System.Windows.Forms.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum ToolTipIconType { None, Information, Warning, Error }

    public enum ToolTipLocation { Default, BottomRight }

    public enum ToolTipAnchor { Default, Object, Cursor }

    public enum SvgImageColorizationMode { Default, None, Full }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
    }

    public class AppearanceObject
    {
        private Color backColor;

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public Color BackColor
        {
            get => backColor;
            set { backColor = value; Options.UseBackColor = true; }
        }
    }

    public class ToolTipControllerShowEventArgs
    {
        public string Title { get; set; }

        public string ToolTip { get; set; }

        public ToolTipIconType IconType { get; set; }

        public ToolTipLocation ToolTipLocation { get; set; }

        public bool Rounded { get; set; }
    }

    public class ToolTipController
    {
        private readonly ToolTip toolTip = new ToolTip();

        public static ToolTipController DefaultController { get; } = new ToolTipController();

        /// <summary>Shows the title, icon and text at a screen point of the active window.</summary>
        public void ShowHint(ToolTipControllerShowEventArgs args, Point screenPoint)
        {
            var form = Form.ActiveForm ?? (Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null);
            // With no open form this stub shows nothing, since the WinForms ToolTip needs a window
            // to attach to.
            if (form == null)
                return;
            toolTip.ToolTipTitle = args.Title;
            toolTip.ToolTipIcon = (ToolTipIcon)args.IconType;
            // Rounded turns the hint into a WinForms balloon with a tail here, whereas DevExpress
            // only rounds the hint's corners.
            toolTip.IsBalloon = args.Rounded;
            var point = form.PointToClient(screenPoint);
            if (args.ToolTipLocation == ToolTipLocation.BottomRight)
                point.Offset(16, 16);
            toolTip.Show(args.ToolTip, form, point, 5000);
        }
    }
}
