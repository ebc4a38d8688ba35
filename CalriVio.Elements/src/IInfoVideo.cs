/*
 * Declares the settings of a video element: the file path, picked with the standard FileNameEditor
 * open-file dialog, mute and loop switches, and trim start and end times.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;

using CalriVio.Model;
using PortalBuilder.Base;

namespace CalriVio.Elements
{
    public interface IInfoVideo : IInfoElement
    {
        #region Properties

        /// <summary>
        /// FileNameEditor comes from System.Windows.Forms.Design and returns the chosen file's full
        /// path as the new string.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_VIDEO_OPTTIONS_CATEGORY"),
        DescriptionAttribute("INFO_VIDEO_PATH_DESCRIPTION"),
        DisplayNameAttribute("INFO_VIDEO_PATH_DISPLAY_NAME"),
        System.ComponentModel.EditorAttribute(typeof(FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        string VideoPath { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_VIDEO_OPTTIONS_CATEGORY"),
        DescriptionAttribute("INFO_VIDEO_MUTE_DESCRIPTION"),
        DisplayNameAttribute("INFO_VIDEO_MUTE_DISPLAY_NAME")]
        bool Mute { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_VIDEO_OPTTIONS_CATEGORY"),
        DescriptionAttribute("INFO_VIDEO_LOOP_DESCRIPTION"),
        DisplayNameAttribute("INFO_VIDEO_LOOP_DISPLAY_NAME")]
        bool Loop { get; set; }

        /// <summary>
        /// Start and end are independent doubles with no unit or order enforced here, so nothing at
        /// this level stops an end time that falls before the start.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_VIDEO_TRIM_CATEGORY"),
        DescriptionAttribute("INFO_VIDEO_START_TIME_DESCRIPTION"),
        DisplayNameAttribute("INFO_VIDEO_START_TIME_DISPLAY_NAME")]
        double StartTime { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_VIDEO_TRIM_CATEGORY"),
        DescriptionAttribute("INFO_VIDEO_END_TIME_DESCRIPTION"),
        DisplayNameAttribute("INFO_VIDEO_END_TIME_DISPLAY_NAME")]
        double EndTime { get; set; }

        #endregion
    }
}
