// Stand-ins for the maker's libraries (the CalraVia.* namespaces), which are not to be had here:
// small working replacements with only the members that the settings library calls, written from
// those callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CalraVia.Core.Exceptions
{
    /// <summary>
    /// Stand-in: the exception that the parsers and the plugin loader throw with a message.
    /// </summary>
    public class BTException : Exception
    {
        public BTException(string message) : base(message) { }
    }
}

namespace CalraVia.Core.Resources
{
    /// <summary>
    /// Stand-in: the application's texts, read from one language's files of key=value lines
    /// ('#' starts a comment line; the text runs to the end of the line). A later file overrides
    /// an earlier one's keys.
    /// </summary>
    public class TxtResourceManager
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public TxtResourceManager(params string[] files)
        {
            foreach (string file in files)
            {
                foreach (KeyValuePair<string, string> entry in ReadEntries(file))
                    texts[entry.Key] = entry.Value;
            }
        }

        /// <summary>
        /// The key=value lines of a file, comment lines and lines without a key left out; the key
        /// is trimmed, the value runs to the end of the line.
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, string>> ReadEntries(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (line.TrimStart().StartsWith("#") || eq <= 0)
                    continue;
                yield return new KeyValuePair<string, string>(line.Substring(0, eq).Trim(), line.Substring(eq + 1));
            }
        }

        /// <summary>
        /// The text of the key, formatted with the arguments; the key itself when no file has it.
        /// </summary>
        public string GetString(string key, params string[] args)
        {
            string text;
            if (key == null || !texts.TryGetValue(key, out text))
                return key;
            return args.Length == 0 ? text : string.Format(text, args);
        }
    }
}

namespace CalraVia.GUI.Template.v2
{
    /// <summary>
    /// Stand-in: the host's theme, read from a file of key=value lines that name a colour for a
    /// colour property of the control ("BackColor=WhiteSmoke", "GridColor=#6495ED").
    /// </summary>
    public class BTThemeParser
    {
        private readonly Dictionary<string, Color> colours = new Dictionary<string, Color>();

        public BTThemeParser(string themeFile)
        {
            foreach (KeyValuePair<string, string> entry in CalraVia.Core.Resources.TxtResourceManager.ReadEntries(themeFile))
                colours[entry.Key] = ColorTranslator.FromHtml(entry.Value.Trim());
        }

        /// <summary>
        /// Sets each colour of the theme on the control property of the same name, where it has one.
        /// </summary>
        public void ApplyTheme(Control control)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(control);
            foreach (KeyValuePair<string, Color> colour in colours)
            {
                PropertyDescriptor property = properties[colour.Key];
                if (property != null && property.PropertyType == typeof(Color))
                    property.SetValue(control, colour.Value);
            }
        }
    }
}

namespace CalraVia.GUI.Plugins.Common
{
    /// <summary>
    /// Stand-in: a plugin's answer.
    /// </summary>
    public enum Response
    {
        cancel,
        ok
    }
}

namespace CalraVia.GUI.CommonComponents.Plugins
{
    using CalraVia.GUI.Plugins.Common;

    /// <summary>
    /// Stand-in: the base of a plugin. It keeps the values handed in and out and the answer; each
    /// plugin writes its own dialog in Show().
    /// </summary>
    public abstract class PluginsUtility
    {
        private ArrayList values = new ArrayList();
        private Response response = Response.cancel;

        protected PluginsUtility(string langCode, bool textID, int logLevel)
        {
        }

        public void SetValues(ArrayList values)
        {
            this.values = values;
        }

        public ArrayList GetValues()
        {
            return values;
        }

        public Response GetResponse()
        {
            return response;
        }

        protected void SetResponse(Response response)
        {
            this.response = response;
        }

        public abstract void Show();
    }
}

namespace CalraVia.GUI.CommonComponents.Grids.PropertyGrids
{
    /// <summary>
    /// Stand-in: the maker's draw manager for its property grids, a plain one here.
    /// </summary>
    public class BTPropertyGridDrawManager : VisualHint.SmartPropertyGrid.DrawManager
    {
    }
}
