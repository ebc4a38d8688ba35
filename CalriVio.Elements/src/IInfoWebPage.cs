/*
 * Declares the settings of a web-page element: its address, a scroll mode with its duration, and a
 * refresh period.
 */
using System.ComponentModel;

using CalriVio.Model;
using PortalBuilder.Base;

namespace CalriVio.Elements
{
    public interface IInfoWebPage : IInfoElement
    {
        #region Properties

        [Browsable(true),
        CategoryAttribute("INFO_WEB_OPTTIONS_CATEGORY"),
        DescriptionAttribute("INFO_VIDEO_URL_DESCRIPTION"),
        DisplayNameAttribute("INFO_VIDEO_URL_DISPLAY_NAME")]
        string URL { get; set; }

        /// <summary>
        /// Uses the same ScrollTypeEnum as IInfoRSS, so the choices are None, Down and Right.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_WEB_SCROLL_CATEGORY"),
        DescriptionAttribute("INFO_WEB_SCROLL_TYPE_DESCRIPTION"),
        DisplayNameAttribute("INFO_WEB_SCROLL_TYPE_DISPLAY_NAME")]
        ScrollTypeEnum ScrollType { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_WEB_SCROLL_CATEGORY"),
        DescriptionAttribute("INFO_WEB_SCROLL_DURATION_DESCRIPTION"),
        DisplayNameAttribute("INFO_WEB_SCROLL_DURATION_DISPLAY_NAME")]
        int ScrollDuration { get; set; }

        /// <summary>
        /// RefreshPeriod is grouped with URL in the options category rather than with the scroll
        /// settings. It is an int with no range check here.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_WEB_OPTTIONS_CATEGORY"),
        DescriptionAttribute("INFO_WEB_REFRESH_PERIOD_TYPE_DESCRIPTION"),
        DisplayNameAttribute("INFO_WEB_REFRESH_PERIOD_TYPE_DISPLAY_NAME")]
        int RefreshPeriod { get; set; }

        #endregion
    }
}
