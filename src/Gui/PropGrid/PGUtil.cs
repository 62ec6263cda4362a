/*
 * Static helpers that attach image lists to grid properties. They also hold the theme parser that
 * PGGeneralParameters applies whenever it becomes visible.
 */
using System.Collections.Generic;
using VisualHint.SmartPropertyGrid;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using calravia.common.GeneralParameters.Model;
using CalraVia.GUI.Template.v2;
using calravia.common.GeneralParameters.src.Gui.PropGrid;

namespace calravia.common.GeneralParameters.Gui.PropGrid
{
    class PGUtil
    {
        #region ThemeParser

        /// <summary>
        /// This parser is shared by all grids. It stays null until set, and while it is null no
        /// theme is applied.
        /// </summary>
        private static BTThemeParser themeParser;
        public static BTThemeParser ThemeParser {
            set
            {
                themeParser = value;
            }

            get {
                return themeParser;
            }

        }

        #endregion

        #region Funzionalità generiche

        public static void SetPropertyVisible(PropertyEnumerator p, bool value)
        {
        }

        public static void SetValueReadOnly(PropertyEnumerator p, bool value)
        {
            p.Property.Value.ReadOnly = value;
        }

        public static void SetPropertyEnabled(PropertyEnumerator p, bool value)
        {
        }

        /// <summary>
        /// The id must belong to a property in the grid. That property gets the list and a 16 by 16
        /// image size.
        /// </summary>
        public static void SetImgList(BTPropertyGrid pg, int id, ImageList imgList)
        {
            PropertyEnumerator p = pg.FindProperty(id);

            p.Property.Value.ImageList = imgList;
            p.Property.Value.ImageSize = new Size(16, 16);
        }

        /// <summary>
        /// Finds one property's image list in steps: from property id to parameter id through the
        /// grid's map, then to the parameter in the shared Entities.model, whose IdImgList names
        /// the list in PGImagesContainer.
        /// </summary>
        public static void SetPropertyImgList(PGGeneralParameters pg, int id)
        {
            //Recupero il parametro dalla lista dei parametri in base al'id della property
            string pId=pg.GetIdParameter(id.ToString());
            PropertyEnumerator p = pg.FindProperty(id);

            //recupero il parametro associato alla property
            Parameter par=Entities.model.GetParameter(pId);

            //da questo parametro recupero il valore associato all'immagine
            ImageList imgList =PGImagesContainer.container.GetImageList(par.IdImgList);

            p.Property.Value.ImageList = imgList;
            p.Property.Value.ImageSize = new Size(16, 16);
        }

        public static void SetImgList(BTPropertyGrid pg, List<int> l, ImageList imgList)
        {
            // Unlike the single-id overload, this sets only the image list and leaves each
            // property's image size as it was.
            foreach (int i in l)
            {
                PropertyEnumerator p = pg.FindProperty(i);
                p.Property.Value.ImageList = imgList;
            }
        }

        #endregion








    }
}
