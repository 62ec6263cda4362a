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
}
