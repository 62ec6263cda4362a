/*
 * Validates a value typed into a grid property against the rules of the Parameter it edits. It
 * stops at the first failed check and leaves that check's text in Message.
 */
using System;
using System.Text;
using VisualHint.SmartPropertyGrid;
using calravia.common.GeneralParameters.Gui.PropGrid.Builder;
using calravia.common.GeneralParameters.Internationalization;
using calravia.common.GeneralParameters.src.Gui.PropGrid;
using calravia.common.GeneralParameters.Model;
using System.Windows.Forms;
using calravia.common.GeneralParameters.Utility;

namespace calravia.common.GeneralParameters.Gui.PropGrid.Validator
{
    class BTGenParsValidator : PropertyValidatorBase
    {
        PGGeneralParameters pg;
        PropertyEnumerator pEnum;
        Parameter par;

        public BTGenParsValidator(PGGeneralParameters pg, PropertyEnumerator pEnum, Parameter par)
        {
            this.pg = pg;
            this.pEnum = pEnum;
            this.par = par;
        }


        /// <summary>
        /// Runs its checks in a fixed order: null, optional blank, uniqueness, type, then pattern.
        /// Only the last three set Message.
        /// </summary>
        public override bool Check(object value, bool modify)
        {
            string msg = "";
            if (value == null)
            {
                Console.WriteLine("[TextValidator][Check] value=null!");
                return false;
            }

            // A blank or whitespace-only value passes at once when the parameter is not mandatory,
            // skipping the uniqueness, type and pattern checks. A mandatory blank value goes on to
            // those checks.
            if ((value.ToString().Trim().Equals("")) && (!par.Mandatory))
            {
                return true;
            }

            // Uniqueness is checked on the value's text within the parameter's UniqueConstraint
            // before type and pattern. A duplicate therefore reports the uniqueness message even
            // when the value is also malformed.
            if (par.IsUnique)
            {
                if (!UniqueConstraintValidator.Instance.CheckUnique(par.UniqueConstraint, par.Id, value.ToString()))
                {
                    Message = Localize.RM.GetString("err.uniqueConstraintViolated");
                    return false;
                }
            }


            if (!ParameterValidator.CheckType(par, value, out msg))
            {
                Message=msg;
                return false;
            }

            if (!ParameterValidator.CheckRegExp(par, value, out msg))
            {
                Message=msg;
                return false;
            }

            return true;
        }



    }
}
