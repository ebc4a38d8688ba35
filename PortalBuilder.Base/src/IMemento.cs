namespace PortalBuilder.Base
{
    /// <summary>
    /// IMemento interface gives functionality to object that implement it
    /// To store their current state. It enables object to set and restore their dtate.
    /// </summary>
    public interface IMemento
    {
        /// <summary>
        /// The returned state must be accepted by SetMemento to restore the object.
        /// </summary>
        IMementoState CreateMemento();
        void SetMemento(IMementoState iMementoState);

    }
}
