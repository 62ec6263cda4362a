/*
 * Enforces uniqueness of values within named constraints. For each constraint ID, a process-wide
 * instance keeps a table that maps each claimed value to the ID of the property instance that
 * holds it. CheckUnique lets an instance keep the value it already has, refuses a value held by
 * another instance, and otherwise moves the instance's claim to the new value. Clear discards
 * every claim, and the next access to Instance creates a new, empty validator.
 */
using System;
using System.Collections.Generic;

namespace calravia.common.GeneralParameters.Utility {
    class UniqueConstraintValidator {
        private static UniqueConstraintValidator instance = null;
        private static readonly object objLock = new object();
        private System.Collections.Hashtable uniquePropertiesValues;

        public static UniqueConstraintValidator Instance {
            get
            {
                // The lock makes sure concurrent first accesses create only one instance.
                lock (objLock)
                {
                    if (instance == null)
                    {
                        instance = new UniqueConstraintValidator();
                    }
                    return instance;
                }
            }
        }

        private UniqueConstraintValidator() {
            uniquePropertiesValues = new System.Collections.Hashtable();
        }

        public static void Clear() {
            if (instance != null) {
                instance.RemoveAll();
                instance = null;
            }
        }

        public bool CheckUnique(string uniqueConstraintID, string uniquePropInstID, string value) {

            // A constraint seen for the first time gets an empty value table.
            if (!uniquePropertiesValues.Contains(uniqueConstraintID))
                uniquePropertiesValues.Add(uniqueConstraintID, new System.Collections.Hashtable());
            
            System.Collections.Hashtable ct = (System.Collections.Hashtable)uniquePropertiesValues[uniqueConstraintID];
            
            if (ct.Contains(value)) {
                string val = (string)ct[value];
                // Example for constraint "c": after "p1" claims "A", a later "A" from "p1" returns
                // true and "A" from "p2" returns false.
                if ( val.Equals(uniquePropInstID)) {
                    // this value was assigned to this parameter in the past
                    return true;
                }
                else
                    return false;
            }
            else {
                // Finds the value this instance claimed before, so a new value replaces it: "p1"
                // moving from "A" to "B" frees "A" for others.
                System.Collections.IEnumerator enumerator = ct.Keys.GetEnumerator();
                string key = null;
                while (enumerator.MoveNext()) {
                    string tmpKey = enumerator.Current.ToString();
                    string tmpValue = (string)ct[tmpKey];
                    if (tmpValue.Equals(uniquePropInstID)) {
                        key = tmpKey;
                        break;
                    }
                }

                // The removal happens only after the loop has stopped, so the table is never
                // changed while it is being enumerated.
                if (key != null)
                    ct.Remove(key);
                ct.Add(value, uniquePropInstID);
                return true;
            }
        }

        public void RemoveAll() {
            uniquePropertiesValues = new System.Collections.Hashtable();
        }

    }
}
