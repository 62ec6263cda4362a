/*
 * Holds plugin declarations: Plugin ties an id to an assembly and a class name. PluginParam keeps
 * one keyed value as text with a declared type, checks the type name when it is built and converts
 * the text only when GetObject is called.
 */
using System;
namespace calravia.common.GeneralParameters.Model
{
    class Plugin
    {
        private string id = "";
        private string assembly = "";
        private string className = "";
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }
        public string Assembly
        {
            get
            {
                return assembly;
            }
            set
            {
                assembly = value;
            }
        }
        public string ClassName
        {
            get
            {
                return className;
            }
            set
            {
                className = value;
            }
        }

        /// <summary>
        /// Leaves all three strings empty until the setters fill them.
        /// </summary>
        public Plugin() { }
        public Plugin(string id, string assembly, string className)
        {
            this.id = id;
            this.assembly = assembly;
            this.className = className;
        }

    }

    class PluginParam
    {
        #region Fields

        private readonly string _key;
        private readonly string _value;
        private readonly Type _type;

        #endregion


        #region Public

        #region Ctors

        /// <summary>
        /// Only "int", "string" and "bool" are accepted, matched case-sensitively. Any other name,
        /// or null, goes to default and throws BTException naming the key. The value text is not
        /// checked here, so a bad one surfaces only in GetObject.
        /// </summary>
        internal PluginParam(string key, string type, string value)
        {
            switch (type)
            {
                case "int":
                    _type = Type.Int;
                    break;

                case "string":
                    _type = Type.String;
                    break;

                case "bool":
                    _type = Type.Bool;
                    break;

                default:
                    throw new CalraVia.Core.Exceptions.BTException("Unknown type, key: " + key);
            }

            _key = key;
            _value = value;
        }

        #endregion

        public string Key
        {
            get { return _key; }
        }

        #endregion

        #region Internal

        internal enum Type
        {
            String,
            Int,
            Bool
        }

        #endregion


        #region Public

        /// <summary>
        /// Converts the text on each call by the declared type: "42" as int gives 42, "TRUE" or
        /// "false" as bool parse ignoring case, and a string comes back unchanged, null included.
        /// Any parse failure, such as "4.2" for int, "yes" for bool or null for either, is rethrown
        /// as a BTException that keeps neither the original exception nor the key.
        /// </summary>
        public object GetObject()
        {
            try
            {
                switch (_type)
                {
                    case Type.String:
                        return _value;

                    case Type.Int:
                        return int.Parse(_value);

                    case Type.Bool:
                        return bool.Parse(_value);

                    default:
                        return null;
                }
            }
            catch
            {
                throw new CalraVia.Core.Exceptions.BTException("Type conversion error in PluginParam");
            }
        }

        #endregion
    }
}
