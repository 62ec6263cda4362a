/*
 * Lets the user pick a colour in a ColorDialog that opens on the first value handed in. On OK it
 * hands back one #RRGGBB string and answers ok; on any other result it answers cancel and leaves
 * the values as they were.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using CalraVia.GUI.CommonComponents.Plugins;
using CalraVia.GUI.Plugins.Common;

namespace GeneralParametersExample
{
    /// <summary>
    /// The host's sample plugin: picks a colour, as #RRGGBB, in a ColorDialog.
    /// </summary>
    public class ColourPlugin : PluginsUtility
    {
        public ColourPlugin(string langCode, bool textID, int logLevel) : base(langCode, textID, logLevel)
        {
        }

        public override void Show()
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = ColorTranslator.FromHtml((string)GetValues()[0]);
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    SetResponse(Response.cancel);
                    return;
                }
                Color c = dialog.Color;
                // X2 writes each channel as two upper-case hex digits, so R=255, G=128, B=0 gives
                // #FF8000; alpha is dropped.
                SetValues(new ArrayList { string.Format("#{0:X2}{1:X2}{2:X2}", c.R, c.G, c.B) });
                SetResponse(Response.ok);
            }
        }
    }
}
