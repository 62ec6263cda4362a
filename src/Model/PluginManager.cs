using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using CalraVia.Core;
using CalraVia.Core.Exceptions;
using CalraVia.GUI.CommonComponents.Plugins;

namespace calravia.common.GeneralParameters.Model {
    /// <summary>
    /// Loads a plugin class from a DLL next to the application and creates an instance of it with
    /// the listed constructor arguments.
    /// </summary>
    class PluginManager {
      

        #region Methods

        /// <summary>
        /// Creates the plugin.
        /// </summary>
        /// <param name="p">The plugin info.</param>
        /// <param name="pplist">A list of params for the plugin constructor.</param>
        /// <returns>
        /// an instance of the DLL based plugin
        /// </returns>
        public static PluginsUtility CreatePlugin(Plugin p, List<PluginParam> pplist) {

            // The assembly path is relative to Application.StartupPath. LoadFrom throws if the
            // file is missing, and does not return null.
            Assembly pluginAssembly = Assembly.LoadFrom(Path.Combine(Application.StartupPath, p.Assembly));
            
            if (pluginAssembly == null)
                throw new BTException("Assembly not found: " + p.Assembly);

            Type pluginType = pluginAssembly.GetType(p.ClassName);
            
            if (pluginType == null)
                throw new BTException("Class not found" + p.ClassName);
            int i = 0;
            // The arguments keep the pplist order, so that order must match a constructor
            // signature of the plugin class. If it does not, Activator.CreateInstance throws.
            Object[] args = new Object[pplist.Count];
            foreach (PluginParam pp in pplist) {
                args[i] = pp.GetObject();
                i++;
            }
            // The cast throws InvalidCastException if the class does not derive from
            // PluginsUtility.
            return (PluginsUtility)Activator.CreateInstance(pluginType, args);
        }
        #endregion
    }

    
}
