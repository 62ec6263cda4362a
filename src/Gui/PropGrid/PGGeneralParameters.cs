/*
 * A property grid that shows the parameters of an Entities model and keeps a two-way map between
 * grid property ids and parameter ids. Construction builds the properties through
 * PGGenParamsBuilder, hooks value changes and sets each property's icons. A change to a property
 * is translated to its parameter id and drives that parameter's events through EventsManager,
 * whose actions come back here to enable or show properties by parameter id. Plugin parameters
 * open their plugin dialog from the property button.
 */
using System;
using System.Collections.Generic;
using VisualHint.SmartPropertyGrid;
using calravia.common.GeneralParameters.Model;
using CalraVia.GUI.Plugins.Common;
using CalraVia.GUI.CommonComponents.Plugins;
using calravia.common.GeneralParameters.Gui.PropGrid.Builder;
using calravia.common.GeneralParameters.Gui.PropGrid.Events;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using calravia.common.GeneralParameters.Gui.PropGrid;
using calravia.common.GeneralParameters.Internationalization;

namespace calravia.common.GeneralParameters.src.Gui.PropGrid
{
    class PGGeneralParameters : BTPropertyGrid
    {

        /// <summary>
        /// This shared grid is the one EventsManager passes to EventsRunner, so enable and show
        /// actions act on the grid stored here.
        /// </summary>
        public static PGGeneralParameters pg;

        #region PROPERTIES

        /// <summary>
        /// Holds the grid property ids whose image lists SetImages refreshes.
        /// </summary>
        List<int> idList = new List<int>();
        public List<int> IdList
        {
            get { return idList; }
            set { idList = value; }

        }

        /// <summary>
        /// Maps a property id, as text, to a parameter id; parPropMap holds the reverse. Both maps
        /// are filled together by AddPropertyParameterMapping.
        /// </summary>
        Hashtable propParMap = new Hashtable();

        Hashtable parPropMap = new Hashtable();

        Entities model;

        #endregion

        #region CONSTRUCTOR



        public PGGeneralParameters()
        {

            Initialize();

        }

        /// <summary>
        /// Builds the grid from the given model and then calls ResetTag. The parameterless
        /// constructor builds with no model.
        /// </summary>
        public PGGeneralParameters(Entities model)
        {
            this.model = model;

            Initialize();
            ResetTag();

        }

        private void Initialize()
        {
            PGGenParamsBuilder.Build(this, model);

            //registro l'evento di modifica valore della property
            PropertyChanged += pg_PropertyChanged;

            SetImages();
            
            
        }

        #endregion

        void pg_PropertyChanged(object sender, VisualHint.SmartPropertyGrid.PropertyChangedEventArgs e)
        {
            string idParameter = GetIdParameter(e.PropertyEnum.Property.Id.ToString());
            // Runs the changed parameter's events, following recursive events into their targets
            // up to Event.MaxCycle levels, before the grid is flagged as modified.
            EventsManager.ExecByOrigin(idParameter, Event.MaxCycle);
            this.SetModified();
        }

        /// <summary>
        /// A property id that is already mapped leaves both maps unchanged and returns false.
        /// Otherwise the pair is stored in both directions so either id can be looked up.
        /// </summary>
        public bool AddPropertyParameterMapping(string idPrp, string idPar)
        {
            if (propParMap.ContainsKey(idPrp))
            {
                return false;
            }
            propParMap.Add(idPrp, idPar);
            parPropMap.Add(idPar, idPrp);
            return true;
        }

        /// <summary>
        /// Returns null for a property that has no mapping.
        /// </summary>
        public string GetIdParameter(string idPrp)
        {
            if (!propParMap.ContainsKey(idPrp))
            {
                return null;
            }
            return (string)propParMap[idPrp];
        }

        public string GetIdProperty(string idParameter)
        {
            if (!parPropMap.ContainsKey(idParameter))
            {
                return null;
            }
            return (string)parPropMap[idParameter];
        }


        protected override void OnDisplayedValuesNeeded(DisplayedValuesNeededEventArgs e)
        {
            // The builder fills the displayed values for the property before the base class uses
            // them.
            PGGenParamsBuilder.PopulateValue(this, e);

            base.OnDisplayedValuesNeeded(e);
        }


        public void EnableProperty(string propId, bool v)
        {
            PropertyEnumerator p = FindProperty(Int32.Parse(propId));
            if (p != null)
                EnableProperty(p, v);
        }

        public void EnablePropertyByParameter(string parameterId, bool v)
        {
            // The parameter must have a mapped property: for an unmapped id, GetIdProperty gives
            // null and Int32.Parse throws.
            PropertyEnumerator p = FindProperty(Int32.Parse(GetIdProperty(parameterId)));
            if (p != null)
                EnableProperty(p, v);
        }

        public void VisibleProperty(string propId, bool v)
        {
            PropertyEnumerator p = FindProperty(Int32.Parse(propId));
            if (p != null)
                ShowProperty(p, v);
        }

        public void VisiblePropertyByParameter(string parameterId, bool v)
        {
            PropertyEnumerator p = FindProperty(Int32.Parse(GetIdProperty(parameterId)));
            if (p != null)
                ShowProperty(p, v);
        }

        //Aggiorna tutte le immagini della pg
        public override void SetImages()
        {
            foreach (int i in idList)
            {
                PGUtil.SetPropertyImgList(this, i);
            }
        }

        protected override void OnDoubleClick(System.EventArgs e)
        {
            base.OnDoubleClick(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
        }

        protected override void OnPropertyButtonClicked(PropertyButtonClickedEventArgs e)
        {
            string idParameter = GetIdParameter(e.PropertyEnum.Property.Id.ToString());

            Parameter p = model.GetParameter(idParameter);
            if (p != null)
            {
                // Only parameters of type Plugin react to the property button.
                if (p.Type == ParameterType.Plugin)
                    ShowPluginDialog(e, p);
            }
        }


        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // The theme in PGUtil.ThemeParser, if one is set, is reapplied each time visibility
            // changes.
            if (PGUtil.ThemeParser != null)
            {
                PGUtil.ThemeParser.ApplyTheme(this);
            }


        }


        private void ShowPluginDialog(PropertyButtonClickedEventArgs e, Parameter p)
        {
            PluginsUtility pu = p.Plugin;
            if (pu != null)
            {
                // The plugin receives the current property value as the only entry of its list. On
                // an ok response, the first entry it returns replaces the property value and the
                // grid is marked modified; any other response leaves the value as it was.
                ArrayList paramList = new ArrayList();
                paramList.Add(e.PropertyEnum.Property.Value.GetValue());

                pu.SetValues(paramList);

                pu.Show();
                if (pu.GetResponse() == Response.ok)
                {
                    e.PropertyEnum.Property.Value.SetValue(pu.GetValues()[0]);
                    this.SetModified();
                }
            }
        }
    }
}
