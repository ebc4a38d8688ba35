/*
 * Declares the settings of a slide-show element: the list of image paths, edited with
 * ElementSlideShowPropertyEditor, a transition with its duration, and whether transitions are
 * random and whether the show loops.
 */
using System.ComponentModel;

using CalriVio.Model;
using CalriVio.ImageEffects;
using PortalBuilder.Base;

namespace CalriVio.Elements
{
    public interface IInfoSlideShow : IInfoElement
    {
        #region Properties

        /// <summary>
        /// An array rather than the single path used on IInfoImage. Nothing at this level rules out
        /// a null or empty array.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_SLIDE_SHOW_OPTTIONS_CATEGORY"),
        DescriptionAttribute("INFO_SLIDE_SHOW_IMAGE_PATH_DESCRIPTION"),
        DisplayNameAttribute("INFO_SLIDE_SHOW_IMAGE_PATH_DISPLAY_NAME"),
        System.ComponentModel.EditorAttribute(typeof(ElementSlideShowPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        string[] ImagePaths { get; set; }
        /// <summary>
        /// Uses the same enum and editor as IInfoImage.Transition.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_SLIDE_SHOW_TRANSITION_CATEGORY"),
        DescriptionAttribute("INFO_SLIDE_SHOW_TRANSITION_DESCRIPTION"),
        DisplayNameAttribute("INFO_SLIDE_SHOW_TRANSITION_DISPLAY_NAME"),
        System.ComponentModel.EditorAttribute(typeof(ImgTransitionPropertyEditor), typeof(System.Drawing.Design.UITypeEditor))]
        ImageTransitionEnum Transition { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_SLIDE_SHOW_TRANSITION_CATEGORY"),
        DescriptionAttribute("INFO_SLIDE_SHOW_TRANSITION_DURATION_DESCRIPTION"),
        DisplayNameAttribute("INFO_SLIDE_SHOW_TRANSITION_DURATION_DISPLAY_NAME")]
        double TransitionDuration { get; set; }

        /// <summary>
        /// Sits in the options category with the image paths rather than in the transition category
        /// beside Transition, so the grid shows it in that group.
        /// </summary>
        [Browsable(true),
        CategoryAttribute("INFO_SLIDE_SHOW_OPTTIONS_CATEGORY"),
        DescriptionAttribute("INFO_SLIDE_SHOW_RANDOM_TRANSITION_DESCRIPTION"),
        DisplayNameAttribute("INFO_SLIDE_SHOW_RANDOM_TRANSITION_DISPLAY_NAME")]
        bool RandomTransition { get; set; }
        [Browsable(true),
        CategoryAttribute("INFO_SLIDE_SHOW_OPTTIONS_CATEGORY"),
        DescriptionAttribute("INFO_SLIDE_SHOW_LOOP_DESCRIPTION"),
        DisplayNameAttribute("INFO_SLIDE_SHOW_LOOP_DISPLAY_NAME")]
        bool Loop { get; set; }

        #endregion
    }
}
