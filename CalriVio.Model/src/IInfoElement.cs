/*
 * Contract for an element on a page. It covers layout (position, size, client area, zoom),
 * appearance (gradient background and border, image, rounded corners), runtime Start and Stop,
 * selection, resource file handling, and dirty tracking. It also raises events for user actions
 * such as selection, deletion, cut, copy and stacking moves.
 */
using System.Drawing;
using System.Windows.Forms;
using PortalBuilder.Base;
using PortalBuilder.Base.Inercept;

namespace CalriVio.Model
{
  /// <summary>
  /// Extends the shared model members and INotifyPropertyChange, so an element is also named, saved
  /// and initialised like the other models.
  /// </summary>
  public interface IInfoElement : IInfoBaseModel, INotifyPropertyChange
  {
    Point ModelPosition { get; set; }

    Size ModelSize { get; set; }

    Color BackgroundColor1 { get; set; }

    Color BackgroundColor2 { get; set; }

    GradientModeEnum BackGradient { get; set; }

    string BackgroundImagePath { get; set; }

    bool ShowImage { get; set; }

    int BorderWidth { get; set; }

    Color BorderColor1 { get; set; }

    Color BorderColor2 { get; set; }

    GradientModeEnum BorderGradient { get; set; }

    /// <summary>
    /// The Windows Forms control and icon for this element in the layout view.
    /// </summary>
    Control LayoutControl { get; }

    Icon LayoutIcon { get; }

    Rectangle ClientArea { get; set; }

    void Start();

    void Stop();

    bool RoundedCorners { get; set; }

    int Curvature { get; set; }

    bool ShowConfig();

    void CopyResourceFiles(string DestDir);

    void DeleteResourceFiles();

    void SelectElement();

    void DeselectElement();

    bool IsElementSelected();

    /// <summary>
    /// IsDirty is paired with the ElementIsDirty event for reporting unsaved changes.
    /// </summary>
    bool IsDirty { get; set; }

    double Zoom { get; set; }

    event ElementActionHandler ElementSelected;

    event ElementActionHandler ElementDeleted;

    event ElementDirtyHandler ElementIsDirty;

    event ElementActionHandler ElementCut;

    event ElementActionHandler ElementCopy;

    event ElementMoveHandler ElementMove;
  }
}
