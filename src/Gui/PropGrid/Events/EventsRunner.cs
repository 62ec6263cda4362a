/*
 * Carries out the action of an event whose condition already holds, chosen by the event's Type. It
 * either enables, disables, shows or hides the grid property mapped to the target parameter, or
 * writes a new value into the target parameter of the model.
 */
using System;
using System.Text;
using calravia.common.GeneralParameters.Model;

namespace calravia.common.GeneralParameters.src.Gui.PropGrid.Events
{
    class EventsRunner
    {
        public static bool Run(PGGeneralParameters pg, Entities model, Event e)
        {
            bool result = false;

            // An event type not listed here does nothing and returns false. Every handled type
            // returns true.
            switch (e.Type)
            {
                case EventType.disable_property:
                    result = RunDisableProperty(pg, model, e);
                    break;

                case EventType.enable_property:
                    result = RunEnableProperty(pg, model, e);
                    break;

                case EventType.hide_property:
                    result = RunHideProperty(pg, model, e);
                    break;

                case EventType.reset_to_default:
                    result = RunResetToDefault(pg, model, e);
                    break;

                case EventType.set_property_value:
                    result = RunSetPropertyValue(pg, model, e);
                    break;

                case EventType.show_property:
                    result = RunShowProperty(pg, model, e);
                    break;
            }
            return result;
        }

        private static bool RunDisableProperty(PGGeneralParameters pg, Entities model, Event e)
        {
            // e.Target is a parameter id; the grid maps it to its property id, so the target must
            // have a mapped property.
            pg.EnablePropertyByParameter(e.Target, false);
            return true;
        }

        private static bool RunEnableProperty(PGGeneralParameters pg, Entities model, Event e)
        {
            pg.EnablePropertyByParameter(e.Target, true);
            return true;
        }

        private static bool RunHideProperty(PGGeneralParameters pg, Entities model, Event e)
        {
            pg.VisiblePropertyByParameter(e.Target, false );
            return true;
        }

        private static bool RunShowProperty(PGGeneralParameters pg, Entities model, Event e)
        {
            pg.VisiblePropertyByParameter(e.Target, true);
            return true;
        }

        private static bool RunResetToDefault(PGGeneralParameters pg, Entities model, Event e)
        {
            // Restores the target parameter's value to its DefaultValue.
            Parameter p = model.GetParameter(e.Target);
            p.Value = p.DefaultValue;
            return true;
        }

        private static bool RunSetPropertyValue(PGGeneralParameters pg, Entities model, Event e)
        {
            Parameter p = model.GetParameter(e.Target);
            // When TargetLocalize is set, TargetValue is used as a resource key and the localized
            // text is stored instead of the key itself.
            if (!e.TargetLocalize)
            {
                p.Value = e.TargetValue;
            }
            else
            {
                p.Value = Internationalization.Localize.RM.GetString(e.TargetValue);
            }
            return true;
        }

    }
}
