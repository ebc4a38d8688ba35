using System;
using System.Windows.Forms;

using CalriVio.Model;
using CalriVio.Services;

using PortalBuilder.Base.Undo;

namespace CalriVio.Page
{
    /// <summary>
    /// Undo step for an element removed from a page; it keeps the removed instance so that undo can
    /// insert the same object back.
    /// </summary>
    public class ElementRemoveUndoRedo : UndoRedoManager.UndoRedoStackItem
    {
        private IInfoElement m_Element = null;

        /// <summary>
        /// Konstruktor, pro ulozeni/obnoveni ve forme 'Undo/Redo'
        /// </summary>
        /// <param name="element">Mazany 'Info element'</param>
        public ElementRemoveUndoRedo(IInfoElement element)
            : base(element, "RemoveElement", "")
        {
            m_Element = element;
        }

        ~ElementRemoveUndoRedo()
        {
            m_Element = null;
        }

        /// <summary>
        /// Provadi 'UNDO = zpet', originalni data, zruseni provedeneho mazani
        /// </summary>
        public override void Undo(UndoRedoManager undoRedoManager)
        {
            try
            {
                // Recording stays off during the reinsert so that it does not create a new undo
                // step.
                undoRedoManager.RequireUndo = false;

                ucPage page = undoRedoManager.Owner as ucPage;
                page.InsertNewElement(m_Element);

                // Only reached when the insert succeeded; a failure is shown to the user and this
                // step is placed on neither stack.
                undoRedoManager.AddToRedo(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, cydeNex.Language.GetString("STR_CALRIVIO_ERROR"));
            }
            finally
            {
                undoRedoManager.RequireUndo = true;
            }
        }

        /// <summary>
        /// Provadi 'REDO = vpred', znovu smaze 'Info element'
        /// </summary>
        public override void Redo(UndoRedoManager undoRedoManager)
        {
            try
            {
                undoRedoManager.RequireUndo = false;

                ucPage page = undoRedoManager.Owner as ucPage;
                // Same cast as in Undo: an owner that is not a ucPage makes page null and this
                // call throws.
                page.RemoveElement(m_Element);

                undoRedoManager.AddToUndo(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, cydeNex.Language.GetString("STR_CALRIVIO_ERROR"));
            }
            finally
            {
                undoRedoManager.RequireUndo = true;
            }
        }
    }
}
