/*
 * Builds scroll bar resource key strings by concatenating a class prefix, a state name and a part
 * name, with nothing between them. The state and part names are kept in their own classes and are
 * read once, when ThemeColors initializes its fields.
 */
using System.Windows;

namespace DevComponents.WpfSchedule
{
    public static class ThemeColors
    {
        /// <summary>
        /// Must stay above the fields that use it: static initializers run in declaration order,
        /// and a field read before its initializer runs is still null, which concatenation treats
        /// as empty.
        /// </summary>
        public static string ScrollBarClass = "ScrollBar";
        /// <summary>
        /// Example: "ScrollBar" + "Normal" + "Background" gives "ScrollBarNormalBackground".
        /// </summary>
        public static string ScrollBarNormalBackground = ScrollBarClass + ScrollBarStateColorKeys.Normal + ScrollBarPartColorKeys.Background;
        public static string ScrollBarNormalBorder = ScrollBarClass + ScrollBarStateColorKeys.Normal + ScrollBarPartColorKeys.Border;
        public static string ScrollBarNormalButtonBackground = ScrollBarClass + ScrollBarStateColorKeys.Normal + ScrollBarPartColorKeys.ButtonBackground;
        public static string ScrollBarNormalButtonBorder = ScrollBarClass + ScrollBarStateColorKeys.Normal + ScrollBarPartColorKeys.ButtonBorder;
        public static string ScrollBarNormalButtonForeground = ScrollBarClass + ScrollBarStateColorKeys.Normal + ScrollBarPartColorKeys.ButtonForeground;
        public static string ScrollBarNormalThumbBackground = ScrollBarClass + ScrollBarStateColorKeys.Normal + ScrollBarPartColorKeys.ThumbBackground;
        public static string ScrollBarNormalThumbBorder = ScrollBarClass + ScrollBarStateColorKeys.Normal + ScrollBarPartColorKeys.ThumbBorder;
        public static string ScrollBarNormalThumbForeground = ScrollBarClass + ScrollBarStateColorKeys.Normal + ScrollBarPartColorKeys.ThumbForeground;

        public static string ScrollBarHoverButtonBackground = ScrollBarClass + ScrollBarStateColorKeys.Hover + ScrollBarPartColorKeys.ButtonBackground;
        public static string ScrollBarHoverButtonBorder = ScrollBarClass + ScrollBarStateColorKeys.Hover + ScrollBarPartColorKeys.ButtonBorder;

        public static string ScrollBarPressedButtonBackground = ScrollBarClass + ScrollBarStateColorKeys.Pressed + ScrollBarPartColorKeys.ButtonBackground;
        public static string ScrollBarPressedButtonBorder = ScrollBarClass + ScrollBarStateColorKeys.Pressed + ScrollBarPartColorKeys.ButtonBorder;

        /// <summary>
        /// The ButtonHover state string is "ButtonPartHover", so this key is
        /// "ScrollBarButtonPartHoverButtonBackground", which differs from the field's name.
        /// </summary>
        public static string ScrollBarButtonHoverButtonBackground = ScrollBarClass +  ScrollBarStateColorKeys.ButtonHover + ScrollBarPartColorKeys.ButtonBackground;
        public static string ScrollBarButtonHoverButtonBorder = ScrollBarClass + ScrollBarStateColorKeys.ButtonHover + ScrollBarPartColorKeys.ButtonBorder;

        public static string ScrollBarHoverThumbBorder = ScrollBarClass + ScrollBarStateColorKeys.Hover + ScrollBarPartColorKeys.ThumbBorder;
        public static string ScrollBarHoverThumbBackground = ScrollBarClass + ScrollBarStateColorKeys.Hover + ScrollBarPartColorKeys.ThumbBackground;

        public static string ScrollBarPressedThumbBorder = ScrollBarClass + ScrollBarStateColorKeys.Pressed + ScrollBarPartColorKeys.ThumbBorder;
        public static string ScrollBarPressedThumbBackground = ScrollBarClass + ScrollBarStateColorKeys.Pressed +ScrollBarPartColorKeys.ThumbBackground;

    }

    /// <summary>
    /// These fields are writable, but the composed keys keep the values read when ThemeColors was
    /// initialized, so assigning a new state name later does not change them.
    /// </summary>
    public static class ScrollBarStateColorKeys
    {
        public static string Normal = "Normal";
        public static string Hover = "Hover";
        public static string ThumbHover = "ThumbHover";
        public static string ButtonHover = "ButtonPartHover";
        public static string Pressed = "Pressed";
        public static string Disabled = "Disabled";
    }

    /// <summary>
    /// Part names form the last segment of each key. Background, Border and both Foreground parts
    /// are combined only with the Normal state in ThemeColors.
    /// </summary>
    public static class ScrollBarPartColorKeys
    {
        public static string Background = "Background";
        public static string Border = "Border";
        public static string ButtonBackground = "ButtonBackground";
        public static string ButtonForeground = "ButtonForeground";
        public static string ButtonBorder = "ButtonBorder";
        public static string ThumbBackground = "ThumbBackground";
        public static string ThumbForeground = "ThumbForeground";
        public static string ThumbBorder = "ThumbBorder";
    }
}
