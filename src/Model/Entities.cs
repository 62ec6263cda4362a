using System;
using System.Collections.Generic;
using System.Collections;
using calravia.common.GeneralParameters.Utility;

namespace calravia.common.GeneralParameters.Model {
    /// <summary>
    /// This is the main model class, It is a singleton and it contains
    /// information about the set of categories, parameters and events
    /// </summary>
    class Entities {
        public static Entities model = new Entities();

        /// <summary>
        /// Contains the hashtable of categories, where the key is the category's id and the value
        /// is the category itself
        /// </summary>
        private Hashtable hCategory = new Hashtable();
        /// <summary>
        /// Contains the hashtable of parameters, where the key is the parameter's id and the value
        /// is the parameter itself
        /// </summary>
        private Hashtable hParameter = new Hashtable();
        /// <summary>
        /// Contains the set of events
        /// </summary>
        private List<Event> eventsList = new List<Event>();

        private Category rootCat;

        public Hashtable HCategory {
            get {
                return hCategory;
            }
            set {
                hCategory = value;
            }
        }

        public Hashtable HParameter {
            get {
                return hParameter;
            }
            set {
                hParameter = value;
            }
        }

        /// <summary>
        /// The leaf tables are keyed by leaf name. The separator and skip-empty settings keep the
        /// first value given for a leaf, and a repeated value is refused.
        /// </summary>
        private Hashtable hLeafSeparator = new Hashtable();
        private Hashtable hLeafSkipEmpty = new Hashtable();
        private Hashtable hLeafParameters = new Hashtable();

        internal Category RootCat {
            get {
                return rootCat;
            }
            set {
                rootCat = value;
            }
        }

        /// <summary>
        /// Add a Category checking the id correctness. The id must not
        /// already exists
        /// </summary>
        /// <param name="id">Id of the category</param>
        /// <param name="c">Category</param>
        /// <returns>true if the category has benn successfully added
        /// false otherwise</returns>
        public bool AddCategory(string id, Category c) {
            // The id passed is the key, and it can differ from c.Id because nothing checks it.
            if (hCategory.ContainsKey(id))
                return false;
            hCategory.Add(id, c);
            return true;
        }

        /// <summary>
        /// Add a parameter checking the id correctness. The id must not
        /// already exists
        /// </summary>
        /// <param name="id">Id of the parameter</param>
        /// <param name="p">Parameter</param>
        /// <returns>true if the parameter has benn successfully added
        /// false otherwise</returns>
        public bool AddParameter(string id, Parameter p) {
            if(hParameter.ContainsKey(id))
                return false;
            hParameter.Add(id, p);
            return true;
        }

        /// <summary>
        /// Get the category with the specified id
        /// </summary>
        /// <param name="id">The id of the category</param>
        /// <returns>Returns the requested category if it exists,
        /// null otherwise</returns>
        public Category GetCategory(string id) {
            if (hCategory.ContainsKey(id))
                return (Category)hCategory[id];
            else
                return null;
        }

        /// <summary>
        /// Get the parameter with the specified id
        /// </summary>
        /// <param name="id">The id of the parameter</param>
        /// <returns>Returns the specified parameter if it exists,
        /// null otherwise</returns>
        public Parameter GetParameter(string id) {
            if (hParameter.ContainsKey(id))
                return (Parameter)hParameter[id];
            else
                return null;
        }

        public bool AddLeafSeparator(string leaf, string sep) {
            if (hLeafSeparator.ContainsKey(leaf))
                return false;

            hLeafSeparator.Add(leaf, sep);

            return true;
        }
        public bool AddLeafSkipEmpty(string leaf, bool value) {
            if (hLeafSkipEmpty.ContainsKey(leaf))
                    return false;

            hLeafSkipEmpty.Add(leaf, value);

            return true;
        }
        /// <summary>
        /// Get the separator of the current leaf
        /// </summary>
        /// <param name="leaf">Leaf's name</param>
        /// <returns>The string containing the separator or "" if leaf doesn't exist</returns>
        public string GetSeparator(string leaf) {
            if (!hLeafSeparator.ContainsKey(leaf))
                return "";

            return (string)hLeafSeparator[leaf];
        }
        /// <summary>
        /// Get Empty policy of the current leaf
        /// </summary>
        /// <param name="leaf">Leaf's name</param>
        /// <returns>False by default or the specified value</returns>
        public bool GetLeafSkipEmpty(string leaf) {
            // A leaf with no setting does not skip empty values.
            if (!hLeafSkipEmpty.ContainsKey(leaf))
                return false;

            return ((bool)hLeafSkipEmpty[leaf]);
        }

        /// <summary>
        /// Add a parameter under a specific leaf category
        /// </summary>
        /// <param name="leaf">Leaf's name</param>
        /// <param name="p">Parameter to be added</param>
        /// <returns>True if it has been added, false otherwise</returns>
        public bool AddLeafParameter(string leaf, Parameter p) {
            // The list for a leaf is made on first use, so a leaf name can show up in GetAllLeaf
            // only after a parameter is added to it.
            if (!hLeafParameters.ContainsKey(leaf)) {
                hLeafParameters.Add(leaf, new List<Parameter>());
            }

            if (((List<Parameter>)hLeafParameters[leaf]).Contains(p))
                return false;

            ((List<Parameter>)hLeafParameters[leaf]).Add(p);
            return true;
        }
        /// <summary>
        /// Get the leaf's params
        /// </summary>
        /// <param name="leaf">Leaf's name</param>
        /// <returns>List of params</returns>
        public List<Parameter> GetLeafParameters(string leaf) {
            if (hLeafParameters.Contains(leaf))
                return (List<Parameter>)hLeafParameters[leaf];
            else
                return new List<Parameter>();
        }
        /// <summary>
        /// Get the complete list of leaf names, for wich params have been specified
        /// </summary>
        /// <returns>The list of the leaf names</returns>
        public List<string> GetAllLeaf() {
            List<string> l = new List<string>();

            // Hashtable order is arbitrary, so the leaf names come back in no fixed order.
            System.Collections.IEnumerator e = hLeafParameters.Keys.GetEnumerator();
            while (e.MoveNext())
                l.Add((string)e.Current);
            return l;
        }

        /// <summary>
        /// Get/set the list of events
        /// </summary>
        internal List<Event> EventsList {
            get {
                return eventsList;
            }
            set {
                eventsList = value;
            }
        }

        /// <summary>
        /// Add an event to the event's list
        /// </summary>
        /// <param name="e">Event to be added</param>
        public void AddEvent(Event e) {
            if (eventsList.Contains(e))
                return;
            eventsList.Add(e);
        }
        /// <summary>
        /// Reorder the event's list based on event's priority field. This method
        /// must be called when the events are setup by the model builder.
        /// </summary>
        public void OrderEventsByPriority() {
            // An exchange sort into ascending priority. It is not stable, so events with equal
            // priority can change their relative order. Example: priorities [3,1,2] become [1,3,2]
            // and then [1,2,3].
            for (int i = 0; i < eventsList.Count - 1; i++)
                for (int j = i + 1; j < eventsList.Count; j++) {
                    if (eventsList[j].Priority < eventsList[i].Priority) {
                        Event e = eventsList[i];
                        eventsList[i] = eventsList[j];
                        eventsList[j] = e;
                    }
                }
        }

        public static void Init() {
            model = new Entities();
        }

        public static void ClearAll() {
            model = new Entities();
        }
    }

    
}
