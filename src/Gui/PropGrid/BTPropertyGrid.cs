/*
 * Property grid that stores, for each property id, a resource key for its display name and another
 * for its comment, so Localize can rewrite both from Localize.RM at any time. Ids come from one
 * counter handed out by NewId. Builders append properties, add them to PropList and register their
 * label keys under the same id. When input is invalid, focus stays on the editor and a manually
 * shown visual tip displays the validation message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using VisualHint.SmartPropertyGrid;
using Skybound.VisualTips;
using Skybound.VisualTips.Rendering;
using CalraVia.GUI.CommonComponents.Grids.PropertyGrids;
using calravia.common.GeneralParameters.Model;
using System.ComponentModel;

namespace calravia.common.GeneralParameters.Gui.PropGrid
{
    public class BTPropertyGrid : VisualHint.SmartPropertyGrid.PropertyGrid
    {
        #region Events

        /// <summary>
        /// Raised by SetModified with no arguments, and only when a handler is attached.
        /// </summary>
        public event PropertyGridModifiedEventHandler PGModified;

        #endregion

        #region Properties

        // Label PropGrid
        private Hashtable htPrpNameLabel = new Hashtable();
        /// <summary>
        /// Both tables map a property id to a resource key, not to display text; Localize resolves
        /// the key through the resource manager.
        /// </summary>
        private Hashtable htPrpCommentLabel = new Hashtable();
        protected Hashtable HtPrpNameLabel { get { return htPrpNameLabel; } set { htPrpNameLabel = value; } }
        protected Hashtable HtPrpCommentLabel { get { return htPrpCommentLabel; } set { htPrpCommentLabel = value; } } 

        protected string key;
        public string Key { get { return key; } }

        protected PropertyEnumerator rootEnum;
        public PropertyEnumerator RootEnum { get { return rootEnum; } set { rootEnum = value; } }

        /// <summary>
        /// Every enumerator the builders append goes here, from the root category down to
        /// parameters, and Localize and ResetTag walk this list.
        /// </summary>
        private List<PropertyEnumerator> propList;
        public List<PropertyEnumerator> PropList { get { return propList; } set { propList = value; } }

        protected int id;
        protected int Id { get { return id; } }

        /// <summary>
        /// Pre-increment means the first call on a fresh grid returns 1. Every category and
        /// parameter appended by the builders takes its id from here, so ids are unique within one
        /// grid.
        /// </summary>
        public int NewId()
        {
            return ++id;
        }

        /// <summary>
        /// Used only from OnValueValidation: one provider and one tip object are reused for every
        /// validation message.
        /// </summary>
        protected VisualTipProvider vtp = new VisualTipProvider();
        protected VisualTip visualTip = new VisualTip();

        #endregion

        public ImageList imgListYesNo;
        private System.ComponentModel.IContainer components;

        #region Constructors

        public BTPropertyGrid()
        {
            propList = new List<PropertyEnumerator>();
            InitializeComponent();
            Initialize();
        }

        /// <summary>
        /// The key is kept only for the Key property; construction is otherwise the same as the
        /// parameterless constructor.
        /// </summary>
        public BTPropertyGrid(string key)
        {
            propList = new List<PropertyEnumerator>();
            this.key = key;
            InitializeComponent();
            Initialize();
        }

        #endregion

        #region Methods

        private void Initialize()
        {
            DoubleBuffered = true;
            // The grid starts at the primary screen's working-area size, but Dock Fill below makes
            // the parent's client area decide its real size once it is hosted.
            Height = Screen.PrimaryScreen.WorkingArea.Height;
            Width = Screen.PrimaryScreen.WorkingArea.Width;
            Dock = DockStyle.Fill;

            Padding = new Padding(0, 0, 0, 0);
            Margin = new Padding(0, 0, 10, 6);

            ToolTipMode = ToolTipModes.ToolTipsOnValuesAndLabels;
            ReadOnlyVisual = ReadOnlyVisuals.ReadOnlyFeel;
            DrawManager = new BTPropertyGridDrawManager();
            DrawManager.Grid.SelectedBackColor = Color.FromArgb(172, 201, 247);

            CommentsVisibility = true;
            CommentsHeight = 90;

            PropertyVerticalMargin = 13;

            GridColor = Color.CornflowerBlue;
            GridBackColor = Color.WhiteSmoke;
            LeftColumnWidth = 15;

            // The label column takes 35% of the grid width, so a 1000-pixel grid gives 350 pixels
            // to labels and the rest to values.
            DrawManager.Grid.LabelColumnWidthRatio = 0.35d;

            Location = new Point(3, 3);

            ColumnsLock = true;
            CommentsLock = true;

            ReadOnlyForeColor = Color.SteelBlue;
            // KeepFocus is also one of the conditions OnValueValidation checks before it shows its
            // tip.
            ValueNotValidBehaviorMode = ValueNotValidBehaviorModes.KeepFocus;

            var renderer = new VisualTipOfficeRenderer();
            renderer.Preset = VisualTipOfficePreset.XPBlue;
            renderer.BackgroundEffect = VisualTipOfficeBackgroundEffect.Gradient;
            renderer.TextColor = Color.Red;
            vtp.Renderer = renderer;

            // Manual mode means tips appear only through the explicit ShowTip call in
            // OnValueValidation.
            vtp.DisplayMode = VisualTipDisplayMode.Manual;
            vtp.Opacity = 0.875d;

            this.Tag = "propertyGrid";
        }

        /// <summary>
        /// Marks every property in PropList with the Tag "OK".
        /// </summary>
        protected void ResetTag()
        {
            foreach (PropertyEnumerator p in PropList)
            {
                p.Property.Tag = "OK";
            }
        }

        /// <summary>
        /// Loads the two-image list from the form resources and names its images "check.png" (index
        /// 0) and "forbidden.png" (index 1).
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTPropertyGrid));
            this.imgListYesNo = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // imgListYesNo
            // 
            this.imgListYesNo.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListYesNo.ImageStream")));
            this.imgListYesNo.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListYesNo.Images.SetKeyName(0, "check.png");
            this.imgListYesNo.Images.SetKeyName(1, "forbidden.png");
            this.ResumeLayout(false);

        }


        /// <summary>
        /// The first label registered for an id wins, and later calls with the same id are ignored.
        /// </summary>
        public void AddPrpNameLabel(int id, String nameLabel)
        {
            if (htPrpNameLabel.Contains(id))
                return;

            htPrpNameLabel[id] = nameLabel;
        }

        public void AddPrpCommentLabel(int id, String commentLabel)
        {
            if (htPrpCommentLabel.Contains(id))
                return;

            htPrpCommentLabel[id] = commentLabel;
        }

        /// <summary>
        /// Empty hook that derived grids override to assign images.
        /// </summary>
        public virtual void SetImages()
        {

        }

        /// <summary>
        /// updates the grid's labels and comments using the localization resource manager
        /// </summary>
        public virtual void Localize()
        {
            foreach (PropertyEnumerator p in propList)
            {
                // With no resource manager set, the method returns before any label changes.
                if (Internationalization.Localize.RM == null)
                    return;

                try
                {
                    // The stored keys are looked up by the property's id, so each id needs an
                    // entry in both tables.
                    p.Property.DisplayName = Internationalization.Localize.RM.GetString(HtPrpNameLabel[p.Property.Id].ToString());
                    p.Property.Comment = Internationalization.Localize.RM.GetString(HtPrpCommentLabel[p.Property.Id].ToString());

                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// raise the event PGModified by calling the available associated delegate
        /// </summary>
        public void SetModified()
        {
            if (PGModified != null)
                PGModified(); // raise the event 
        }

        #endregion

        #region Override

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// The tip is prepared only when three things hold: the result has the Invalid flag, the
        /// grid is in KeepFocus mode, and no tip is already on screen, so one message shows at a
        /// time.
        /// </summary>
        protected override void OnValueValidation(ValueValidationEventArgs e)
        {
            // if value is not valid, prepare a visual tip to display to the user that can correct its input
            if ((e.ValueValidationResult & ValueValidationResults.Invalid) != 0 && ValueNotValidBehaviorMode == ValueNotValidBehaviorModes.KeepFocus && !vtp.IsTipDisplayed)
            {
                // Without an open in-place editor there is nothing to anchor the tip to, so
                // nothing is shown.
                Control inPlaceControl = InPlaceControl;
                if (inPlaceControl != null)
                {
                    visualTip.Text = e.Message;
                    visualTip.FooterText = null;
                    // The tip keeps one regular font, made only when its font is not regular yet.
                    if (visualTip.Font.Style != FontStyle.Regular)
                        visualTip.Font = new Font(visualTip.Font, FontStyle.Regular);

                    visualTip.Title = "";

                    vtp.SetVisualTip(e.PropertyEnum, visualTip);
                    // The editor's client rectangle is converted to screen coordinates because the
                    // tip is placed in screen space, next to the editor.
                    Rectangle inPlaceRectScreen = inPlaceControl.RectangleToScreen(InPlaceControl.ClientRectangle);
                    vtp.ShowTip(visualTip, inPlaceRectScreen, inPlaceControl, VisualTipDisplayOptions.LocationScreenOrOppositePrimary | VisualTipDisplayOptions.AnimateFade | VisualTipDisplayOptions.AnimatePop);

                }

            }
        }


        #endregion
    }
}
