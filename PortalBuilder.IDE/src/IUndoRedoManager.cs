/*
 * Exposes an UndoRedoManager instance to callers.
 */
using PortalBuilder.Base.Undo;

namespace PortalBuilder.IDE
{
    public interface IUndoRedoManager
    {
        UndoRedoManager Manager {get;}
    }
}
