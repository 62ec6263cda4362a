using System;
using System.Collections.Generic;
using CalraVia.GUI.CommonComponents.Plugins;
using calravia.common.GeneralParameters.Gui.PropGrid.Converter;
using calravia.common.GeneralParameters.Utility;
using calravia.common.GeneralParameters.Internationalization;

namespace calravia.common.GeneralParameters.Model {
    /// <summary>
    /// One configuration setting: its type, default, required flag, list choices, XML leaf and
    /// optional uniqueness constraint. Value normalises numeric input and records changes in
    /// RunEvent.
    /// </summary>
    internal class Parameter
    {
        /// <summary>
        /// Metodo per contare quanti parametri di configurazione abbiamo. Utilizzato per l'ordinamento nella PropertyGrid
        /// </summary>
        /// <returns>Numero intero del numero di parametri</returns>
        private static int GetNextID()
        {
            // The counter is static and shared by every Parameter. It is incremented before it is
            // returned, so the first parameter created gets 1 and later ones follow in creation
            // order.
            return ++parameterCounter;
        }

        /// <summary>
        /// Attributo di classe per contare il numero di parametri
        /// </summary>
        private static int parameterCounter = 0;

        /// <summary>
        /// Attributo di istanza di ogni parametro usato per l'ordinamento
        /// </summary>
        private int progr = -1;

        /// <summary>
        /// Attributo di istanza di ogni parametro contenente l'id del parametro
        /// </summary>
        private string id = "";

        public string Id {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Attributo di istanza di ogni parametro contenente la categoria a cui appartiene
        /// </summary>
        private string idCat = "";

        public string IdCat {
            get { return idCat; }
            set { idCat = value; }
        }

        /// <summary>
        /// Attributo di istanza di ogni parametro contenente il valore obbligatorietà del parametro
        /// </summary>
        private bool mandatory = false;

        public bool Mandatory {
            get { return mandatory; }
            set { mandatory = value; }
        }

        /// <summary>
        /// Attributo di istanza di ogni parametro contenente il tipo del parametro
        /// </summary>
        private ParameterType type;

        internal ParameterType Type {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Attributo di istanza di ogni parametro contenente l'espressione regolare che serve per validare il suo valore
        /// </summary>
        private string regExp = "";

        public string RegExp {
            get { return regExp; }
            set { regExp = value; }
        }

        /// <summary>
        /// Tag che identifica la stringa localizzabile che conterrà la descrizione del parametro.
        /// </summary>
        private string tag = "";

        public string Tag {
            get { return tag; }
            set { tag = value; }
        }

        /// <summary>
        /// Valore che identifica il default dal parametro
        /// </summary>
        private string defaultValue = "";

        public string DefaultValue {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        /// <summary>
        /// Navigazione all'interno del file XML
        /// </summary>
        private string leaf = "";

        public string Leaf {
            get { return leaf; }
            set { leaf = value; }
        }

        /// <summary>
        /// Gamma di valori utilizzabili in caso di parametro di tipo Range
        /// </summary>
        private Range range;

        internal Range Range {
            get { return range; }
            set { range = value; }
        }

        /// <summary>
        /// Tag utilizzato per la localizzazione dei messaggi di errore
        /// </summary>
        private string tagComm = "";

        /// <summary>
        /// Flag che indica che il parametro è di sola lettura e quindi non modificabile
        /// </summary>
        private bool readOnly = false;

        /// <summary>
        /// Utilizzati in caso di tipo lista di selezione.
        /// </summary>
        private List<ListItem> list = new List<ListItem>();
    
        /// <summary>
        /// Utilizzato in caso di tipo lista di immagini.
        /// contient, le path di chaque images
        /// </summary>
        private List<String> idImgList = new List<String>();

        /// <summary>
        /// Valore utilizzato di default in caso di fallimento della validazione della regExp
        /// </summary>
        public static string DefaultRegExpErrMsg = "err.regExp.default";

        /// <summary>
        /// Messaggio da visualizzare in caso di fallimento della validazione della regExp
        /// </summary>
        private string regExpMsg = "";

        public string RegExpMsg {
            get { return regExpMsg; }
            set { regExpMsg = value; }
        }

        /// <summary>
        /// Attributo per gestire il valore del parametro in modo da effettuare alcuni controlli.
        /// </summary>
        private string value = "";

        protected string uniqueConstraint = string.Empty;

        public string UniqueConstraint {
            get { return uniqueConstraint; }
            set { uniqueConstraint = value; }
        }

        /// <summary>
        /// Attributo di istanza che ci dice se un determinato evento è stato scatenato.
        /// </summary>
        private bool runEvent = false;

        /// <summary>
        /// variable holding the plugin entry point for a parameter to be used in the shell gui
        /// </summary>
        private PluginsUtility pluginsUtility = null;

        /// <summary>
        /// Costruttore senza parametri che assegna il progressivo del parametro
        /// </summary>
        public Parameter() {
            // Each new instance takes the next progressive number, so Progr follows construction
            // order. This order is used to sort parameters in the PropertyGrid.
            SetProgr();
        }

        /// <summary>
        /// Metodo per impostare il range di una parametro di tipo Range
        /// </summary>
        /// <param name="min">Valore minimo in una gamma</param>
        /// <param name="max">Valore massimo in una gamma</param>
        public void SetRange(int min, int max) {
            // Replaces any earlier range. The bounds are stored exactly as passed.
            range = new Range(min, max);
        }

        /// <summary>
        /// Metodo per aggiungere elementi alla lista di un parametro
        /// </summary>
        /// <param name="tag">Tag utilizzato per la localizzazione stringhe</param>
        /// <param name="value">Valore dell'elemento della lista di scelta</param>
        /// <param name="localizable">Utilizzato per indicare se il valore da aggiungere è una stringa localizzabile</param>
        public void AddListItem(string tag, string value, bool localizable) {
            ListItem item = new ListItem(tag, value, localizable);
            // This overload localizes the item's text at once from its tag. The four-argument
            // overload below takes the text as given and does not call Localize.
            item.Localize();
            List.Add(item);
        }

        public void AddListItem(string tag, string text, string value, bool localizable) {
            ListItem item = new ListItem(tag, text, value, localizable);
            List.Add(item);
        }

        /// <summary>
        /// Metodo per ottenere il progressivo di un parametro
        /// </summary>
        public void SetProgr() {
            progr = GetNextID();
        }


        public string GetDescription() {
            // The description is looked up from the tag on every call, so it follows the resource
            // manager's current culture.
            return Localize.RM.GetString(tag);
        }

        public string GetComment() {
            return Localize.RM.GetString(tagComm);
        }

        #region proprietà

        public bool RunEvent {
            get { return runEvent; }
            set { runEvent = value; }
        }

        [System.ComponentModel.TypeConverterAttribute(typeof(GenParsConverter))]
        public string Value {
            get {
                return value;
            }
            set {

                // A blank or whitespace-only value on an optional parameter is stored as given and
                // the setter returns. That skips the uniqueness check, numeric normalisation and
                // the RunEvent flag.
                if ((value.Trim().Equals("")) && (!Mandatory)) {
                    //valore non obbligatorio e nuovo valore nullo o vuoto, non verificare scrivere e uscire
                    this.value = value;
                    return;
                }

                //verifico che sia unico
                if (IsUnique && !UniqueConstraintValidator.Instance.CheckUnique(UniqueConstraint, Id, value)) {
                    return;
                }

                string v = value;
                switch (type) {
                    case ParameterType.Int:
                        // Int and NumericRange values are normalised through int.Parse, so "007"
                        // is stored as "7". Text that is not a number, or that falls outside the
                        // Int32 range, throws before the field is written, and the old value is
                        // kept.
                        v = int.Parse(value).ToString();
                        break;
                    case ParameterType.NumericRange:
                        v = int.Parse(value).ToString();
                        break;
                    case ParameterType.Undefined:
                        break;
                    case ParameterType.AlphaRange:
                        break;
                    default:
                        break;
                }
                // The comparison uses the raw new value, before normalisation, and is made only
                // once the value has parsed. So on an Int parameter, "007" replacing "7" still
                // sets RunEvent. The setter only ever sets the flag, never clears it.
                if (!this.value.Equals(value))
                    RunEvent = true;
                this.value = v;
            }
        }

        /// <summary>
        /// A parameter counts as unique only when UniqueConstraint is non-empty. The constraint
        /// name and Id are passed to the validator with the new value.
        /// </summary>
        public bool IsUnique {
            get {
                if (uniqueConstraint.Equals(string.Empty))
                    return false;
                return true;
            }
        }

        public string TagComm {
            get { return tagComm; }
            set { tagComm = value; }
        }

        public bool ReadOnly {
            get { return readOnly; }
            set { readOnly = value; }
        }

        internal List<ListItem> List {
            get { return list; }
            set { list = value; }
        }

        public int Progr {
            get { return progr; }
            set { progr = value; }
        }

        public List<String> IdImgList {
            get { return idImgList; }
            set { idImgList = value; }
        }

        public PluginsUtility Plugin
        {
            get
            {
                return pluginsUtility;
            }
            set
            {
                pluginsUtility = value;
            }
        }

        #endregion
   }


    internal class Range
    {
        private int min;
        private int max;

        public int Min
        {
            get { return min; }
            set { min = value; }
        }

        public int Max
        {
            get { return max; }
            set { max = value; }
        }

        public Range()
        {
            min = 0;
            max = 0;
        }

        public Range(int min, int max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
