using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using calravia.common.GeneralParameters.Utility;
namespace calravia.common.GeneralParameters.Model
{
    /// <summary>
    /// Containts the images related to the custom parameters
    /// </summary>
    class PGImagesContainer
    {
        private System.Collections.Hashtable hImgTable = new System.Collections.Hashtable();
        public static PGImagesContainer container = new PGImagesContainer();
        public static void Init()
        {
            // Init and Clear both replace the whole container, so a reference to the old instance
            // or its ImgTable keeps the old images.
            container = new PGImagesContainer();
        }
        public static void Clear()
        {
            container = new PGImagesContainer();
        }
        /// <summary>
        /// Get the global hashtable containing the images
        /// the hashtable contains key:id Image value:PGImage
        /// </summary>
        public System.Collections.Hashtable ImgTable
        {
            get
            {
                return hImgTable;
            }
            set
            {
                hImgTable = value;
            }
        }

        /// <summary>
        /// Add an image to this container
        /// </summary>
        /// <param name="id">id of this image</param>
        /// <param name="path">path relative to application startup</param>
        /// <param name="name">name of the image</param>
        /// <returns>True if it has been added, False if an
        /// image identified with the same id already exists</returns>
        public bool AddImage(string id, string path, string name)
        {
            // The first image added under an id wins; later duplicates are dropped and AddImage
            // returns false.
            if (hImgTable.ContainsKey(id))
                return false;
            PGImage img = new PGImage(id, path, name);
            hImgTable.Add(id, img);
            return true;
        }

        /// <summary>
        /// Get the PGImage indentified by id
        /// </summary>
        /// <param name="id">id of the image to return</param>
        /// <returns>PGImage if id exists, null otherwise</returns>
        public PGImage GetImage(string id)
        {
            if (!hImgTable.ContainsKey(id))
                return null;
            return (PGImage)hImgTable[id];
        }

        /// <summary>
        /// Get an ImageList composed by the images specified with 
        /// the id passed
        /// </summary>
        /// <param name="idList">Images' Ids</param>
        /// <returns></returns>
        public ImageList GetImageList(List<String> idList)
        {
            ImageList list = new ImageList();
            foreach (string id in idList)
            {
                PGImage img = GetImage(id);
                // Unknown ids are skipped, so the list can be shorter than idList and the
                // positions in it no longer line up with the ids.
                if (img != null)
                {
                    // Every call loads a new Bitmap from StartupPath/Path/Name. A missing file
                    // makes the Bitmap constructor throw.
                    System.Drawing.Image im = new System.Drawing.Bitmap(Path.Combine(Application.StartupPath, Path.Combine(img.Path, img.Name)));
                    list.Images.Add(im);
                }
            }
            return list;
        }
    }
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

        public Plugin() { }
        public Plugin(string id, string assembly, string className)
        {
            this.id = id;
            this.assembly = assembly;
            this.className = className;
        }

    }

    /// <summary>
    /// One typed constructor argument for a plugin, declared as text with a type name of "int",
    /// "string" or "bool".
    /// </summary>
    class PluginParam
    {
        #region Fields

        private readonly string _key;
        private readonly string _value;
        private readonly Type _type;

        #endregion


        #region Public

        #region Ctors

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
                    // Any other type name is refused here, when the object is built, and not later
                    // when it is used.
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

        public object GetObject()
        {
            try
            {
                switch (_type)
                {
                    case Type.String:
                        return _value;

                    case Type.Int:
                        // int.Parse and bool.Parse can throw, and the catch turns any such failure
                        // into a BTException that leaves out the key.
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
