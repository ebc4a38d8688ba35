/*
 * Records the adding of an info element to a page as one undo/redo step. Undo removes the stored
 * element from the manager's owning page and pushes this item onto the redo stack, and Redo
 * inserts the element again and pushes the item back onto the undo stack. Both keep RequireUndo
 * off while they run.
 */
using System;
using System.Windows.Forms;

using CalriVio.Model;
using CalriVio.Services;

using PortalBuilder.Base.Undo;

namespace CalriVio.Page
{
    public class ElementAddUndoRedo : UndoRedoManager.UndoRedoStackItem
    {
        /// <summary>
        /// The same element instance is removed and reinserted on every Undo and Redo.
        /// </summary>
        private IInfoElement m_Element = null;

        /// <summary>
        /// Konstruktor, pro ulozeni/obnoveni ve forme 'Undo/Redo'
        /// </summary>
        /// <param name="element">Vkladany 'Info element'</param>
        public ElementAddUndoRedo(IInfoElement element) : 
                base(element, "AddElement", "")
        {
            m_Element = element;
        }

        ~ElementAddUndoRedo()
        {
            m_Element = null;
        }

        /// <summary>
        /// Provadi 'UNDO = zpet', originalni data, vymaz ziskaneho 'Info elementu'
        /// </summary>
        public override void Undo(UndoRedoManager undoRedoManager)
        {
            try
            {
                // Stays off during the page change and is reset to true in finally, even if a step
                // throws.
                undoRedoManager.RequireUndo = false;

                ucPage page = undoRedoManager.Owner as ucPage;
                // An owner that is not a ucPage gives null here, so this call throws into the
                // catch below.
                page.RemoveElement(m_Element);

                // Skipped when removal throws, so the item then lands on neither stack.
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
        /// Provadi 'REDO = vpred', znovu vlozi 'Info element'
        /// </summary>
        public override void Redo(UndoRedoManager undoRedoManager)
        {
            try
            {
                undoRedoManager.RequireUndo = false;

                ucPage page = undoRedoManager.Owner as ucPage;
                page.InsertNewElement(m_Element);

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
