/*
 * Translates a parameter's stored value to and from the text shown in the property grid. The Type
 * of the Parameter being edited chooses the mapping. Free-form types pass through untouched. List
 * and NumericList map between an item's Value and its Text, and TagList maps between Value and the
 * localized resource named by the item's Tag. For the three list kinds the grid gets a drop-down
 * whose entries are the stored Values; each entry is shown through ConvertTo and mapped back
 * through ConvertFrom when picked.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.ComponentModel;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.Internationalization;

namespace calravia.common.GeneralParameters.Gui.PropGrid.Converter
{
    public class GenParsConverter:TypeConverter
    {
        /// <summary>
        /// Returning true for any source type means every edited value is routed through
        /// ConvertFrom, whatever its type.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            //Se passiamo da tipo da stringa da visualizzare a stringa
            //selezionata correttamente
            return true;
        }

        /// <summary>
        /// Turns the text the user entered or picked back into the value stored in the parameter.
        /// When nothing matches, the incoming value is returned as it came.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The grid item must be a Parameter, since its Type is read right away to pick the
            // mapping.
            Parameter par = context.Instance as Parameter;
            object returnValue=value;
            // Free-form types keep the entered value as is. A Type not named in any branch also
            // reaches the final return unchanged.
            if ((par.Type==ParameterType.String)||
                (par.Type==ParameterType.Ip)||
                (par.Type==ParameterType.Int)||
                (par.Type==ParameterType.Float)||
                (par.Type==ParameterType.Plugin)||
                (par.Type==ParameterType.PwdOpen)||
                (par.Type==ParameterType.Undefined)||
                (par.Type == ParameterType.Date) ||
                (par.Type == ParameterType.DateTime) ||
                (par.Type == ParameterType.Time) ||
                (par.Type == ParameterType.AlphaRange) || 
                (par.Type == ParameterType.NumericRange))
            {
                return returnValue;
            }
            else if (par.Type == ParameterType.TagList)
            {
                string val = value.ToString();
                // Each item's Tag is looked up in the resource manager, and the first item whose
                // localized text equals the shown text gives its Value. For example, if an item's
                // tag resolves to "Off" and the user picks "Off", that item's Value is stored.
                // With duplicate texts, the earliest item wins because of the break.
                foreach (ListItem li in par.List)
                {
                    if (val.Equals(Localize.RM.GetString(li.Tag)))
                    {
                        returnValue = li.Value;
                        break;
                    }
                }
                return returnValue;
            }
            else if ((par.Type == ParameterType.NumericList) || (par.Type == ParameterType.List))
            {
                // Plain lists match the shown text against each item's Text, exactly and
                // case-sensitively, and return the first matching item's Value.
                foreach (ListItem li in par.List)
                {
                    if (value.ToString().Equals(li.Text))
                    {
                        returnValue = li.Value;
                        break;
                    }
                }
                return returnValue;
            }
            return returnValue;
        }

        /// <summary>
        /// Any destination type is accepted, but ConvertTo always answers with a string.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        /// <summary>
        /// Maps a stored value to its display text; a null value is read as an empty string.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            string returnValue = string.Empty;
            if (value != null)
            {
                returnValue = value.ToString();
            }

            Parameter par = context.Instance as Parameter;


            // Free-form types are shown as the value's own text.
            if ((par.Type==ParameterType.String)||
                (par.Type==ParameterType.Ip)||
                (par.Type==ParameterType.Int)||
                (par.Type==ParameterType.Float)||
                (par.Type==ParameterType.Plugin)||
                (par.Type==ParameterType.PwdOpen)||
                (par.Type==ParameterType.Undefined)||
                (par.Type == ParameterType.Date) ||
                (par.Type == ParameterType.DateTime) ||
                (par.Type == ParameterType.Time) ||
                (par.Type == ParameterType.AlphaRange) ||
                (par.Type == ParameterType.NumericRange))
            {
                return returnValue;
            }
            else if (par.Type == ParameterType.TagList)
            {
                //Verifico se si hanno dei resource in configurazione
                foreach (ListItem li in par.List)
                {
                    // Stored values and item values are compared as strings, so 5 and "5" match; a
                    // null value is compared as the empty string.
                    if (returnValue.Equals(li.Value.ToString()))
                    {
                        //Viene eseguito la ricerca della resource associata al tag dal ResourceManager
                        returnValue = Localize.RM.GetString(li.Tag);
                        break;
                    }
                }
                return returnValue;
            }
            else if ((par.Type == ParameterType.NumericList) || (par.Type == ParameterType.List))
            {
                // For plain lists the first item whose Value text equals the stored value supplies
                // its Text. A value missing from the list is shown as its raw text.
                foreach (ListItem li in par.List)
                {
                    if (returnValue.Equals(li.Value.ToString()))
                    {
                        returnValue = li.Text;
                        break;
                    }
                }
                return returnValue;
            }

            return returnValue;
        }

        /// <summary>
        /// A drop-down is offered only for List, TagList and NumericList parameters, and never when
        /// the grid has no item selected.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            if (context.Instance == null)
            {
                return false;
            }
            Parameter par = context.Instance as Parameter;
            switch (par.Type)
            {
                case ParameterType.Int:
                case ParameterType.Float:
                case ParameterType.Undefined:
                case ParameterType.String:
                case ParameterType.Date:
                case ParameterType.Time:
                case ParameterType.DateTime:
                case ParameterType.Ip:
                case ParameterType.PwdOpen:
                case ParameterType.Plugin:
                case ParameterType.NumericRange:
                case    ParameterType.AlphaRange: 
                    return false;
                case ParameterType.List:
                case ParameterType.TagList:
                case ParameterType.NumericList:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The drop-down entries are the stored Values, not the texts. The grid displays each one
        /// through ConvertTo and hands the chosen text back to ConvertFrom.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context.Instance == null)
            {
                return null;
            }

            Parameter par = context.Instance as Parameter;
            switch (par.Type)
            {
                case ParameterType.Undefined:
                case ParameterType.Ip:
                case ParameterType.Int:
                case ParameterType.Float:
                case ParameterType.PwdOpen:
                case ParameterType.String:
                case ParameterType.Plugin:
                case ParameterType.Date:
                case ParameterType.Time:
                case ParameterType.DateTime:
                case ParameterType.AlphaRange:
                case    ParameterType.NumericRange:
                {
                    return null;
                }
                case ParameterType.List:
                case ParameterType.TagList:
                case ParameterType.NumericList:
                    {
                        // Entries keep the order of par.List, and duplicate Values are kept as
                        // separate entries.
                        List<Object> values = new List<Object>();
                        foreach (ListItem li in par.List)
                        {
                            values.Add(li.Value);
                        }
                        return new StandardValuesCollection(values.ToArray());
                    }
            }
            return null;
        }
    }
}
