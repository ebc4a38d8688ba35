/*
 * Contract for a page. A page holds an element collection and a page size, and it can be started,
 * stopped, closed or toggled through Play. It also carries a schedule window with start and end
 * events and a gradient background.
 */
using System;
using System.Drawing;

namespace CalriVio.Model
{
  public delegate void SchedulePresentationHandler(object sender, EventArgs args);

  public interface IInfoPage : IInfoBaseModel
  {
    /// <summary>
    /// This is typed as the concrete CInfoElementCollection, not IInfoElementCollection.
    /// </summary>
    CInfoElementCollection Elements { get; set; }
    Size PageSize { get; set; }
    /// <summary>
    /// Scheduled, StartTime and EndTime describe a time window, and ScheduleStart and ScheduleEnd
    /// are its matching events.
    /// </summary>
    bool Scheduled { get; set; }
    DateTime StartTime { get; set; }
    DateTime EndTime { get; set; }

    void Start();

    void Stop();

    void Close();

    /// <summary>
    /// Setting true starts the page, false stops it.
    /// </summary>
    bool Play { get; set; }

    double Zoom { get; set; }

    Color BackgroundColor1 { get; set; }

    Color BackgroundColor2 { get; set; }

    GradientModeEnum BackGradient { get; set; }

    event SchedulePresentationHandler ScheduleStart;

    event SchedulePresentationHandler ScheduleEnd;
  }
}
