/*
 * Declares the option sets that the element interfaces expose as properties: text effect,
 * alignment and direction for IInfoText, clock style for IInfoClock, scroll mode for IInfoRSS and
 * IInfoWebPage, and image transitions for IInfoImage and IInfoSlideShow.
 */
using System.ComponentModel;

using CalriVio.Model;
using CalriVio.ImageEffects;
using PortalBuilder.Base;

namespace CalriVio.Elements
{
    #region Public Enums

    /// <summary>
    /// Members take implicit values from their order, with the first member as 0, so reordering any
    /// of these enums changes the number behind each name.
    /// </summary>
    public enum TextEffectEnum
    {
        [DescriptionAttribute("Without")]
        None,
        [DescriptionAttribute("Scroll")]
        Scroll,
        [DescriptionAttribute("Bounce")]
        Bounce,
        [DescriptionAttribute("Slide")]
        Slide
    }
    public enum TextAlignmentEnum
    {
        [DescriptionAttribute("Center")]
        Center,
        [DescriptionAttribute("Far")]
        Far,
        [DescriptionAttribute("Near")]
        Near
    }
    public enum DirectionEnum
    {
        [DescriptionAttribute("Left")]
        Left,
        [DescriptionAttribute("Right")]
        Right,
        [DescriptionAttribute("Down")]
        Down,
        [DescriptionAttribute("Up")]
        Up,
    }

    /// <summary>
    /// Digital is value 0, the default of the enum type.
    /// </summary>
    public enum ClockTypeEnum
    {
        [DescriptionAttribute("Digital")]
        Digital,
        [DescriptionAttribute("Analog")]
        Analog
    }

    /// <summary>
    /// Unlike the enums above, this one has no Description attributes, so code that reads them
    /// finds none here.
    /// </summary>
    public enum ScrollTypeEnum
    {
        None,
        Down,
        Right
    }

    /// <summary>
    /// Chosen through ImgTransitionPropertyEditor on the image and slide-show elements. None is the
    /// first member, so it is the enum's default value of 0.
    /// </summary>
    public enum ImageTransitionEnum
    {
        None,
        Fan_Right,
        Fan_Left,
        Appear,
        Bars_Horizontal,
        Bars_Vertical,
        Bar_Horizontal,
        Bar_Vertical,
        Circle_Inside,
        Circle_Outside,
        Expand_Center,
        Expand_RB,
        Expand_LB,
        Expand_RT,
        Expand_LT,
        Diagonal,
        DivisionH_In,
        DivisionH_Out,
        DivisionV_In,
        DivisionV_Out,
        Push_DivisionV_Sides,
        Push_DivisionV_Topes,
        Push_Down,
        Push_Up,
        Push_Right,
        Push_Diagonal_RB,
        Push_Diagonal_LB,
        Push_Diagonal_RT,
        Push_Diagonal_LT,
        Push_Left,
        Strech_Center,
        Strech_RB,
        Strech_LB,
        Strech_RT,
        Strech_LT,
        Rotate_Center,
        Rotate_Spiral_Down,
        Rotate_Spiral_Up,
        BlindsH_Down,
        BlindsH_Up,
        BlindsV_Right,
        BlindsV_Left,
        Clock,
        Clock_AntiClockwise,
        Rotate_RDown,
        Rotate_RUp,
        Rotate_LDown,
        Rotate_LUp,
        Wheel_2Axes,
        Wheel_3Axes,
        Wheel_4Axes,
        Wheel_8Axes,
        Symmetrical_Inside,
        Symmetrical_Outside,
        Symmetrical_Right,
        Symmetrical_Left
    }
    #endregion
}
