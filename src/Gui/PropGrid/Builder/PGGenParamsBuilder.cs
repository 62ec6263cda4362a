/*
 * Walks the model's category tree and fills a PGGeneralParameters grid. It first adds an invisible
 * root category, then each category depth first, with a category's parameters appended before its
 * subcategories. Every node takes its id from the grid's NewId counter and registers resource keys
 * for localization. Parameters are also recorded in IdList and mapped to their model id, which
 * PopulateValue uses later to fill combo boxes from Entities.model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VisualHint.SmartPropertyGrid;
using calravia.common.GeneralParameters.Model;
using calravia.common.GeneralParameters.Gui.PropGrid.Validator;
using calravia.common.GeneralParameters.src.Gui.PropGrid;

namespace calravia.common.GeneralParameters.Gui.PropGrid.Builder
{
    class PGGenParamsBuilder
    {
        /// <summary>
        /// populate the PropertyGrid recursively with the View Model's structure
        /// </summary>
        /// <param name="pg">the view's PropertyGrid</param>
        /// <param name="model">the Model holding the root category (invisible)</param>
        public static void Build(PGGeneralParameters pg, Entities model)
        {
            // A null grid or model leaves the grid untouched.
            if (pg == null || model == null)
                return;

            // first add the model's root category (invisible) in the PropertyGrid
            PropertyEnumerator rootEnum = pg.AppendRootCategory(pg.NewId(), model.RootCat.GetDescription());
            pg.PropList.Add(rootEnum);
            pg.RootEnum = rootEnum;
            pg.AddPrpNameLabel(rootEnum.Property.Id, model.RootCat.Tag);
            pg.AddPrpCommentLabel(rootEnum.Property.Id, model.RootCat.TagComm);

            // recur with the model's child categories (visible)
            foreach (Category cat in model.RootCat.ChildCategories)
                CreateCategory(rootEnum, cat, pg);
        }

        /// <summary>
        /// Recursion depth follows the nesting of the categories. Each call adds one subcategory
        /// under root, then its parameters, then its inner categories.
        /// </summary>
        private static void CreateCategory(PropertyEnumerator root, Category c, PGGeneralParameters pg)
        {
            // add a visible category on root 
            PropertyEnumerator e = pg.AppendSubCategory(root, pg.NewId(), c.GetDescription());
            pg.PropList.Add(e);
            pg.AddPrpNameLabel(e.Property.Id, c.Tag);
            pg.AddPrpCommentLabel(e.Property.Id, c.TagComm);

            foreach (Parameter p in c.ChildParameters)
                AppendParameter(e, p, pg);

            foreach (Category inner in c.ChildCategories)
                CreateCategory(e, inner, pg);
        }

        private static void AppendParameter(PropertyEnumerator root, Parameter p, PGGeneralParameters pg)
        {
            // general property info
            int id = pg.NewId();
            // IdList holds only parameter ids, and PopulateValue uses it to tell parameters apart
            // from categories.
            pg.IdList.Add(id);
            pg.AddPropertyParameterMapping(id.ToString(), p.Id);

            PropertyEnumerator newProp = pg.AppendProperty(root, id,
                p.GetDescription(), p,
                "Value", p.GetComment());

            pg.PropList.Add(newProp);
            pg.AddPrpNameLabel(id, p.Tag);
            pg.AddPrpCommentLabel(id, p.TagComm);
            // The validator holds the grid, the property and the model parameter, so it can check
            // input against that parameter.
            newProp.Property.Value.Validator = new BTGenParsValidator(pg, newProp, p);

            if (p.ReadOnly)
                PGUtil.SetValueReadOnly(newProp, true);

            // sets native and eventual custom editors
            if (p.Type == ParameterType.List || p.Type == ParameterType.TagList || p.Type == ParameterType.NumericList)
            {
                newProp.Property.Feel = pg.GetRegisteredFeel("list");
            }
            else if (p.Type == ParameterType.Plugin)
            {
                newProp.Property.Feel = pg.GetRegisteredFeel("button");
            }
            else if (p.Type == ParameterType.Date)
            {
                newProp.Property.Feel = pg.GetRegisteredFeel("datetime");
            }

        }

        public static void PopulateValue(PGGeneralParameters pg, DisplayedValuesNeededEventArgs e)
        {
            string[] stringArr = null;

            // custom combobox load
            if (pg.IdList.Contains(e.PropertyEnum.Property.Id))
            {
                int id = e.PropertyEnum.Property.Id;
                string idParam = pg.GetIdParameter(id.ToString());

                // Get the source list
                List<ListItem> itemList = Entities.model.GetParameter(idParam).List;

                // Fill the array with the values
                stringArr = new string[itemList.Count];
                // Each item's Text fills the array in list order, so a list with items "A", "B"
                // and "C" yields three entries in that order.
                for (int i = 0; i < itemList.Count; i++)
                    stringArr[i] = itemList[i].Text;

            }

            e.DisplayedValues = stringArr;
        }
    }
}
