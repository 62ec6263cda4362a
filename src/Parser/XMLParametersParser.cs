/*
 * Reads a parameters definition XML file and fills an Entities model in a fixed sequence:
 * categories are built into a tree from the root, parameters are attached to those categories,
 * parameters sharing a leaf are grouped and ordered, then separators, events and images are read.
 * All state is static: ParseXMLParametersFile stores the language, text flag, log level, root node
 * and configuration path in static fields that plugin and numeric-list parsing read later, so
 * those helpers depend on it having set them first. Any failure after the file check surfaces as
 * one BTException whose message carries the inner error text.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using CalraVia.Core;
using CalraVia.Core.Exceptions;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.Internationalization;

namespace calravia.common.GeneralParameters.Parser
{
    /// <summary>
    /// Provides the static method that load the values defined in the XML Parameters file 
    /// and create the parameters model represented by the Entities object.
    /// The method throws a BTException exception in case of errors.
    /// </summary>
    internal class XMLParametersParser
    {
        ///<summary>Root node of the XML parameters file</summary>
        private static XmlNode _rootNode;

        ///<summary>Language code</summary>
        private static string _langCode;

        ///<summary>Text encoded</summary>
        private static bool _textId;

        ///<summary>Trace log level</summary>
        private static int _logLevel;

        ///<summary>Path to the parameters with XML type configuration file</summary>
        private static string _xmlConfPath;

        ///<summary>
        ///Load the values defined in the xmlFileName file and create the parameters model represented by the Entities e.
        ///On error throws an exception.
        /// </summary>
        public static void ParseXMLParametersFile(string langCode, bool textId, int logLevel, Entities e, string xmlFileName, string xmlConfPath)
        {
            // Checked before the try block, so a missing file raises this localized BTException
            // directly instead of the wrapped parsing-error message.
            if (!File.Exists(xmlFileName))
                throw new BTException(Localize.RM.GetString("err.parsXMLNotFound"));

            // Every exception from here on, including the BTExceptions thrown by the helpers, is
            // caught below and rethrown as a new BTException, so callers see only the inner
            // message text after the localized prefix.
            try
            {
                //Initialize
                _langCode = langCode;
                // These static values outlive the call and are read by ParsePlugin and
                // ParseNumericList while parameters are parsed; each new call overwrites them.
                _textId = textId;
                _logLevel = logLevel;
                _xmlConfPath = xmlConfPath;

                XmlDocument doc = new XmlDocument();
                using (XmlTextReader xmlReader = new XmlTextReader(xmlFileName))
                {
                    // With XmlResolver null the reader does not fetch external resources, such as
                    // an external DTD, that the document refers to.
                    xmlReader.XmlResolver = null;
                    doc.Load(xmlReader);
                }

                //root node
                _rootNode = doc.DocumentElement;
                //parse the categories
                ParseCategories(e, doc, _rootNode);
                //parse parameters
                ParseParameters(e, doc, _rootNode);
                // Runs after ParseParameters because it walks the parameters already stored in the
                // model.
                CreateLeafParameterGroups(e);
                //parse separator nodes
                ParseSeparator(e, doc, _rootNode);
                //parse events
                ParseEvents(e, doc, _rootNode);
                // Sorting by priority happens once, after ParseEvents has added every event.
                e.OrderEventsByPriority();
                //parse image nodes
                ParseImages(e, doc, _rootNode);
            }
            catch (Exception ex)
            {
                // Only ex.Message is kept; for example a missing categories node yields the
                // localized prefix followed by "Categories node not found", and the inner
                // exception type and stack trace are dropped.
                throw new BTException(Localize.RM.GetString("err.parsXMLParsingError") + "\n" + Localize.RM.GetString("err.exceptionMsg") + ex.Message);
            }
        }



        /// <summary>
        /// Parse the categories declaration in the XML file
        /// </summary>
        private static void ParseCategories(Entities e, XmlDocument doc, XmlNode rootNode)
        {
            //Find the categories node
            XmlNode categoryNode = rootNode.SelectSingleNode("categories");
            // The categories node is looked up only as a direct child of the root element, since a
            // plain name in SelectSingleNode is a relative XPath step.
            if (categoryNode == null)
                throw new BTException("Categories node not found");

            //Create the lists of categories parsing the xml
            List<Category> allCategories = GetAllCategories(categoryNode);

            //Find the root category
            Category rootCat = GetRootCategory(allCategories);
            // GetRootCategory returns null when no category has isRoot set to true.
            if (rootCat == null)
                throw new BTException("Root category not found");
            // Only the root and the categories reachable from it through idCatFather links are
            // registered by the tree walk; a category whose father chain does not lead to the root
            // is parsed but never added, so parameters referring to it fail in ParseParameters.
            e.RootCat = rootCat;

            //Create the tree of categories
            CreateCategoriesTree(e, allCategories, rootCat);
        }



        /// <summary>
        /// Return a list of all category nodes declared in the Xml configuration file
        /// </summary>
        /// <returns></returns>
        private static List<Category> GetAllCategories(XmlNode categoriesNode)
        {
            //create list of all cats
            List<Category> allCats = new List<Category>();

            //parse the cat elements
            foreach (XmlNode currentNode in categoriesNode.ChildNodes)
            {
                // Only direct children named category are taken, in document order; comments,
                // whitespace and other elements are skipped.
                if (currentNode.Name.Equals("category"))
                    allCats.Add(ParseCategoryNode(currentNode));
            }
            return allCats;
        }


        /// <summary>
        /// Create the category objectfrom node
        /// </summary>
        /// <param name="catNode"></param>
        /// <returns></returns>
        private static Category ParseCategoryNode(XmlNode catNode)
        {
            Category cat = new Category();

            // id is the only required attribute; the others keep whatever defaults Category gives
            // them when absent.
            if (catNode.Attributes["id"] != null)
                cat.Id = catNode.Attributes["id"].Value;
            else
                throw new BTException("Category without id");

            if (catNode.Attributes["tag"] != null)
                cat.Tag = catNode.Attributes["tag"].Value;
            if (catNode.Attributes["tagCom"] != null)
                cat.TagComm = catNode.Attributes["tagCom"].Value;
            // Boolean.Parse accepts true or false in any letter case and throws FormatException
            // for anything else, which the outer catch turns into the general parsing error.
            if (catNode.Attributes["isRoot"] != null)
                cat.IsRoot = Boolean.Parse(catNode.Attributes["isRoot"].Value);
            // The father id is what SelectChildCategories matches to link this category under its
            // parent.
            if (catNode.Attributes["idCatFather"] != null)
                cat.IdFather = catNode.Attributes["idCatFather"].Value;

            return cat;
        }

        /// <summary>
        /// Return the root category from a list
        /// </summary>
        /// <param name="categoriesList"></param>
        /// <returns></returns>
        private static Category GetRootCategory(List<Category> categoriesList)
        {
            Category rootCat = null;

            //find the root category
            foreach (Category cat in categoriesList)
            {
                // The first category marked as root in document order wins; any later one marked
                // isRoot is treated like an ordinary category and is reached only if some father
                // link leads to it.
                if (cat.IsRoot)
                {
                    rootCat = cat;
                    break;
                }
            }

            return rootCat;
        }


        /// <summary>
        /// Create the categories tree
        /// </summary>
        /// <param name="model"></param>
        /// <param name="allCategoriesList"></param>
        /// <param name="current"></param>
        private static void CreateCategoriesTree(Entities model, List<Category> allCategoriesList, Category current)
        {
            //cache the current element
            model.AddCategory(current.Id, current);

            //find the child categories of the current category
            current.ChildCategories = SelectChildCategories(allCategoriesList, current.Id);

            //call recursively on child categories
            foreach (Category cat in current.ChildCategories)
                CreateCategoriesTree(model, allCategoriesList, cat);
        }


        /// <summary>
        /// Create a list of child categories
        /// </summary>
        /// <param name="allCats"></param>
        /// <param name="idFather"></param>
        /// <returns></returns>
        private static List<Category> SelectChildCategories(List<Category> allCats, string idFather)
        {
            List<Category> childCats = new List<Category>();

            foreach (Category c in allCats)
            {
                // Exact, case-sensitive comparison of each father id with the given id; categories
                // with idCatFather="general" become children of the category whose id is
                // "general", in document order.
                if (c.IdFather.Equals(idFather))
                    childCats.Add(c);
            }
            return childCats;
        }



        /// <summary>
        /// Parse the parameters declaration in the XML file
        /// </summary>
        private static void ParseParameters(Entities model, XmlDocument doc, XmlNode rootNode)
        {
            //Find the parameter node
            XmlNode parameterNode = rootNode.SelectSingleNode("parameters");
            // A parameters node must exist even if it has no parameter children.
            if (parameterNode == null)
                throw new BTException("Parameters node not found");

            //Create the lists of parameters parsing the xml
            List<Parameter> allParameters = GetAllParameters(parameterNode);

            //load all parameters
            Category tmpCat;
            // Each parameter is registered in the model before its category is checked, so with an
            // unknown idCat the exception comes after the parameter was already added.
            foreach (Parameter p in allParameters)
            {
                model.AddParameter(p.Id, p);
                // GetCategory only knows categories added by CreateCategoriesTree, so idCat must
                // name the root or one of its descendants.
                tmpCat = model.GetCategory(p.IdCat);
                if (tmpCat == null)
                    throw new BTException("Parameter-referenced category not found");
                tmpCat.AddChildParameter(p);
            }
        }


        /// <summary>
        /// Return a list of all parameter nodes declared in the Xml configuration file
        /// </summary>
        /// <returns></returns>
        private static List<Parameter> GetAllParameters(XmlNode parsNode)
        {
            List<Parameter> allPars = new List<Parameter>();

            foreach (XmlNode currentNode in parsNode.ChildNodes)
            {
                // Only direct parameter children are read, in document order, which is the order
                // they are added to the model and to their categories.
                if (currentNode.Name.Equals("parameter"))
                    allPars.Add(ParseParameterNode(currentNode));
            }
            return allPars;
        }


        /// <summary>
        /// Builds one Parameter from a parameter element: required and common attributes first,
        /// then the type-specific child definition, then optional validation, default and leaf
        /// attributes. A missing id or idCat aborts the whole parse.
        /// </summary>
        private static Parameter ParseParameterNode(XmlNode parNode)
        {
            Parameter p = new Parameter();

            #region Set common attributes of all parameters

            if (parNode.Attributes["id"] != null)
                p.Id = parNode.Attributes["id"].Value;
            else
                throw new BTException("Parameter without id");

            if (parNode.Attributes["idCat"] != null)
                p.IdCat = parNode.Attributes["idCat"].Value;
            else
                throw new BTException("Parameter without category");

            if (parNode.Attributes["tag"] != null)
                p.Tag = parNode.Attributes["tag"].Value;
            if (parNode.Attributes["tagCom"] != null)
                p.TagComm = parNode.Attributes["tagCom"].Value;
            if (parNode.Attributes["readOnly"] != null)
                p.ReadOnly = Boolean.Parse(parNode.Attributes["readOnly"].Value);
            if (parNode.Attributes["mandatory"] != null)
                p.Mandatory = Boolean.Parse(parNode.Attributes["mandatory"].Value);

            // A missing type means String, but a type text ConvertType does not recognize, such as
            // "Int" with a capital letter, yields Undefined rather than an error.
            if (parNode.Attributes["type"] != null)
                p.Type = ConvertType(parNode.Attributes["type"].Value);
            else
                p.Type = ParameterType.String;

            // The parameter's own img id goes into the same IdImgList that list items append to
            // later in ParseList and ParseTagList.
            if (parNode.Attributes["img"] != null)
                p.IdImgList.Add(parNode.Attributes["img"].Value);

            // Set to empty first so UniqueConstraint holds an empty string rather than staying
            // unset when the attribute is absent.
            p.UniqueConstraint = String.Empty;
            if (parNode.Attributes["uniqueConstraint"] != null)
                p.UniqueConstraint = parNode.Attributes["uniqueConstraint"].Value;


            #endregion


            #region Parse the parameter value constraints depending on its type

            // Only these five types read a child definition; every other type, AlphaRange
            // included, reads none here. This runs before the default attribute is read.
            if (p.Type == ParameterType.NumericRange)
                ParseNumericRange(parNode, p);
            else if (p.Type == ParameterType.List)
                ParseList(parNode, p);
            else if (p.Type == ParameterType.NumericList)
                ParseNumericList(parNode, p);
            else if (p.Type == ParameterType.TagList)
                ParseTagList(parNode, p);
            else if (p.Type == ParameterType.Plugin)
                ParsePlugin(parNode, p);
            #endregion


            #region Set optional attributes of parameter

            if (parNode.Attributes["regExp"] != null)
                p.RegExp = parNode.Attributes["regExp"].Value;
            if (parNode.Attributes["regExpMsg"] != null)
                p.RegExpMsg = parNode.Attributes["regExpMsg"].Value;
            if (parNode.Attributes["default"] != null)
            {
                // The default also becomes the starting value; without a default attribute Value
                // keeps whatever Parameter initializes it to.
                p.DefaultValue = parNode.Attributes["default"].Value;
                p.Value = p.DefaultValue;
            }
            // CreateLeafParameterGroups later groups parameters by this leaf name; a blank or
            // whitespace-only leaf puts the parameter in no group.
            if (parNode.Attributes["leaf"] != null)
                p.Leaf = parNode.Attributes["leaf"].Value;

            #endregion



            return p;
        }

        /// <summary>
        /// Convert from string value to ParameterType value
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static ParameterType ConvertType(string type)
        {
            ParameterType pt;

            // Matching is exact and case-sensitive; "numericRange" gives NumericRange, while
            // "numericrange" or an empty string falls to Undefined.
            switch (type)
            {
                case "int":
                    pt = ParameterType.Int;
                    break;
                case "float":
                    pt = ParameterType.Float;
                    break;
                case "string":
                    pt = ParameterType.String;
                    break;
                case "date":
                    pt = ParameterType.Date;
                    break;
                case "time":
                    pt = ParameterType.Time;
                    break;
                case "dateTime":
                    pt = ParameterType.DateTime;
                    break;
                case "list":
                    pt = ParameterType.List;
                    break;
                case "tagList":
                    pt = ParameterType.TagList;
                    break;
                case "numericList":
                    pt = ParameterType.NumericList;
                    break;
                case "ip":
                    pt = ParameterType.Ip;
                    break;
                case "pwdOpen":
                    pt = ParameterType.PwdOpen;
                    break;
                case "plugin":
                    pt = ParameterType.Plugin;
                    break;
                case "numericRange":
                    pt = ParameterType.NumericRange;
                    break;
                case "alphaRange":
                    pt = ParameterType.AlphaRange;
                    break;
                default:
                    pt = ParameterType.Undefined;
                    break;
            }

            return pt;
        }




        /// <summary>
        /// Parse the range-bounded parameters
        /// </summary>
        private static void ParseNumericRange(XmlNode parNode, Parameter p)
        {
            // Only a range element directly under the parameter is read; min and max must be
            // integers, since int.Parse throws on text such as "1.5" and so ends the whole parse.
            XmlNode tmpNode = parNode.SelectSingleNode("range");

            if (tmpNode == null)
                throw new BTException("Parameter of type range without range definition");

            int min;
            if (tmpNode.Attributes["min"] != null)
                min = int.Parse(tmpNode.Attributes["min"].Value);
            else
                throw new BTException("Invalid range, min value not specified");

            int max;
            if (tmpNode.Attributes["max"] != null)
                max = int.Parse(tmpNode.Attributes["max"].Value);
            else
                throw new BTException("Invalid range, max value not specified");

            // For <range min="1" max="10"/> this calls SetRange(1, 10); the two bounds are passed
            // on as written, without being reordered.
            p.SetRange(min, max);
        }


        /// <summary>
        /// Parse the parameters with free values list
        /// </summary>
        private static void ParseList(XmlNode parNode, Parameter p)
        {
            // Items keep document order; a list element with no list-item children leaves the
            // parameter with no items and is not an error.
            XmlNode tmpNode = parNode.SelectSingleNode("list");

            if (tmpNode == null)
                throw new BTException("Parameter of type list without list definition");

            //get the list of list nodes
            XmlNodeList listItems = tmpNode.SelectNodes("list-item");

            string text;
            string value;
            //parse the items
            foreach (XmlNode itemNode in listItems)
            {
                // Both text and value are required on every item; one missing attribute aborts the
                // parse.
                if (itemNode.Attributes["text"] != null)
                    text = itemNode.Attributes["text"].Value;
                else
                    throw new BTException("Invalid list-item, text not specified");
                if (itemNode.Attributes["value"] != null)
                    value = itemNode.Attributes["value"].Value;
                else
                    throw new BTException("Invalid list-item, value not specified");
                // An item's img id is added to the parameter's IdImgList, not tied to the item
                // itself.
                if (itemNode.Attributes["img"] != null)
                    p.IdImgList.Add(itemNode.Attributes["img"].Value);

                //store the new item
                p.AddListItem(text, text, value, false);
            }
        }


        /// <summary>
        /// Parse the parameters with free values list
        /// </summary>
        private static void ParseTagList(XmlNode parNode, Parameter p)
        {
            // Reads the same list and list-item layout as ParseList; only the AddListItem overload
            // used to store each item differs.
            XmlNode tmpNode = parNode.SelectSingleNode("list");

            if (tmpNode == null)
                throw new BTException("Parameter of type taglist without list definition");

            //get the list of list nodes
            XmlNodeList listItems = tmpNode.SelectNodes("list-item");

            string text;
            string value;
            //parse the items
            foreach (XmlNode itemNode in listItems)
            {
                if (itemNode.Attributes["text"] != null)
                    text = itemNode.Attributes["text"].Value;
                else
                    throw new BTException("Invalid list-item, text not specified");
                if (itemNode.Attributes["value"] != null)
                    value = itemNode.Attributes["value"].Value;
                else
                    throw new BTException("Invalid list-item, value not specified");
                if (itemNode.Attributes["img"] != null)
                    p.IdImgList.Add(itemNode.Attributes["img"].Value);

                //store the new item
                p.AddListItem(text, value, true);
            }
        }


        /// <summary>
        /// Parse the parameters with values read from Parameters with XML type configuration file
        /// </summary>
        private static void ParseNumericList(XmlNode parNode, Parameter p)
        {
            // Expects a list element carrying integer min and max attributes instead of list-item
            // children.
            XmlNode tmpNode = parNode.SelectSingleNode("list");

            if (tmpNode == null)
                throw new BTException("Parameter of type taglist without list definition");

            int min;
            if (tmpNode.Attributes["min"] != null)
                min = int.Parse(tmpNode.Attributes["min"].Value);
            else
                throw new BTException("Invalid numeric list, min value not specified");

            int max;
            if (tmpNode.Attributes["max"] != null)
                max = int.Parse(tmpNode.Attributes["max"].Value);
            else
                throw new BTException("Invalid numeric list, max value not specified");


            //Get the Denied values
            List<int> deniedValues = new List<int>();
            // deniedValues is optional; each of its child nodes names a leaf whose values are read
            // from the separate configuration file at _xmlConfPath, which is why
            // ParseXMLParametersFile must have stored that path first.
            if (tmpNode.SelectSingleNode("deniedValues") != null)
            {
                XmlNodeList deniedValuesNodes = tmpNode.SelectSingleNode("deniedValues").ChildNodes;
                if (deniedValuesNodes != null)
                {
                    string leaf;
                    List<string> listOfValues;
                    int intVal;

                    foreach (XmlNode dnode in deniedValuesNodes)
                    {
                        // Each child is expected to carry a leaf attribute; without one the Value
                        // access throws and the outer catch reports a parsing error.
                        leaf = dnode.Attributes["leaf"].Value;
                        listOfValues = XMLConfParser.ReadValues(_xmlConfPath, leaf);
                        foreach (string sval in listOfValues)
                        {
                            // Values that are not integers are skipped, so an entry such as "abc"
                            // denies nothing.
                            if (int.TryParse(sval, out intVal))
                                deniedValues.Add(intVal);
                        }
                    }
                }
            }


            string val;
            //create ordered list min -> max
            for (int i = min; i <= max; i++)
            {
                // Items run from min up to max inclusive, skipping denied values: with min=1,
                // max=5 and denied {3} the items are 1, 2, 4 and 5, each using the number's text
                // for all three fields. If min is greater than max no item is added.
                if (deniedValues.Contains(i) == false)
                {
                    //add value not denied
                    val = i.ToString();
                    p.AddListItem(val, val, val, false);
                }
            }
        }

        /// <summary>
        /// Parse the plugin type parameters
        /// </summary>
        private static void ParsePlugin(XmlNode parNode, Parameter p)
        {
            // Plugins are declared under the root element rather than under the parameter, so this
            // uses the static _rootNode set by ParseXMLParametersFile.
            XmlNode pluginsNode = _rootNode.SelectSingleNode("plugins");

            if (pluginsNode == null)
                throw new BTException("Node plugins not found");

            if (parNode.Attributes["plugin"] == null)
                throw new BTException("Parameter of type plugin without plugin ID definition");

            // The plugin attribute holds the id that must match a plugin entry's id.
            String value = parNode.Attributes["plugin"].Value;

            List<PluginParam> initializationParams = new List<PluginParam>();
            // The first three initialization parameters always come from the call settings; textId
            // true, for example, is passed as the text "True" produced by bool.ToString.
            initializationParams.Add(new PluginParam("langCode", "string", _langCode));
            initializationParams.Add(new PluginParam("textID", "bool", _textId.ToString()));
            initializationParams.Add(new PluginParam("logLevel", "int", _logLevel.ToString()));

            // Then each p element under an optional params child adds its key, type and inner text
            // in document order; every p needs key and type attributes.
            if (parNode.SelectSingleNode("params") != null)
            {
                foreach (XmlNode paramNode in parNode.SelectSingleNode("params").SelectNodes("p"))
                {
                    initializationParams.Add(new PluginParam(paramNode.Attributes["key"].Value, paramNode.Attributes["type"].Value, paramNode.InnerText));
                }
            }

            XmlNodeList plugins = pluginsNode.SelectNodes("plugin");
            foreach (XmlNode pluginNode in plugins)
            {
                // The first plugin with a matching id is used and the search stops; ids are
                // compared by exact, case-sensitive string equality.
                if (pluginNode.Attributes["id"].Value == value)
                {
                    String id = "", assembly = "", className = "";

                    if (pluginNode.Attributes["id"] != null)
                        id = pluginNode.Attributes["id"].Value;

                    if (pluginNode.Attributes["assembly"] != null)
                        assembly = pluginNode.Attributes["assembly"].Value;

                    if (pluginNode.Attributes["class"] != null)
                        className = pluginNode.Attributes["class"].Value;

                    // assembly and class default to empty strings when absent and are passed with
                    // the id to PluginManager.CreatePlugin together with the collected
                    // initialization parameters.
                    p.Plugin = PluginManager.CreatePlugin(new Model.Plugin(id, assembly, className), initializationParams);
                    break;
                }
            }

            // Reached with p.Plugin still null when no plugin entry matched or no plugin was
            // assigned, and reported with the requested id.
            if (p.Plugin == null)
            {
                throw new BTException("Plugin not found in the plugin list, id: " + value);
            }
        }





        /// <summary>
        /// Create the map of parameters groups defined by the leaf attribute
        /// </summary>
        /// <param name="e"></param>
        private static void CreateLeafParameterGroups(Entities e)
        {
            //crea dei gruppi di parametri
            System.Collections.IEnumerator pEnum = e.HParameter.Values.GetEnumerator();
            // First pass: every parameter whose Leaf is non-blank after trimming is added to the
            // group for that leaf name, in the enumeration order of the stored parameter values.
            while (pEnum.MoveNext())
            {
                Parameter p = pEnum.Current as Parameter;
                if (p.Leaf.Trim().Equals(String.Empty) == false)
                {
                    e.AddLeafParameter(p.Leaf, p);
                }
            }

            //orderna i gruppi per il progressivo
            pEnum.Reset();
            // Second pass over the same enumerator, rewound by Reset: for each grouped parameter
            // the list returned for its leaf is sorted in place by ascending Progr, so a group is
            // sorted once per member and ends in the same order each time.
            while(pEnum.MoveNext()){
                Parameter p = pEnum.Current as Parameter;
                if (p.Leaf.Trim().Equals(String.Empty) == false)
                {
                    List<Parameter> leafParams = e.GetLeafParameters(p.Leaf);
                    //Parent elements order
                    for (int i = 0; i < (leafParams.Count - 1); i++)
                    {
                        for (int j = i + 1; j < leafParams.Count; j++)
                        {
                            Parameter tmpPar = null;
                            // Exchange sort: each position i receives the smallest remaining
                            // Progr. For Progr 3, 1, 2, i=0 swaps with j=1 giving 1, 3, 2, then
                            // i=1 swaps with j=2 giving 1, 2, 3. Equal Progr values are never
                            // swapped.
                            if (leafParams[j].Progr < leafParams[i].Progr)
                            {
                                tmpPar = leafParams[j];
                                leafParams[j] = leafParams[i];
                                leafParams[i] = tmpPar;
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Parse the separators declaration in the XML file
        /// </summary>
        private static void ParseSeparator(Entities e, XmlDocument doc, XmlNode rootNode)
        {
            //Find the separator node
            XmlNode sepsNode = rootNode.SelectSingleNode("leaf-value-separators");
            // A leaf-value-separators node is required even when no separators are declared.
            if (sepsNode == null)
                throw new BTException("Node leaf-value-separators not found");

            //get the list of separator nodes
            XmlNodeList separators = sepsNode.SelectNodes("leaf-sep");
            string refLeaf;
            string separator;
            bool skipEmpty;

            //parse the separators
            foreach (XmlNode sepNode in separators)
            {
                // Both leaf and sep are required on every leaf-sep element.
                if (sepNode.Attributes["leaf"] != null)
                    refLeaf = sepNode.Attributes["leaf"].Value;
                else
                    throw new BTException("Leaf-sep node without leaf declaration");
                if (sepNode.Attributes["sep"] != null)
                    separator = sepNode.Attributes["sep"].Value;
                else
                    throw new BTException("Leaf-sep node without sep declaration");
                //optional attribute
                skipEmpty = false;
                // The optional flag is read from an attribute spelled skipEmtpy; when absent it
                // stays false, and bool.Parse throws on anything other than true or false.
                if (sepNode.Attributes["skipEmtpy"] != null)
                    skipEmpty = bool.Parse(sepNode.Attributes["skipEmtpy"].Value);

                // Separator and skip-empty flag are stored under the same leaf name used for the
                // parameter groups.
                e.AddLeafSeparator(refLeaf, separator);
                e.AddLeafSkipEmpty(refLeaf, skipEmpty);
            }
        }




        /// <summary>
        /// Parse the events declaration in the XML file
        /// </summary>
        private static void ParseEvents(Entities e, XmlDocument doc, XmlNode rootNode)
        {
            //Find the event node
            XmlNode eventsNode = rootNode.SelectSingleNode("event-declarations");
            // event-declarations must exist, even with no event children.
            if (eventsNode == null)
                throw new BTException("Node event-declarations not found");

            //Get the execution attributes
            if (eventsNode.Attributes["maxCycle"] != null)
                Event.MaxCycle = int.Parse(eventsNode.Attributes["maxCycle"].Value);

            //get the list of event nodes
            XmlNodeList eventNodes = eventsNode.SelectNodes("event");

            // The maxCycle value read above sets a static on Event, shared by every event and left
            // unchanged when the attribute is absent.
            Event ev;
            string conditionStr;
            //parse the events
            foreach (XmlNode eventNode in eventNodes)
            {
                // One new Event per element; attributes are read in this order and the first
                // missing required one among id, priority, origin, target, conditionOp and
                // conditionValue aborts the parse.
                ev = new Event();

                #region Parse the event attributes

                if (eventNode.Attributes["id"] != null)
                    ev.Id = eventNode.Attributes["id"].Value;
                else
                    throw new BTException("Event node without id declaration");
                // The id attribute selects the event kind, so id="hide-property" gives
                // hide_property; an unknown id yields undefined without an error.
                ev.Type = GetEventType(ev.Id);

                // priority must be an integer; it is the key OrderEventsByPriority uses once all
                // events are parsed.
                if (eventNode.Attributes["priority"] != null)
                    ev.Priority = int.Parse(eventNode.Attributes["priority"].Value);
                else
                    throw new BTException("Event node without priority declaration");

                if (eventNode.Attributes["origin"] != null)
                    ev.Origin = eventNode.Attributes["origin"].Value;
                else
                    throw new BTException("Event node without origin declaration");

                // onlyOnInit defaults to false and recursive to true when the attributes are
                // absent.
                ev.OnlyOnInit = false;
                if (eventNode.Attributes["onlyOnInit"] != null)
                    ev.OnlyOnInit = bool.Parse(eventNode.Attributes["onlyOnInit"].Value);

                ev.Recursive = true;
                if (eventNode.Attributes["recursive"] != null)
                    ev.Recursive = bool.Parse(eventNode.Attributes["recursive"].Value);

                if (eventNode.Attributes["target"] != null)
                    ev.Target = eventNode.Attributes["target"].Value;
                else
                    throw new BTException("Event node without target declaration");

                conditionStr = "";
                if (eventNode.Attributes["conditionOp"] != null)
                    conditionStr = eventNode.Attributes["conditionOp"].Value;
                else
                    throw new BTException("Event node without conditionOp declaration");
                // An unrecognized operator text becomes Undefined; it is not rejected here.
                ev.CondOperator = GetConditionOperator(conditionStr);

                if (eventNode.Attributes["conditionValue"] != null)
                    ev.ConditionValue = eventNode.Attributes["conditionValue"].Value;
                else
                    throw new BTException("Event node without conditionValue declaration");

                // targetValue is optional except for set-property-value events, which the check
                // just below enforces.
                if (eventNode.Attributes["targetValue"] != null)
                    ev.TargetValue = eventNode.Attributes["targetValue"].Value;

                if (CheckTargetValueRequired(ev) == false)
                    throw new BTException("Target-Value required for '" + ev.Type.ToString() + "' event.");

                // targetLocalize keeps the Event default when absent.
                if (eventNode.Attributes["targetLocalize"] != null)
                    ev.TargetLocalize = bool.Parse(eventNode.Attributes["targetLocalize"].Value);
                #endregion



                e.AddEvent(ev);
            }
        }


        /// <summary>
        /// Maps an operator symbol or keyword to ConditionOperator by exact match, so "&gt;=" gives
        /// GreaterEqualThan and "startWith" gives StartWith; anything else gives Undefined. In the
        /// XML file the &lt; of "&lt;" and "&lt;=" must be written as &amp;lt; inside an attribute,
        /// and the parser hands back the unescaped text compared here.
        /// </summary>
        private static ConditionOperator GetConditionOperator(string condOpStr)
        {
            ConditionOperator condOp = ConditionOperator.Undefined;

            switch (condOpStr)
            {
                case "=":
                    condOp = ConditionOperator.Equal;
                    break;
                case "!=":
                    condOp = ConditionOperator.NotEqual;
                    break;
                case ">":
                    condOp = ConditionOperator.GreaterThan;
                    break;
                case "<":
                    condOp = ConditionOperator.LessThan;
                    break;
                case ">=":
                    condOp = ConditionOperator.GreaterEqualThan;
                    break;
                case "<=":
                    condOp = ConditionOperator.LessEqualThan;
                    break;
                case "in":
                    condOp = ConditionOperator.In;
                    break;
                case "contains":
                    condOp = ConditionOperator.ContainsStr;
                    break;
                case "startWith":
                    condOp = ConditionOperator.StartWith;
                    break;
                case "endWith":
                    condOp = ConditionOperator.EndWith;
                    break;
                default:
                    condOp = ConditionOperator.Undefined;
                    break;
            }
            return condOp;
        }


        /// <summary>
        /// Returns false only for a set_property_value event whose TargetValue is empty or
        /// whitespace, such as targetValue="  "; every other event type passes whatever its target
        /// value is.
        /// </summary>
        private static Boolean CheckTargetValueRequired(Event e)
        {
            if (e.Type == EventType.set_property_value
                && e.TargetValue.Trim().Equals(String.Empty))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Translates the hyphenated event id to EventType by exact match, so "reset-to-default"
        /// gives reset_to_default; any other id gives undefined.
        /// </summary>
        private static EventType GetEventType(string id)
        {
            EventType evT = EventType.undefined;

            switch (id)
            {
                case "enable-property":
                    evT = EventType.enable_property;
                    break;
                case "disable-property":
                    evT = EventType.disable_property;
                    break;
                case "hide-property":
                    evT = EventType.hide_property;
                    break;
                case "show-property":
                    evT = EventType.show_property;
                    break;
                case "set-property-value":
                    evT = EventType.set_property_value;
                    break;
                case "reset-to-default":
                    evT = EventType.reset_to_default;
                    break;
                default:
                    evT = EventType.undefined;
                    break;
            }

            return evT;
        }


        /// <summary>
        /// Parse the images declaration in the XML file
        /// </summary>
        private static void ParseImages(Entities e, XmlDocument doc, XmlNode rootNode)
        {
            //Find the image node
            XmlNode imgsNode = rootNode.SelectSingleNode("images");
            // images must exist even if empty; images are registered in the shared
            // PGImagesContainer.container rather than in the Entities model.
            if (imgsNode == null)
                throw new BTException("Node images not found");

            string generalPath = "";
            // The path attribute of images is the fallback folder for image elements without their
            // own path.
            if (imgsNode.Attributes["path"] != null)
                generalPath = imgsNode.Attributes["path"].Value;

            //get the list of image nodes
            XmlNodeList imgNodes = imgsNode.SelectNodes("image");
            string id, path, name;
            //parse the images
            foreach (XmlNode imgNode in imgNodes)
            {
                // Reset for each image so a missing attribute yields an empty string rather than
                // the previous image's value.
                id = "";
                path = "";
                name = "";
                if (imgNode.Attributes["id"] != null)
                    id = imgNode.Attributes["id"].Value;
                if (imgNode.Attributes["path"] != null)
                    path = imgNode.Attributes["path"].Value;
                if (imgNode.Attributes["name"] != null)
                    name = imgNode.Attributes["name"].Value;

                // A path that is blank after trimming takes the general path: with images
                // path="img" and an image whose path is "", the image is added with path "img".
                if (path.Trim().Equals(String.Empty))
                    path = generalPath;
                //store the new image
                PGImagesContainer.container.AddImage(id, path, name);
            }
        }
    }
}
