/*
 * Checks a value entered for a Parameter, first against the rules of its ParameterType and then,
 * through a separate call, against its optional regular expression. CheckType picks one static
 * Check* method from par.Type. Each of these rejects null; the date, number, IP and password
 * checks also parse the value's string form, and the rest accept any non-null value. When a check
 * fails, both CheckType and CheckRegExp build their error text through Localize.RM, so RM has to
 * be assigned before either one runs.
 */
using System;
using System.Collections.Generic;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.Internationalization;
using System.Text.RegularExpressions;
using calravia.common.GeneralParameters.Utility;

namespace calravia.common.GeneralParameters.Gui.PropGrid.Validator {
    /// <summary>
    /// Has no fields, so every call depends only on its arguments and on Localize.RM.
    /// </summary>
    class ParameterValidator {
        
        /// <summary>
        /// Check the validity of the passed String accordingly to the
        /// Format specified in the passed Parameter
        /// </summary>
        /// <param name="par">Parameter containing the format string</param>
        /// <param name="value">String to validate</param>
        /// <param name="errMsg">Output parameter containing the error message</param>
        /// <returns>True if the value format is compliant with the parameter format</returns>
        public static bool CheckType(Parameter par, object value, out string errMsg) {
            // The out parameter must be assigned on every path, so callers get an empty message
            // whenever validation succeeds.
            errMsg = "";
            bool result;
            switch (par.Type) {
                case ParameterType.AlphaRange:
                    result = CheckAlphaRange(par, value);
                    break;
                case ParameterType.Date:
                    result = CheckDate(par, value);
                    break;
                case ParameterType.DateTime:
                    result = CheckDateTime(par, value);
                    break;
                case ParameterType.Float:
                    result = CheckFloat(par, value);
                    break;
                case ParameterType.Int:
                    result = CheckInt(par, value);
                    break;
                case ParameterType.Ip:
                    result = CheckIP(par, value);
                    break;
                case ParameterType.List:
                    result = CheckList(par, value);
                    break;
                case ParameterType.NumericList:
                    result = CheckNumericList(par, value);
                    break;
                case ParameterType.NumericRange:
                    result = CheckNumericRange(par, value);
                    break;
                case ParameterType.Plugin:
                    result = CheckPlugin(par, value);
                    break;
                case ParameterType.PwdOpen:
                    result = CheckPwdOpen(par, value);
                    break;
                case ParameterType.String:
                    result = CheckString(par, value);
                    break;
                case ParameterType.TagList:
                    result = CheckTagList(par,value);
                    break;
                case ParameterType.Time:
                    result = CheckTime(par, value);
                    break;
                // Shouldn't be here
                case ParameterType.Undefined:
                    result = false;
                    break;
                default:
                    result = false;
                    break;
            }
            if (!result) {
                // Adds extra detail only for types that GetErrorTypeSpecificMsg handles; for every
                // other type it is empty.
                string errorTypeSpecMsg = GetErrorTypeSpecificMsg(par);
                // The message entry gets three arguments: the localized parameter label, the
                // localized type name, whose key is built from the enum name (e.g.
                // "bt.common.genpars.par.type.Int"), and the type-specific detail.
                errMsg = Localize.RM.GetString("err.invalidParameterFormatType", new string[3] { Localize.RM.GetString(par.Tag), Localize.RM.GetString("bt.common.genpars.par.type."+par.Type), errorTypeSpecMsg });
            }
            return result;
            
        }

        /// <summary>
        /// Only NumericRange and PwdOpen get detail text; every other type, AlphaRange included,
        /// returns "".
        /// </summary>
        private static string GetErrorTypeSpecificMsg(Parameter par) {
            string msg = "";
            switch (par.Type) {
                case ParameterType.AlphaRange:
                    msg = "";
                    break;
                case ParameterType.NumericRange:
                    // For a range of 1 to 10 this looks up
                    // "bt.common.genpars.par.type.NumericRange.errmsg" and passes "1" and "10" as
                    // its arguments.
                    msg = Localize.RM.GetString("bt.common.genpars.par.type."+par.Type+".errmsg",
                                par.Range.Min.ToString(),
                                par.Range.Max.ToString());
                    break;
                case ParameterType.PwdOpen:
                    msg = Localize.RM.GetString("bt.common.genpars.par.type." + par.Type + ".errmsg");
                    break;
                
            }
            return msg;
        }

        /// <summary>
        /// Like List, NumericList, Plugin, String and TagList below, this accepts any non-null
        /// value without looking at its content.
        /// </summary>
        public static bool CheckAlphaRange(Parameter par, object value) {
            if (value == null)
                return false;
            return true;
        }

        public static bool CheckDate(Parameter par, object value) {
            if (value == null)
                return false;
            DateTime ts;
            // The value goes through ToString and is parsed again with the current culture, so a
            // DateTime object passes and so does any string that culture can read as a date.
            if (!DateTime.TryParse(value.ToString(), out ts))
                return false;
            
            return true;
        }

        public static bool CheckDateTime(Parameter par, object value) {
            if (value == null)
                return false;
            DateTime ts;
            // Uses the same parse as CheckDate, so a date with no time part also passes here.
            if (!DateTime.TryParse(value.ToString(), out ts))
                return false;
            
            return true;
        }

        public static bool CheckFloat(Parameter par, object value) {
            if (value == null)
                return false;
            float number;
            // Parsing follows the current culture, so "3,5" or "3.5" may pass or fail depending on
            // its decimal separator.
            if (!Single.TryParse(value.ToString(), out number))
                return false;
            return true;
        }

        public static bool CheckInt(Parameter par, object value) {
            if (value == null)
                return false;
            int number;
            // Accepts only whole numbers within the Int32 range: "42" passes, while "4.2" and
            // "2147483648" fail.
            if(!Int32.TryParse(value.ToString(), out number))
                return false;
            return true;
        }

        public static bool CheckIP(Parameter par, object value) {
            if (value == null)
                return false;
            // The result is whatever RegExValidate returns for its IPAddress rule, applied to the
            // value's string form.
            return RegExValidate.Process(ValidationTypes.IPAddress, value.ToString());
        }

        public static bool CheckList(Parameter par, object value) {
            if (value == null)
                return false;
            return true;
        }

        public static bool CheckNumericList(Parameter par, object value) {
            if (value == null)
                return false;
            return true;
        }

        public static bool CheckNumericRange(Parameter par, object value) {
            if (value == null)
                return false;
            int number;
            if (!Int32.TryParse(value.ToString(), out number))
                return false;
            // Both bounds are inclusive: with Min 1 and Max 10, "10" passes and "11" fails.
            if (number < par.Range.Min || number > par.Range.Max)
                return false;
            return true;
        }

        public static bool CheckPlugin(Parameter par, object value) {
            if (value == null)
                return false;
            return true;
        }

        public static bool CheckPwdOpen(Parameter par, object value) {
            if (value == null)
                return false;
            // The length must be 5 to 9 characters, so "1234" and "1234567890" fail at this point.
            if (value.ToString().Length > 9)
                return false;
            if (value.ToString().Length < 5)
                return false;
            int number;
            // After the length checks, the text must also parse as an integer: "12345" passes and
            // "12a45" fails.
            if (!Int32.TryParse(value.ToString(), out number))
                return false;
            return true;
        }

        public static bool CheckString(Parameter par, object value) {
            if (value == null)
                return false;
            return true;
        }

        public static bool CheckTagList(Parameter par, object value) {
            if (value == null)
                return false;
            return true;
        }

        public static bool CheckTime(Parameter par, object value) {
            if (value == null)
                return false;
            DateTime ts;
            if (!DateTime.TryParse(value.ToString(), out ts))
                return false;
            return true;
        }

        /// <summary>
        /// Check the passed object with the regular expression
        /// defined in the Parameter
        /// </summary>
        /// <param name="par">Parameter containing the regular expression</param>
        /// <param name="value">Value to be checked</param>
        /// <param name="errMsg">Output string containing the error message</param>
        /// <returns>True if it matches, false otherwise</returns>
        public static bool CheckRegExp(Parameter par, object value, out string errMsg) {
            errMsg = "";
            // An empty pattern means there is no expression to check, so the value is accepted.
            if (!par.RegExp.Equals("")) {
                Console.WriteLine("[Validator][Check] value={0}, regexp={1}", value, par.RegExp);
                // IsMatch finds a match anywhere in the text unless the pattern is anchored, so
                // "[0-9]+" accepts "ab1".
                Regex r = new Regex(par.RegExp);
                if (! r.IsMatch(value.ToString())) {
                    // A custom message key takes precedence over Parameter.DefaultRegExpErrMsg,
                    // and either one gets the localized parameter label as its argument.
                    if (!par.RegExpMsg.Equals(""))
                        errMsg = Localize.RM.GetString(par.RegExpMsg, Localize.RM.GetString(par.Tag));
                    else
                        errMsg = Localize.RM.GetString(Parameter.DefaultRegExpErrMsg, Localize.RM.GetString(par.Tag));
                    Console.WriteLine("[Validator][Check] regexp ko");
                    return false;
                }
                Console.WriteLine("[Validator][Check] regexp ok");

            }
            return true;
        }

    }
}
