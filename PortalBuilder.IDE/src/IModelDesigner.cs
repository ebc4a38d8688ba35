/*
 * Contract for window content that edits an info base model named by a type string. Each editing
 * command is an Allow flag paired with a bool-returning action. Saving uses CancelEventHandler, so
 * a handler can set Cancel, and Saved is a plain notification.
 */
using CalriVio.Model;
using System;

namespace PortalBuilder.IDE
{
    public interface IModelDesigner :IWindowContent
    {
        #region Properties
        IInfoBaseModel Model { get; set; }
        string ModelType { get; }

        bool AllowUndo { get; }
        bool Undo();

        bool AllowRedo { get; }
        bool Redo();

        bool AllowCut { get; }
        bool Cut();

        bool AllowCopy { get; }
        bool Copy();

        bool AllowPaste { get; }
        bool Paste();

        bool AllowDelete { get; }
        bool Delete();

        bool Save();

        object SelectedElement { get; set; }
        #endregion
        event System.ComponentModel.CancelEventHandler Saving;
        event EventHandler Saved;

    }
}
