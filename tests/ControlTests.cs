/*
 * Opens the settings control the way a host does, through GeneralParametersFactory, on fresh
 * copies of the test model and configuration, then drives its property grid row by row. Each test
 * calls Open first, because Open sets config, and Row and Value read the static
 * PGGeneralParameters.pg grid and the Entities.model that opening fills. Row finds a grid row by
 * parameter id. Value reads what the model stores, not what the grid shows. Together they check
 * labels, validation, rules, list conversion, plugins, saving, relabelling and the Modified event.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using VisualHint.SmartPropertyGrid;
using calravia.common.GeneralParameters;
using calravia.common.GeneralParameters.Gui;
using calravia.common.GeneralParameters.Gui.PropGrid.Converter;
using calravia.common.GeneralParameters.Internationalization;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.src.Gui.PropGrid;
using Xunit;

namespace GeneralParameters.Tests
{
    /// <summary>
    /// The control as a host gets it from GeneralParametersFactory, on the test files.
    /// </summary>
    public class ControlTests
    {
        /// <summary>
        /// Path of the configuration copy from the last Open, so a test can load what Save wrote.
        /// </summary>
        private string config;

        private BTGeneralParameters Open()
        {
            // paths[0] is the model copy and paths[1] the configuration copy, in a new folder on
            // each call, so one test's saved values never reach another.
            string[] paths = Files.Copy();
            config = paths[1];
            // The cast gives the tests Save, Localize and the Modified event of the control.
            return (BTGeneralParameters)GeneralParametersFactory.InitComponent(null, Files.Texts("en"), paths[0], paths[1], "en", false, 0);
        }

        private static PropertyEnumerator Row(string parameterId)
        {
            // The grid returns a parameter's row id as a string, so it is parsed before
            // FindProperty looks up the row.
            return PGGeneralParameters.pg.FindProperty(int.Parse(PGGeneralParameters.pg.GetIdProperty(parameterId)));
        }

        private static string Value(string parameterId)
        {
            // The model's stored value, so list rows read back as "m" rather than the displayed
            // "Manual".
            return Entities.model.GetParameter(parameterId).Value;
        }

        [Fact]
        public void OpensWithRowsLabelsValuesAndInitRules()
        {
            Open();
            Assert.Equal(16, PGGeneralParameters.pg.PropList.Count);
            Assert.Equal("Network", PGGeneralParameters.pg.PropList[1].Property.DisplayName);
            Assert.Equal("Host", Row("host").Property.DisplayName);
            Assert.Equal("Host comment", Row("host").Property.Comment);
            // The parser alone gives host as localhost on these files (see ModelTests), so server
            // shows that opening the control changes values.
            Assert.Equal("server", Value("host"));
            Assert.Equal("192.0.2.1", Value("ip"));
            Assert.Equal("8000", Value("port"));
            Assert.Equal("blue", Value("colour"));
        }

        [Fact]
        public void AnEditIsAcceptedOrRefusedWithItsMessage()
        {
            Open();
            PropertyValue host = Row("host").Property.Value;
            // SetValue returns whether the edit was accepted; "Bad1" fails the lower-case pattern,
            // so the model keeps "edited".
            Assert.True(host.SetValue("edited"));
            Assert.False(host.SetValue("Bad1"));
            Assert.Equal("edited", Value("host"));
            // The validator keeps the message of the last refused value, here the label file's
            // text for msg.host.
            Assert.Equal("Host takes lower-case letters only", host.Validator.Message);
        }

        [Fact]
        public void AnEditFiresItsRules()
        {
            Open();
            // Choosing the displayed text "Manual" stores "m" and fires its rules: host is
            // disabled, ip hidden, port2 set to 8080 and port to 80.
            Row("mode").Property.Value.SetValue("Manual");
            Assert.Equal("m", Value("mode"));
            Assert.False(Row("host").Property.Enabled);
            Assert.False(Row("ip").Property.Visible);
            Assert.Equal("8080", Value("port2"));
            Assert.Equal("80", Value("port"));
        }

        [Fact]
        public void ListTextsConvertToValuesAndBack()
        {
            Open();
            // Each tuple is parameter id, displayed text and stored value; slot's text and value
            // are the same, "4".
            foreach (var c in new[] { ("mode", "Manual", "m"), ("lang", "Italian", "it"), ("slot", "4", "4") })
            {
                PropertyValue value = Row(c.Item1).Property.Value;
                value.SetValue(c.Item2);
                Assert.Equal(c.Item3, Value(c.Item1));
                Assert.Equal(c.Item2, value.GetDisplayedText());
            }
            // "German" is not in lang's list of English and Italian, yet the model stores it as
            // typed.
            Row("lang").Property.Value.SetValue("German");
            Assert.Equal("German", Value("lang"));
            // Called with a null context and culture, the converter gives an empty string for both
            // list rows.
            foreach (string list in new[] { "mode", "lang" })
                Assert.Equal("", new GenParsConverter().ConvertTo(Row(list).Property.Value, null, null, typeof(string)));
        }

        [Fact]
        public void ARecursiveChainStopsAtMaxCycle()
        {
            Open();
            // The chain from a sets b and c but leaves d empty, because the model's MaxCycle is 2.
            Row("a").Property.Value.SetValue("go");
            Assert.Equal(new[] { "go", "go", "" }, new[] { Value("b"), Value("c"), Value("d") });
        }

        [Fact]
        public void APluginsOkAnswerBecomesTheValue()
        {
            // The control must sit on a shown form so the grid creates the in-place button for the
            // selected row.
            BTGeneralParameters control = Open();
            using (Form form = new Form())
            {
                form.Controls.Add(control);
                form.Show();
                // Clicking the colour row's button runs TestPlugin, which answers ok with "blue"
                // plus "!".
                PGGeneralParameters.pg.Select(Row("colour"));
                ((Button)PGGeneralParameters.pg.InPlaceControl).PerformClick();
            }
            Assert.Equal("blue!", Value("colour"));
        }

        [Fact]
        public void SaveWritesTheValuesIntoTheConfigFile()
        {
            BTGeneralParameters control = Open();
            Row("host").Property.Value.SetValue("saved");
            Row("mode").Property.Value.SetValue("Manual");
            // Save writes port and port2 into the one conf/ports element, joined by its ";"
            // separator as "80;8080".
            control.Save();
            XmlDocument saved = new XmlDocument();
            saved.Load(config);
            Assert.Equal("saved", saved.SelectSingleNode("conf/host").InnerText);
            Assert.Equal("m", saved.SelectSingleNode("conf/mode").InnerText);
            Assert.Equal("80;8080", saved.SelectSingleNode("conf/ports").InnerText);
        }

        [Fact]
        public void LocalizeRelabelsTheRows()
        {
            BTGeneralParameters control = Open();
            // Localize.RM is static and is left Italian here; ModelTests resets it in its
            // constructor.
            Localize.RM = Files.Texts("it");
            control.Localize();
            Assert.Equal("Rete", PGGeneralParameters.pg.PropList[1].Property.DisplayName);
            Assert.Equal("Nome host", Row("host").Property.DisplayName);
            Assert.Equal("Commento host", Row("host").Property.Comment);
        }

        [Fact]
        public void AnAcceptedEditRaisesModified()
        {
            BTGeneralParameters control = Open();
            int raised = 0;
            control.Modified += delegate { raised++; };
            // A refused edit raises nothing; the accepted one afterwards raises Modified once.
            Row("host").Property.Value.SetValue("Bad1");
            Assert.Equal(0, raised);
            Row("host").Property.Value.SetValue("other");
            Assert.Equal(1, raised);
        }
    }
}
