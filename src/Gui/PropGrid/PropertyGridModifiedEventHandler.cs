namespace calravia.common.GeneralParameters.Gui.PropGrid
{
    /// <summary>
    /// Event handler used to notify that the user has modified the configuration of the parameters
    /// </summary>
    public delegate void PropertyGridModifiedEventHandler();
}
