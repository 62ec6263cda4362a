/*
 * Holds a single shared text resource manager that the validator, categories and list items read
 * through RM; it is null until assigned, so RM must be set before any of them calls GetString.
 */
using CalraVia.Core.Resources;

namespace calravia.common.GeneralParameters.Internationalization {
    /// <summary>
    /// Provide access to proxied IResourceManager
    /// </summary>
    public class Localize {
        private static TxtResourceManager rm;
        public static TxtResourceManager RM {
            get {
                return Localize.rm;
            }
            set {
                Localize.rm = value;
            }
        }
    }
}
