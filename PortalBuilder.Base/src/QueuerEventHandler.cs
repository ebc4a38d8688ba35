namespace PortalBuilder.Base
{
    /// <summary>
    /// the delegation of a queuer eventhandler
    /// </summary>
    public delegate void QueuerEventHandler<TObj>(CQueuer<TObj> sender, TObj queueObj);
}
