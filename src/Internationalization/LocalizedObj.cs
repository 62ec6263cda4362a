using System.Windows.Forms;

namespace calravia.common.GeneralParameters.Internationalization
{
    /// <summary>
    /// Interface for the objects that extend and localize the FormProjectGenPars
    /// </summary>
    public interface LocalizedObj
    {
        /// <summary>
        /// Localize the object with the default settings
        /// </summary>
        void Localize();
    }
}
