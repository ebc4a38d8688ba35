/*
 * Declares the settings of an RSS element: the feed address, two separate periods for reloading
 * and for changing content, and a scroll mode with its duration.
 */
using System.ComponentModel;

using CalriVio.Model;
using PortalBuilder.Base;

namespace CalriVio.Elements
{
    public interface IInfoRSS : IInfoElement
    {
        #region Properties

        [Browsable(true),
        CategoryAttribute("INFO_RSS_OPTIONS_CATEGORY"),
        DescriptionAttribute("INFO_RSS_URL_DESCRIPTION"),
        DisplayNameAttribute("INFO_RSS_URL_DISPLAY_NAME")]
        string URL { get; set; }
        /// <summary>
        /// An int with no stated unit or range. The interface does not constrain it, so zero or
        /// negative values pass through to the implementing element.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_RSS_OPTIONS_CATEGORY"),
        DescriptionAttribute("INFO_RSS_RELOAD_CONTENT_PERIOD_DESCRIPTION"),
        DisplayNameAttribute("INFO_RSS_RELOAD_CONTENT_PERIOD_DISPLAY_NAME")]
        int ReloadContentPeriod { get; set; }

        [Browsable(true),
        CategoryAttribute("INFO_RSS_OPTIONS_CATEGORY"),
        DescriptionAttribute("INFO_RSS_CHANGE_CONTENT_PERIOD_DESCRIPTION"),
        DisplayNameAttribute("INFO_RSS_CHANGE_CONTENT_PERIOD_DISPLAY_NAME")]
        int ChangeContentPeriod { get; set; }

        /// <summary>
        /// Takes a ScrollTypeEnum value: None, Down or Right. The same pair of scroll properties
        /// appears on IInfoWebPage.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_RSS_SCROLL_CATEGORY"),
        DescriptionAttribute("INFO_RSS_SCROLL_TYPE_DESCRIPTION"),
        DisplayNameAttribute("INFO_RSS_SCROLL_TYPE_DISPLAY_NAME")]
        ScrollTypeEnum ScrollType { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_RSS_SCROLL_CATEGORY"),
        DescriptionAttribute("INFO_RSS_SCROLL_DURATION_DESCRIPTION"),
        DisplayNameAttribute("INFO_RSS_SCROLL_DURATION_DISPLAY_NAME")]
        int ScrollDuration { get; set; }

        #endregion
    }
}
