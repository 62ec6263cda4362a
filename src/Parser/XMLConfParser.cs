using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security.Permissions;
using System.Xml;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.Gui.PropGrid;
using CalraVia.Core.Exceptions;
using calravia.common.GeneralParameters.Internationalization;

namespace calravia.common.GeneralParameters.Parser {
    internal class XMLConfParser {


        /// <summary>
        /// Metodo per fare il parsing del file xml utilizzato dal configuratore.
        /// Effettua la scrittura nel file xml dei valori dei parametri configurati.
        /// Utilizzato nel momento in cui si vuole effettuare un passaggio di stadio nella configurazione.
        /// Gli argomenti passati in input sono il nome del file xml e le entità con i parametri configurati in modo
        /// da salvare sul file xml i nuovi valori.
        /// </summary>
        /// <param name="xmlFileName">Nome del file xml del configuratore</param>
        /// <param name="e">Entità con i parametri configurati da scrivere nel file xml</param>
        public static void SaveAll(string xmlFileName, Entities e) {
            // With no leaves there is nothing to write and the file is left untouched.
            List<string> leafs = e.GetAllLeaf();
            if (leafs.Count <= 0)
                return ;

            foreach (string leaf in leafs) {

                List<Parameter> parameters = e.GetLeafParameters(leaf);
                if (parameters.Count <= 0)
                    continue;

                // A leaf bound to a single parameter is written as-is, with no separator.
                if (parameters.Count == 1)
                    SetLeaf(xmlFileName, leaf, parameters[0].Value);

                if (parameters.Count > 1) {
                    string str = "";

                    string separator = e.GetSeparator(leaf);
                    // A leaf shared by several parameters must have a separator. A whitespace-only
                    // separator counts as missing.
                    if (separator.Trim().Equals("")) {
                        throw new BTException("Leaf separator not found: " + leaf);
                    }

                    bool leafSkipEmpty = e.GetLeafSkipEmpty(leaf);
                    bool first = true;
                    List<Parameter> actives = new List<Parameter>();
                    int lastValued = parameters.FindLastIndex(p => !p.Value.Trim().Equals(""));
                    foreach (Parameter p in parameters) {
                      
                        // With skip-empty, the blank values after the last non-blank one are left
                        // out, so that every value keeps its place when read back. With ";" and
                        // the values "a", "", "c", "", the node gets "a;;c". Without skip-empty it
                        // gets "a;;c;".
                        if (parameters.IndexOf(p) <= lastValued || !leafSkipEmpty)
                            actives.Add(p);

                    }
                    foreach (Parameter p in actives) { 
                        if (!first)
                            str += separator;
                        str += p.Value;
                        first = false;
                    }
                    // SetLeaf loads and saves the whole file, so the file is rewritten once per
                    // leaf.
                    SetLeaf(xmlFileName, leaf, str);
                }
            }

        }
                
        /// <summary>
        /// Metodo per fare il parsing del file xml utilizzato dal configuratore.
        /// Effettua la lettura dei valori dei parametri configurati da xml e li scrive nella nuova lista di parametri.
        /// Utilizzato nel momento in cui si vuole effettuare un passaggio di stadio nella configurazione.
        /// Gli argomenti passati in input sono il nome del file xml e le entità con i parametri configurati in modo
        /// da salvare nei parametri i valori letti.
        /// </summary>
        /// <param name="xmlFileName">Nome del file xml del configuratore</param>
        /// <param name="e">Entità con all'interno i parametri di ogni categoria in modo
        /// da salvare sui parametri.</param>
        public static void ReadAll(string xmlFileName, Entities e) {

            List<string> leafs = e.GetAllLeaf();
            if (leafs.Count <= 0)
                return;

            foreach (string leaf in leafs) {

                List<Parameter> parameters = e.GetLeafParameters(leaf);
                if (parameters.Count <= 0)
                    continue;

                if (parameters.Count == 1) {
                    string pValue = ReadLeaf(xmlFileName, leaf);
                    // An empty node leaves the parameter's current value, such as its default,
                    // unchanged.
                    if (!pValue.Trim().Equals("")) 
                        parameters[0].Value = pValue;
                }
                if (parameters.Count > 1) {
                    string str = ReadLeaf(xmlFileName, leaf);
                    if (!str.Trim().Equals("")) {
                        string separator = e.GetSeparator(leaf);
                        if (separator.Trim().Equals("")) {
                            throw new BTException("Leaf separator not found: " + leaf);
                        }
                        // Only the first character of the separator is used for splitting, and
                        // empty pieces are kept. "a;;c" gives three values, assigned to the
                        // parameters in list order. There are at most as many pieces as
                        // parameters: the last one keeps the rest, separators included.
                        string[] values = str.Split(new char[] { separator[0] }, parameters.Count);
                        for (int i = 0; i < values.Length; i++)
                            parameters[i].Value = values[i];
                    }
                }
            }
        }


        public static void SetLeaf(string xmlFileName, string leaf, string value) {
            if (!File.Exists(xmlFileName))
                throw new BTException(Localize.RM.GetString("err.confXMLNotFound"));
            if (value == null)
                throw new BTException(Localize.RM.GetString("err.confNullValue"));
            try {
                XmlDocument xmlDoc = new XmlDocument();

                using (XmlTextReader xmlReader = new XmlTextReader(xmlFileName)) {
                    // With no resolver, external DTDs and entities are not fetched while loading.
                    xmlReader.XmlResolver = null;
                    xmlDoc.Load(xmlReader);
                }
                // The leaf string is an XPath expression evaluated from the document root. Only
                // the first matching node is updated.
                XmlNode currentNode = xmlDoc.SelectSingleNode(leaf);
                if (currentNode == null) {
                    throw new BTException("Leaf node not founf: " + leaf);
				} else {
                    currentNode.InnerText = value;
                }
                xmlDoc.Save(xmlFileName);
            } catch (Exception e) {
                throw new BTException(Localize.RM.GetString("err.confXMLParsingError") + "\n" +
                                     Localize.RM.GetString("err.exceptionMsg") +
                                     e.Message);
            }
        }

		public static List<string> ReadValues(string xmlFileName, string path){
			List<string> result = new List<string>();
            XmlDocument xmlDoc = new XmlDocument();

            using (XmlTextReader xmlReader = new XmlTextReader(xmlFileName))
            {
                xmlReader.XmlResolver = null;
                xmlDoc.Load(xmlReader);
            }
            // Returns the untrimmed text of every node that matches, or an empty list when none
            // match. Unlike ReadLeaf and SetLeaf, this method does not check that the file exists
            // first.
            XmlNodeList currentList = xmlDoc.SelectNodes(path);
		
			foreach(XmlNode node in currentList){
				if (node!=null){
					result.Add(node.InnerText);
				}
			}
			return result;
		}
		
        public static string ReadLeaf(string xmlFileName, string leaf) {
            if (!File.Exists(xmlFileName))
                throw new BTException(Localize.RM.GetString("err.confXMLNotFound"));
            string result = "";
            try {
                XmlDocument xmlDoc = new XmlDocument();

                using (XmlTextReader xmlReader = new XmlTextReader(xmlFileName))
                {
                    xmlReader.XmlResolver = null;
                    xmlDoc.Load(xmlReader);
                }
                XmlNode currentNode = xmlDoc.SelectSingleNode(leaf);
                if (currentNode == null) {
                    // A missing leaf is added, empty, under its parent node, so that the parameter
                    // keeps its value and SetLeaf can write the leaf later.
                    int cut = leaf.LastIndexOf('/');
                    XmlElement currentElement = xmlDoc.CreateElement(leaf.Substring(cut + 1));
                    XmlNode nodeToAppend = xmlDoc.SelectSingleNode(leaf.Substring(0, cut));
                    nodeToAppend.AppendChild(currentElement );
                    currentNode = xmlDoc.SelectSingleNode(leaf);
                    xmlDoc.Save(xmlFileName);
                }
                // The result is trimmed, so surrounding whitespace in the node never reaches the
                // parameter.
                result = currentNode.InnerText.Trim();
            } catch (Exception e) {
                throw new BTException(Localize.RM.GetString("err.confXMLParsingError") + "\n" +
                                     Localize.RM.GetString("err.exceptionMsg") +
                                     e.Message);
            }
            return result;
        }
    }
}
