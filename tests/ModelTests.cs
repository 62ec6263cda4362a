/*
 * Checks the rules beneath the control without opening it: the model parser, the
 * configuration-leaf parser, the value validators, plugin parameters and the numeric conditions of
 * events. The parser tests copy the test files, or damaged versions of them, and fill a new
 * Entities. The leaf tests build a small Entities by hand and read and write a temporary
 * configuration file. Validators and conditions run on Parameters made in the test. Several of
 * these classes keep static state, so the constructor resets it before each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using CalraVia.Core.Exceptions;
using calravia.common.GeneralParameters.Gui.PropGrid.Validator;
using calravia.common.GeneralParameters.Internationalization;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.Parser;
using calravia.common.GeneralParameters.src.Gui.PropGrid.Events;
using calravia.common.GeneralParameters.Utility;
using Xunit;

namespace GeneralParameters.Tests
{
    /// <summary>
    /// The rules under the control: the two parsers, the validators, plugin parameters and the
    /// comparison conditions.
    /// </summary>
    public class ModelTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this resets the shared statics every time:
        /// English texts for messages, the image container, and the registry of unique values,
        /// which would otherwise refuse values taken in an earlier test.
        /// </summary>
        public ModelTests()
        {
            Localize.RM = Files.Texts("en");
            PGImagesContainer.Init();
            UniqueConstraintValidator.Clear();
        }

        private static Entities Parse(string[] paths)
        {
            Entities e = new Entities();
            // The Entities is filled from both the model and the configuration file.
            XMLParametersParser.ParseXMLParametersFile("en", false, 0, e, paths[0], paths[1]);
            return e;
        }

        [Fact]
        public void AValidModelGivesTheModel()
        {
            Entities e = Parse(Files.Copy());
            Assert.Equal("root", e.RootCat.Id);
            // These asserts compare ordered sequences, so the order of child categories and
            // parameters matters.
            Assert.Equal(new[] { "net", "ui" }, e.RootCat.ChildCategories.Select(c => c.Id));
            Assert.Equal("srv", e.GetCategory("net").ChildCategories.Single().Id);
            Assert.Equal(new[] { "host", "ip" }, e.GetCategory("net").ChildParameters.Select(p => p.Id));

            Parameter host = e.GetParameter("host");
            Assert.True(host.Mandatory);
            // After parsing alone host is localhost, with its pattern and the message key
            // msg.host.
            Assert.Equal(new[] { "localhost", "^[a-z]+$", "msg.host" }, new[] { host.Value, host.RegExp, host.RegExpMsg });
            Assert.Equal(ParameterType.NumericRange, e.GetParameter("port").Type);
            Assert.Equal(9999, e.GetParameter("port").Range.Max);

            Parameter mode = e.GetParameter("mode");
            // List items print as text:value, so "Manual:m" shows Manual displayed and m stored.
            Assert.Equal(new[] { "Auto:a", "Manual:m" }, mode.List.Select(i => i.Text + ":" + i.Value));
            Assert.Equal(new[] { "pic", "pic2" }, mode.IdImgList);
            Assert.Equal(new[] { "English:en", "Italian:it" }, e.GetParameter("lang").List.Select(i => i.Text + ":" + i.Value));
            Assert.Equal(new[] { "1", "2", "4", "5" }, e.GetParameter("slot").List.Select(i => i.Value));
            Assert.IsType<TestPlugin>(e.GetParameter("colour").Plugin);

            // Two parameters share the leaf conf/ports, with ";" as separator and skip-empty on.
            Assert.Equal(new[] { "port", "port2" }, e.GetLeafParameters("conf/ports").Select(p => p.Id));
            Assert.Equal(";", e.GetSeparator("conf/ports"));
            Assert.True(e.GetLeafSkipEmpty("conf/ports"));

            // The eight events come back in priority order, 0 through 7.
            Assert.Equal(Enumerable.Range(0, 8), e.EventsList.Select(ev => ev.Priority));
            Event init = e.EventsList[0];
            Assert.True(init.OnlyOnInit && init.Recursive);
            Assert.Equal(EventType.set_property_value, init.Type);
            Assert.Equal(ConditionOperator.Equal, init.CondOperator);
            Assert.Equal(2, Event.MaxCycle);

            PGImage pic = PGImagesContainer.container.GetImage("pic");
            // pic's folder goes into Path with the bare file name, while pic2 keeps its folder
            // inside Name as "img/blank.png".
            Assert.Equal(Path.Combine(Files.Dir, "Data/img"), pic.Path);
            Assert.Equal("blank.png", pic.Name);
            Assert.Equal("img/blank.png", PGImagesContainer.container.GetImage("pic2").Name);
        }

        [Fact]
        public void AMissingNodeOrAttributeGivesBTException()
        {
            // Each cut is a fragment of the model that the parser needs; an element's opening tag
            // is renamed and an attribute is removed.
            string[] cuts = { "<images ", "<event-declarations ", "<leaf-value-separators>", "<plugins>", "isRoot=\"true\" ",
                              "priority=\"4\" ", "targetValue=\"8080\" ", "idCat=\"net\" ", "<range min=\"1\" ", "plugin=\"pick\" " };
            foreach (string cut in cuts)
            {
                // For example "<images " becomes "<x ", while "priority=\"4\" " becomes an empty
                // string.
                string[] paths = Files.Copy(model => model.Replace(cut, cut.StartsWith("<") ? "<x " : ""));
                Assert.Throws<BTException>(() => Parse(paths));
            }
            // Files that do not exist also give BTException.
            Assert.Throws<BTException>(() => Parse(new[] { "missing.xml", "missing.config.xml" }));
        }

        /// <summary>
        /// c/one holds one parameter; c/two is shared by the given parameters and is the only leaf
        /// with a separator and a skip-empty setting.
        /// </summary>
        private static Entities Leaves(string sep, bool skipEmpty, params Parameter[] shared)
        {
            Entities e = new Entities();
            e.AddLeafParameter("c/one", new Parameter { Id = "one" });
            foreach (Parameter p in shared)
                e.AddLeafParameter("c/two", p);
            e.AddLeafSeparator("c/two", sep);
            e.AddLeafSkipEmpty("c/two", skipEmpty);
            return e;
        }

        [Fact]
        public void ConfigLeavesAreReadAndSavedWithTheirSeparator()
        {
            string config = Path.GetTempFileName();
            // " v " reads back as "v", and "x;;z" splits into three values with an empty middle
            // one.
            File.WriteAllText(config, "<c><one> v </one><two>x;;z</two></c>");
            Parameter[] shared = { new Parameter(), new Parameter(), new Parameter() };
            Entities e = Leaves(";", false, shared);
            XMLConfParser.ReadAll(config, e);
            Assert.Equal("v", e.GetLeafParameters("c/one")[0].Value);
            Assert.Equal(new[] { "x", "", "z" }, shared.Select(p => p.Value));

            e.GetLeafParameters("c/one")[0].Value = "w";
            // With skip-empty off, SaveAll joins the values back into "x;;z".
            XMLConfParser.SaveAll(config, e);
            Assert.Equal("w", XMLConfParser.ReadLeaf(config, "c/one"));
            Assert.Equal("x;;z", XMLConfParser.ReadLeaf(config, "c/two"));

            // With skip-empty on, the empty middle value is still written, as "x;;z".
            XMLConfParser.SaveAll(config, Leaves(";", true, shared));
            Assert.Equal("x;;z", XMLConfParser.ReadLeaf(config, "c/two"));
            // Emptying the last value gives x, "", "", and skip-empty then writes just "x", so
            // only trailing empties are dropped.
            shared[2].Value = "";
            XMLConfParser.SaveAll(config, Leaves(";", true, shared));
            Assert.Equal("x", XMLConfParser.ReadLeaf(config, "c/two"));

            // Four pieces into three parameters: the last parameter takes the rest, "z;w".
            XMLConfParser.SetLeaf(config, "c/two", "x;y;z;w");
            XMLConfParser.ReadAll(config, e);
            Assert.Equal(new[] { "x", "y", "z;w" }, shared.Select(p => p.Value));

            // A leaf not in the file reads as ""; SetLeaf creates it.
            Assert.Equal("", XMLConfParser.ReadLeaf(config, "c/three"));
            XMLConfParser.SetLeaf(config, "c/three", "t");
            Assert.Equal("t", XMLConfParser.ReadLeaf(config, "c/three"));

            // A separator of a single space is refused by both ReadAll and SaveAll with
            // BTException.
            Entities noSeparator = Leaves(" ", false, shared);
            Assert.Throws<BTException>(() => XMLConfParser.ReadAll(config, noSeparator));
            Assert.Throws<BTException>(() => XMLConfParser.SaveAll(config, noSeparator));
        }

        private static bool Check(Parameter p, string value)
        {
            return new BTGenParsValidator(null, null, p).Check(value, true);
        }

        [Fact]
        public void EachTypeAcceptsItsValuesAndRefusesOthers()
        {
            // Each tuple is type, an accepted value (null when none is) and a refused one:
            // NumericRange refuses 11 against Range(1, 10), PwdOpen refuses "1234" but takes
            // "12345", and Undefined refuses everything.
            var cases = new[]
            {
                (ParameterType.Int, "12", "1.5"), (ParameterType.Float, "1.5", "one"), (ParameterType.Date, "2026-01-15", "day"),
                (ParameterType.Time, "08:30", "noon"), (ParameterType.DateTime, "2026-01-15 08:30", "soon"),
                (ParameterType.Ip, "192.0.2.1", "192.0.2"), (ParameterType.PwdOpen, "12345", "1234"),
                (ParameterType.NumericRange, "10", "11"), (ParameterType.Undefined, null, "any")
            };
            foreach (var c in cases)
            {
                // Tag par.port supplies the label "Port" used in messages.
                Parameter p = new Parameter { Tag = "par.port", Type = c.Item1, Mandatory = true, Range = new Range(1, 10) };
                if (c.Item2 != null)
                    Assert.True(Check(p, c.Item2), c.Item1 + " " + c.Item2);
                Assert.False(Check(p, c.Item3), c.Item1 + " " + c.Item3);
            }
            // These types accept any text when no pattern or mandatory rule applies.
            foreach (ParameterType free in new[] { ParameterType.String, ParameterType.List, ParameterType.TagList, ParameterType.NumericList, ParameterType.Plugin, ParameterType.AlphaRange })
                Assert.True(Check(new Parameter { Type = free }, "anything"));

            Parameter range = new Parameter { Tag = "par.port", Type = ParameterType.NumericRange, Range = new Range(1, 10) };
            string message;
            // CheckType alone refuses 0 below the range and builds its message from the label and
            // the bounds 1 and 10.
            Assert.False(ParameterValidator.CheckType(range, "0", out message));
            Assert.Equal("Port: this is not a valid number in range. Enter a whole number from 1 to 10.", message);
        }

        [Fact]
        public void MandatoryAndRegExpRules()
        {
            Parameter optional = new Parameter { Type = ParameterType.Int, RegExp = "^[0-9]$" };
            // A blank value passes an optional parameter even against its Int type and pattern;
            // the mandatory one refuses it.
            Assert.True(Check(optional, " "));
            Assert.False(Check(new Parameter { Type = ParameterType.Int, Mandatory = true }, " "));

            Parameter host = new Parameter { Tag = "par.host", Type = ParameterType.String, RegExp = "^[a-z]+$", RegExpMsg = "msg.host" };
            BTGenParsValidator validator = new BTGenParsValidator(null, null, host);
            Assert.True(validator.Check("abc", true));
            Assert.False(validator.Check("ab1", true));
            Assert.Equal("Host takes lower-case letters only", validator.Message);
            // With no message key, the refused pattern gives a generic message naming the label.
            host.RegExpMsg = "";
            validator.Check("ab1", true);
            Assert.Equal("Host: the value does not have the required format.", validator.Message);
        }

        [Fact]
        public void AUniqueValueIsRefusedToAnotherParameter()
        {
            // Both parameters share the unique group "u", so a value taken by one is refused to
            // the other.
            Parameter first = new Parameter { Id = "first", UniqueConstraint = "u", Type = ParameterType.Int };
            Parameter second = new Parameter { Id = "second", UniqueConstraint = "u", Type = ParameterType.Int };
            BTGenParsValidator validator = new BTGenParsValidator(null, null, second);
            // first taking 5 registers it; after first moves to 6, 5 is free and second is
            // accepted.
            Assert.True(Check(first, "5"));
            Assert.False(validator.Check("5", true));
            Assert.Equal("This value is already taken by another parameter.", validator.Message);
            Assert.True(Check(first, "6"));
            Assert.True(validator.Check("5", true));
            // "x" is refused in a separate group that holds no values, since it is not an Int.
            Assert.False(Check(new Parameter { Id = "third", UniqueConstraint = "other", Type = ParameterType.Int }, "x"));
        }

        [Fact]
        public void PluginParamConvertsEachTypeAndRefusesOthers()
        {
            // GetObject turns the text into the named type; the "float" type is refused when
            // constructed, while a bad bool text "yes" is refused only by GetObject.
            Assert.Equal(5, new PluginParam("k", "int", "5").GetObject());
            Assert.Equal("s", new PluginParam("k", "string", "s").GetObject());
            Assert.Equal(true, new PluginParam("k", "bool", "true").GetObject());
            Assert.Throws<BTException>(() => new PluginParam("k", "float", "1"));
            Assert.Throws<BTException>(() => new PluginParam("k", "bool", "yes").GetObject());
        }

        [Fact]
        public void RegExValidateMatchesIPAddresses()
        {
            // The bounds 0 and 255 pass; an octet of 256, three or five parts, letters, a leading
            // space and a trailing character all fail.
            foreach (string ip in new[] { "0.0.0.0", "192.0.2.1", "255.255.255.255" })
                Assert.True(RegExValidate.Process(ValidationTypes.IPAddress, ip), ip);
            foreach (string ip in new[] { "256.1.1.1", "1.2.3", "1.2.3.4.5", "a.b.c.d", " 1.2.3.4", "01.2.3.4x" })
                Assert.False(RegExValidate.Process(ValidationTypes.IPAddress, ip), ip);
        }

        [Fact]
        public void ComparisonsReadTheValuesAsNumbers()
        {
            // The origin value 5 is compared with the condition value, so GreaterThan "4" is true
            // because 5 > 4.
            Entities model = new Entities();
            Parameter origin = new Parameter { Id = "n", Value = "5" };
            model.AddParameter("n", origin);
            var cases = new[]
            {
                (ConditionOperator.GreaterThan, "4", true), (ConditionOperator.GreaterThan, "5", false),
                (ConditionOperator.LessThan, "6", true), (ConditionOperator.LessThan, "5", false),
                (ConditionOperator.GreaterEqualThan, "5", true), (ConditionOperator.GreaterEqualThan, "6", false),
                (ConditionOperator.LessEqualThan, "5", true), (ConditionOperator.LessEqualThan, "4", false),
                (ConditionOperator.GreaterThan, "x", false)
            };
            foreach (var c in cases)
                Assert.Equal(c.Item3, EventConditionCheck.Check(model, new Event { Origin = "n", CondOperator = c.Item1, ConditionValue = c.Item2 }));
            // A non-numeric value on either side makes the comparison false.
            origin.Value = "many";
            Assert.False(EventConditionCheck.Check(model, new Event { Origin = "n", CondOperator = ConditionOperator.LessThan, ConditionValue = "4" }));
        }
    }
}
