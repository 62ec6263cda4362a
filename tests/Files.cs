using System;
using System.IO;
using CalraVia.Core.Resources;
using CalraVia.GUI.CommonComponents.Plugins;
using CalraVia.GUI.Plugins.Common;

namespace GeneralParameters.Tests
{
    /// <summary>
    /// The test files: Data/model.xml, with {dir} set to the test folder, and Data/config.xml,
    /// copied into a new folder for each test.
    /// </summary>
    static class Files
    {
        public static readonly string Dir = Path.GetDirectoryName(typeof(Files).Assembly.Location);

        public static TxtResourceManager Texts(string lang)
        {
            return new TxtResourceManager(Path.Combine(Dir, "GeneralParameters.en.txt"), Path.Combine(Dir, "Data", "labels." + lang + ".txt"));
        }

        /// <summary>
        /// Returns the paths of the model and the configuration copies; edit changes the model text.
        /// </summary>
        public static string[] Copy(Func<string, string> edit = null)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string model = File.ReadAllText(Path.Combine(Dir, "Data", "model.xml")).Replace("{dir}", Dir);
            string[] paths = { Path.Combine(folder, "model.xml"), Path.Combine(folder, "config.xml") };
            File.WriteAllText(paths[0], edit == null ? model : edit(model));
            File.Copy(Path.Combine(Dir, "Data", "config.xml"), paths[1]);
            return paths;
        }
    }

    /// <summary>
    /// The test model's plugin: answers ok with the value it was given followed by "!".
    /// </summary>
    public class TestPlugin : PluginsUtility
    {
        public TestPlugin(string langCode, bool textID, int logLevel) : base(langCode, textID, logLevel)
        {
        }

        public override void Show()
        {
            SetValues(new System.Collections.ArrayList { GetValues()[0] + "!" });
            SetResponse(Response.ok);
        }
    }
}
