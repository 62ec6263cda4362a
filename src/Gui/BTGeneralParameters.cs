using System;
using System.Windows.Forms;
using CalraVia.Core.Resources;
using CalraVia.GUI.Template.v2;
using calravia.common.GeneralParameters.Gui.PropGrid;
using calravia.common.GeneralParameters.Gui.PropGrid.Events;
using calravia.common.GeneralParameters.Internationalization;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.Parser;
using calravia.common.GeneralParameters.src.Gui.PropGrid;
using calravia.common.GeneralParameters.Utility;

namespace calravia.common.GeneralParameters.Gui
{
    /// <summary>
    /// The settings control that GeneralParametersFactory hands to the host: it loads the model and
    /// the current values, shows them in the property grid with the rules applied, and writes the
    /// values back on Save.
    /// </summary>
    public class BTGeneralParameters : UserControl, LocalizedObj
    {
        /// <summary>
        /// Raised when the user has changed a value, by an edit or a plugin's ok.
        /// </summary>
        public event ProjectModifiedEventHandler Modified;

        private string xmlConfPath;
        private PGGeneralParameters grid;

        /// <summary>
        /// Loads the model file and the configuration file's values into a new grid, then runs the
        /// rules once: the onlyOnInit ones first, then the others. A BTException from the parsers
        /// reaches the caller.
        /// </summary>
        public void InitComponent(BTThemeParser themeManager, TxtResourceManager rm, string xmlParametersPath, string xmlConfPath, string langCode, bool textId, int logLevel)
        {
            Internationalization.Localize.RM = rm;
            PGUtil.ThemeParser = themeManager;

            Entities.Init();
            PGImagesContainer.Init();
            UniqueConstraintValidator.Clear();

            XMLParametersParser.ParseXMLParametersFile(langCode, textId, logLevel, Entities.model, xmlParametersPath, xmlConfPath);
            XMLConfParser.ReadAll(xmlConfPath, Entities.model);
            this.xmlConfPath = xmlConfPath;

            grid = new PGGeneralParameters(Entities.model);
            PGGeneralParameters.pg = grid;
            grid.PGModified += delegate
            {
                if (Modified != null)
                    Modified(this, EventArgs.Empty);
            };
            Controls.Add(grid);

            EventsManager.ExecAllInit(Event.MaxCycle);
            EventsManager.ExecAll(Event.MaxCycle);
        }

        /// <summary>
        /// Writes the current values into the configuration file the control was opened with.
        /// </summary>
        public void Save()
        {
            XMLConfParser.SaveAll(xmlConfPath, Entities.model);
        }

        /// <summary>
        /// Relabels the grid's rows in the language of the current Localize.RM.
        /// </summary>
        public void Localize()
        {
            grid.Localize();
        }
    }
}
