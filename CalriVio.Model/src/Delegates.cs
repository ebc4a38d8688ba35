/*
 * Event signatures for element moves, actions, dirty changes, tree node ID changes and node
 * deletion, along with the four ways an element's stacking order can change.
 */
using System;

namespace CalriVio.Model
{
  public delegate void ElementMoveHandler(object sender, ElementMoveEventArgs args);

  /// <summary>
  /// Whole-stack moves (front or back) versus one-step moves (forward or back one).
  /// </summary>
  public enum ElementMoveTypeEnum
  {
    BringToFront,
    SendToBack,
    ForwardOne,
    BackOne
  }

  public delegate void ElementActionHandler(object sender, EventArgs args);

  public delegate void ElementDirtyHandler(object sender, ElementDirtyEventArgs args);

  public delegate void CustomTreeNodeGuidChangedHandler(object source, CustomTreeNodeGuidChangedEventArgs args);

  public delegate void DeleteNonVirtualNodeHandler(object sender, DeleteNonVirtualNodeEventArgs args);
}
