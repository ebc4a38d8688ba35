/*
 * Declares the settings of an image element: the picture's path, edited with
 * ElementImagePropertyEditor, plus the transition used to show it and that transition's duration.
 */
using System.ComponentModel;

using CalriVio.Model;
using CalriVio.ImageEffects;
using PortalBuilder.Base;

namespace CalriVio.Elements
{
    public interface IInfoImage : IInfoElement
    {
        #region Properties

        [Browsable(true),
        CategoryAttribute("INFO_IMAGE_OPTTIONS_CATEGORY"),
        DescriptionAttribute("INFO_IMAGE_PATH_DESCRIPTION"),
        DisplayNameAttribute("INFO_IMAGE_PATH_DISPLAY_NAME"),
        System.ComponentModel.EditorAttribute(typeof(ElementImagePropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        string ImagePath { get; set; }

        /// <summary>
        /// The transition and its duration share one category, so the grid groups them apart from
        /// the path.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_IMAGE_TRANSITION_CATEGORY"),
        DescriptionAttribute("INFO_IMAGE_TRANSITION_DESCRIPTION"),
        DisplayNameAttribute("INFO_IMAGE_TRANSITION_DISPLAY_NAME"),
        System.ComponentModel.EditorAttribute(typeof(ImgTransitionPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        ImageTransitionEnum Transition { get; set; }
        /// <summary>
        /// A double with no editor attribute, so the grid edits it as plain text.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_IMAGE_TRANSITION_CATEGORY"),
        DescriptionAttribute("INFO_IMAGE_TRANSITION_DURATION_DESCRIPTION"),
        DisplayNameAttribute("INFO_IMAGE_TRANSITION_DURATION_DISPLAY_NAME")]
        double TransitionDuration { get; set; }

        #endregion
    }
}
