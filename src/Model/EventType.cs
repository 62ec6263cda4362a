/*
 * Kinds of action an event applies to its target; the parser maps hyphenated event ids onto these.
 */
using calravia.common.GeneralParameters.Model;

namespace calravia.common.GeneralParameters.Model
{
    /// <summary>
    /// Event type
    /// </summary>
    internal enum EventType : int
    {
        undefined,
        enable_property, 
        disable_property, 
        hide_property, 
        show_property, 
        set_property_value,
        reset_to_default
    };
}
