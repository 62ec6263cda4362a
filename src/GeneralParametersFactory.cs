using CalraVia.GUI.Template.v2;
using System.Windows.Forms;
using calravia.common.GeneralParameters.Gui;
using CalraVia.Core.Resources;
using calravia.common.GeneralParameters.Internationalization;

namespace calravia.common.GeneralParameters
{
    /// <summary>
    /// Entry point used by the host to obtain the settings control; it wires localization before
    /// building the view.
    /// </summary>
    public class GeneralParametersFactory
    {
        /// <summary>
        /// initializes the User Control's components and returns it
        /// </summary>
        /// <param name="themeManager">the theme manager</param>
        /// <param name="rm">the application resource manager</param>
        /// <param name="xmlParametersPath">the path to the GeneralParameters.xml file (model file)</param>
        /// <param name="xmlConfPath">the path to the GeneralParameters.config.xml file (configuration file)</param>
        /// <param name="langCode">the language code</param>
        /// <param name="textId">show text id in gui?</param>
        /// <param name="logLevel">the log level to set</param>
        /// <returns>the initialized component</returns>
        public static UserControl InitComponent(BTThemeParser themeManager, TxtResourceManager rm, string xmlParametersPath, string xmlConfPath, string langCode, bool textId, int logLevel)
        {
            // Set the shared resource manager first, so that any localization done while the
            // control initializes can use it.
            Localize.RM = rm;

            BTGeneralParameters generalParameters = new BTGeneralParameters();
            // The returned control is only usable after this call has loaded the model and
            // configuration files.
            generalParameters.InitComponent(themeManager, rm, xmlParametersPath, xmlConfPath, langCode, textId, logLevel);

            return generalParameters;
        }
    }
}
