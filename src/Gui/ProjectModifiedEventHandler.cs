/*
 * Declares a handler signature taking a sender and an untyped argument object.
 */
using System;

namespace calravia.common.GeneralParameters.Gui
{
    public delegate void ProjectModifiedEventHandler(object sender, Object args);
}
