// Stand-in for Skybound.VisualTips, a tooltip component that no registry here serves: only the
// members that the settings library calls. A tip is shown through System.Windows.Forms.ToolTip.
using System;
using System.Drawing;
using System.Windows.Forms;
using Skybound.VisualTips.Rendering;

namespace Skybound.VisualTips
{
    public enum VisualTipDisplayMode
    {
        Manual
    }

    [Flags]
    public enum VisualTipDisplayOptions
    {
        LocationScreenOrOppositePrimary = 1,
        AnimateFade = 2,
        AnimatePop = 4
    }

    /// <summary>
    /// The text and look of one tip.
    /// </summary>
    public class VisualTip
    {
        public string Text { get; set; }
        public string FooterText { get; set; }
        public string Title { get; set; }
        public Font Font { get; set; } = Control.DefaultFont;
    }

    /// <summary>
    /// Shows tips beside a control; a tip stays up for five seconds, or until its control is gone.
    /// </summary>
    public class VisualTipProvider
    {
        private const int Duration = 5000;
        private readonly ToolTip toolTip = new ToolTip();
        private Control shownOn;
        private DateTime shownUntil;

        public VisualTipOfficeRenderer Renderer { get; set; }
        public VisualTipDisplayMode DisplayMode { get; set; }
        public double Opacity { get; set; }

        public bool IsTipDisplayed
        {
            get { return shownOn != null && shownOn.Visible && !shownOn.IsDisposed && DateTime.Now < shownUntil; }
        }

        /// <summary>
        /// Tips show only through ShowTip here, so the component's tip is not kept.
        /// </summary>
        public void SetVisualTip(object component, VisualTip tip)
        {
        }

        /// <summary>
        /// Shows the tip's text just below the screen rectangle, on the control that it belongs to.
        /// </summary>
        public void ShowTip(VisualTip tip, Rectangle screenRectangle, Control control, VisualTipDisplayOptions options)
        {
            Point below = control.PointToClient(new Point(screenRectangle.Left, screenRectangle.Bottom));
            toolTip.Show(tip.Text, control, below, Duration);
            shownOn = control;
            shownUntil = DateTime.Now.AddMilliseconds(Duration);
        }
    }
}

namespace Skybound.VisualTips.Rendering
{
    public enum VisualTipOfficePreset
    {
        XPBlue
    }

    public enum VisualTipOfficeBackgroundEffect
    {
        Gradient
    }

    /// <summary>
    /// The look of the tips; the ToolTip that shows them keeps the system's look.
    /// </summary>
    public class VisualTipOfficeRenderer
    {
        public VisualTipOfficePreset Preset { get; set; }
        public VisualTipOfficeBackgroundEffect BackgroundEffect { get; set; }
        public Color TextColor { get; set; }
    }
}
