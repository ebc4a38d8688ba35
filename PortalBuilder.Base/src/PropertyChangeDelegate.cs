namespace PortalBuilder.Base
{
    /// <summary>
    /// the delegate of a property change(delegate property)
    /// </summary>
    public delegate void PropertyChangeDelegate(string propertyName);
}
