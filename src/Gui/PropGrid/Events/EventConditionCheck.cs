/*
 * Decides whether an event's condition holds. It reads the current value of the event's Origin
 * parameter from the model and compares it with the event's ConditionValue using the operator the
 * event names. String operators work on the raw text, the four ordering operators parse both sides
 * as doubles, and In checks membership in a '|'-separated list. When the shared SkipModifyCheck
 * flag is turned off, a true condition also needs the origin parameter's RunEvent flag to be set;
 * EventsManager clears that flag after running an action.
 */
using System;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.Internationalization;

namespace calravia.common.GeneralParameters.src.Gui.PropGrid.Events
{
    class EventConditionCheck
    {

        /// <summary>
        /// This flag is shared by every check. While it is true, the origin's RunEvent flag is
        /// ignored and only the condition decides.
        /// </summary>
        public static bool SkipModifyCheck = true;

        public static bool Check(Entities model, Event e)
        {
            bool result = false;
            // Undefined and any operator not listed here give false.
            switch (e.CondOperator)
            {
                case ConditionOperator.Equal:
                    result = CheckEqual(model, e);
                    break;
                case ConditionOperator.NotEqual:
                    result = CheckNotEqual(model, e);
                    break;
                case ConditionOperator.ContainsStr:
                    result = CheckContainsStr(model, e);
                    break;
                case ConditionOperator.StartWith:
                    result = CheckStartWith(model, e);
                    break;
                case ConditionOperator.EndWith:
                    result = CheckEndWith(model, e);
                    break;
                case ConditionOperator.In:
                    result = CheckIn(model, e);
                    break;
                case ConditionOperator.Undefined:
                    result = false;
                    break;
                case ConditionOperator.GreaterThan:
                    result = CheckGreaterThan(model, e);
                    break;
                case ConditionOperator.LessThan:
                    result = CheckLessThan(model, e);
                    break;
                case ConditionOperator.GreaterEqualThan:
                    result = CheckGreaterEqualThan(model, e);
                    break;
                case ConditionOperator.LessEqualThan:
                    result = CheckLessEqualThan(model, e);
                    break;
                default:
                    result = false;
                    break;
            }

            if (!SkipModifyCheck)
            {
                result = result && IsModify(model,e);
            }

            return result;
            
        }

        private static bool CheckEqual(Entities model, Event e)
        {
            Parameter p = model.GetParameter(e.Origin);

            // The origin value and ConditionValue are compared as exact text, case included, so
            // "5" and "5.0" do not match.
            if (p.Value.Equals(e.ConditionValue))
            {
                return true;
            }
            return false;
        }

        private static bool CheckNotEqual(Entities model, Event e)
        {
            Parameter p = model.GetParameter(e.Origin);

            if (!p.Value.Equals(e.ConditionValue))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The comparisons read the origin's value and ConditionValue as numbers; when either is
        /// not a number the condition is false.
        /// </summary>
        private static bool CheckGreaterThan(Entities model, Event e)
        {
            double value, condition;
            return ReadNumbers(model, e, out value, out condition) && value > condition;
        }

        private static bool CheckLessThan(Entities model, Event e)
        {
            double value, condition;
            return ReadNumbers(model, e, out value, out condition) && value < condition;
        }

        private static bool CheckGreaterEqualThan(Entities model, Event e)
        {
            double value, condition;
            return ReadNumbers(model, e, out value, out condition) && value >= condition;
        }

        private static bool CheckLessEqualThan(Entities model, Event e)
        {
            double value, condition;
            return ReadNumbers(model, e, out value, out condition) && value <= condition;
        }

        private static bool ReadNumbers(Entities model, Event e, out double value, out double condition)
        {
            Parameter p = model.GetParameter(e.Origin);
            // condition must be assigned here because, when p.Value does not parse, && skips the
            // second TryParse. Both sides parse with the current culture, so the decimal separator
            // expected depends on that culture.
            condition = 0;
            return Double.TryParse(p.Value, out value) && Double.TryParse(e.ConditionValue, out condition);
        }

        private static bool CheckIn(Entities model, Event e)
        {
            Parameter p = model.GetParameter(e.Origin);
            // Both the origin value and each '|'-separated entry are trimmed before the exact
            // comparison. For example, a value of " B" matches a ConditionValue of "A | B|C".
            string pValue = p.Value.Trim();
            string eValue = e.ConditionValue;
            string[] arrayStr = eValue.Split(new char[] { '|' });
            bool result = false;
            for (int i = 0; i < arrayStr.Length; i++)
            {
                if (pValue.Equals(arrayStr[i].Trim()))
                {
                    result = true;
                    break;
                }
            }

            return result;

        }

        private static bool CheckContainsStr(Entities model, Event e)
        {
            Parameter p = model.GetParameter(e.Origin);
            
            // Contains, StartsWith and EndsWith are case-sensitive. Each of them holds for any
            // value when ConditionValue is empty.
            if (p.Value.Contains(e.ConditionValue))
            {
                return true;
            }
            return false;
        }

        private static bool CheckStartWith(Entities model, Event e)
        {
            Parameter p = model.GetParameter(e.Origin);

            if (p.Value.StartsWith(e.ConditionValue))
            {
                return true;
            }
            return false;
        }

        private static bool CheckEndWith(Entities model, Event e)
        {
            Parameter p = model.GetParameter(e.Origin);

            if (p.Value.EndsWith(e.ConditionValue))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the origin's RunEvent flag, which EventsManager sets to false after running the
        /// event's action.
        /// </summary>
        private static bool IsModify(Entities model,Event e)
        {
            Parameter p = model.GetParameter(e.Origin);
            return p.RunEvent;
        }
            
    }
}
