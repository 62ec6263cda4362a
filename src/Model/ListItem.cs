using System.Text;
using calravia.common.GeneralParameters.Internationalization;

namespace calravia.common.GeneralParameters.Model
{
    /// <summary>
    /// This class represent an item to be inserted in the list
    /// attribute of the parameter
    /// </summary>
    class ListItem
    {
        private string tag = "";
        private string text = "";
        private string value = "";
        /// <summary>
        /// Items are localizable by default, so Localize() overwrites Text unless localizable is
        /// turned off.
        /// </summary>
        private bool localizable = true;

        /// <summary>
        /// Get/Set the item's tag
        /// </summary>
        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }
        /// <summary>
        /// Get/Set the item's text
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Get/Set item's value
        /// </summary>
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Get/Set if this item is localizable or not.
        /// </summary>
        public bool Localizable
        {
            get { return localizable; }
            set { localizable = value; }
        }

        /// <summary>
        /// Default ListItem's constructor
        /// </summary>
        public ListItem() {}

        /// <summary>
        /// Create a ListItem and specify its properties
        /// </summary>
        /// <param name="tag">Item's tag</param>
        /// <param name="text">Item's text</param>
        /// <param name="value">Item's value</param>
        public ListItem(string tag, string text, string value)
        {
            this.tag = tag;
            this.text = text;
            this.value = value;
        }

        /// <summary>
        /// Create a ListItem and specify its properties along
        /// with the localization policy
        /// </summary>
        /// <param name="tag">Item's tag</param>
        /// <param name="value">Item's value</param>
        /// <param name="localizable">If true the item must be localized</param>
        public ListItem(string tag, string value, bool localizable)
        {
            this.tag = tag;
            this.value = value;
            this.localizable = localizable;
        }

        /// <summary>
        /// Create a ListItem and specify its properties along
        /// with the localization policy
        /// </summary>
        /// <param name="tag">Item's tag</param>
        /// <param name="text">Item's text</param>
        /// <param name="value">Item's value</param>
        /// <param name="localizable">If true the item must be localized</param>
        public ListItem(string tag, string text, string value, bool localizable)
        {
            this.tag = tag;
            this.text = text;
            this.value = value;
            this.localizable = localizable;
        }

        /// <summary>
        /// This method assigns the localized value to the item
        /// if this item is localizable
        /// </summary>
        public void Localize()
        {
            // The nested namespace Internationalization must be named in full because this
            // method's name hides the Localize class.
            if (localizable)
                text = Internationalization.Localize.RM.GetString(tag);
        }
    }
}
