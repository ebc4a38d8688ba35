using System;
using System.Collections.Generic;
using System.ComponentModel;


namespace PortalBuilder.IDE
{
    #region IPropertyGridObject

    /// <summary>
    /// Interface für die Selecteton des zugrundelliegenden Objektes
    /// der PropertyGrid
    /// </summary>
    public interface IPropertyGridObject
    {
        #region public Methods

        /// <summary>
        /// liefert alle Objekte, die der PropertyDescriptor
        /// support soll. dabei können auch null Instanzen zurückgegeben werden
        /// z.Bsp: beim kopieren von Elementen und der Element.ID  = -1
        /// </summary>
        System.Collections.IEnumerable GetObjects();

        #endregion
        #region Public Properties

        event EventHandler SelectedGridObjectChanged;
        object SelectedObject { get; set; }
        /// <summary>
        /// A delegate property rather than an event, so callers read it and may get null.
        /// </summary>
        PropertyGridValueEventHandler PropertyGridValueChanged { get; }
 
        #endregion
    }
    #endregion
}
