using System;

namespace PortalBuilder.Base
{
    /// <summary>
    /// Defines inteface IMementoState
    /// for storing object state  
    /// </summary>
    public interface IMementoState
    {
        /// <summary>
        /// The key under which IMementoService saves, finds and removes a state.
        /// </summary>
        String Identifier { get; set; }

        void AddValue(String identifier, object value);

        object GetValue(String identifier);
    }
    /// <summary>
    /// Represents inteface IMementoService
    /// service that that serves for storing object state.    
    /// </summary>
    public interface IMementoService
    {
        /// <summary>
        /// Save memento state
        /// </summary>
        /// <param name="iMementoState"></param>
        void SaveMemento(IMementoState iMementoState);
        /// <summary>
        /// Gets stored memento state
        /// </summary>
        /// <param name="memetoIdentifier">memento state identifier</param>
        /// <returns>IMementoState</returns>
        IMementoState GetMemento(String memetoIdentifier);

        /// <summary>
        /// Removes state fromsStack
        /// </summary>
        /// <param name="memetoIdentifier"></param>
        void RemoveMemento(String memetoIdentifier);

        /// <summary>
        /// These overloads take the object and an identifier instead of a ready-made IMementoState.
        /// </summary>
        void SetMemntoState(object obj, String mementoIdentifier);

        void SaveMemento(object obj, String memetoIdentifier);
    }
}
