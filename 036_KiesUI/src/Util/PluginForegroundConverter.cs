/*
 * Converts a PluginCategoryEnum value into a frozen SolidColorBrush, with the converter parameter
 * naming an interaction state. Media and ChildMedia, File, and Application each have their own
 * colors for no parameter, "pointover", "pressed", "selected" and any other text. All three share
 * a single "pointover" color. Communication, Message, Backup and SideSyncApplication always get
 * Magenta. A null value, or one that cannot be unboxed to the enum, gives black.
 */
using System;
using Kies.Interface.Framework;
using System.Windows.Data;
using System.Windows.Media;

namespace Kies.UI.Util
{
    public class PluginForegroundConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter 멤버

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Every path that reaches a return assigns a new brush here and freezes it, so no
            // brush is shared between calls.
            SolidColorBrush resultBrush = null;

            if (value != null)
            {
                try
                {
                    resultBrush = new SolidColorBrush();

                    // Only this brush's Color is copied, and it is the one "pointover" color used
                    // by every category that has states.
                    SolidColorBrush pointedBrush = new SolidColorBrush(Color.FromArgb(0xff, 220, 218, 212));

                    // An unboxing cast: a value that cannot be unboxed to PluginCategoryEnum
                    // throws InvalidCastException, which the catch below turns into black.
                    switch ((PluginCategoryEnum)value)
                    {
                        case PluginCategoryEnum.Media:
                        case PluginCategoryEnum.ChildMedia:
                            #region MenuItem block
                            // A null parameter gives the base color. Otherwise the parameter's
                            // ToString() is lowercased before matching, so "PointOver" and
                            // "pointover" both match, and any unrecognized text gets the last
                            // color.
                            if (parameter == null)
                            {
                                resultBrush.Color = Color.FromArgb(0xff, 31, 157, 229);
                            }
                            else
                            {
                                if (parameter.ToString().ToLower().Equals("pointover"))
                                {
                                    resultBrush.Color = pointedBrush.Color;
                                }
                                else if (parameter.ToString().ToLower().Equals("pressed"))
                                {
                                    resultBrush.Color = Color.FromArgb(0xff, 42, 161, 229);
                                }
                                else if (parameter.ToString().ToLower().Equals("selected"))
                                {
                                    resultBrush.Color = Color.FromArgb(0xff, 110, 209, 249);
                                }
                                else
                                {
                                    resultBrush.Color = Color.FromArgb(0xff, 44, 181, 189);
                                }
                            }

                            #endregion

                            break;
                        case PluginCategoryEnum.File:
                            #region MenuItem block
                            if (parameter == null)
                            {
                                resultBrush.Color = Color.FromArgb(0xff, 104, 163, 0);
                            }
                            else
                            {
                                if (parameter.ToString().ToLower().Equals("pointover"))
                                {
                                    resultBrush.Color = pointedBrush.Color;
                                }
                                else if (parameter.ToString().ToLower().Equals("pressed"))
                                {
                                    resultBrush.Color = Color.FromArgb(0xff, 107, 160, 11);
                                }
                                else if (parameter.ToString().ToLower().Equals("selected"))
                                {
                                    resultBrush.Color = Color.FromArgb(0xff, 190, 225, 77);
                                }
                                else
                                {
                                    resultBrush.Color = Color.FromArgb(0xff, 178, 214, 66);
                                }
                            }
                            #endregion

                            break;
                        case PluginCategoryEnum.Application:
                            #region MenuItem block
                            if (parameter == null)
                            {
                                resultBrush.Color = Color.FromArgb(0xff, 255, 144, 0);
                            }
                            else
                            {
                                if (parameter.ToString().ToLower().Equals("pointover"))
                                {
                                    resultBrush.Color = pointedBrush.Color;
                                }
                                else if (parameter.ToString().ToLower().Equals("pressed"))
                                {
                                    resultBrush.Color = Color.FromArgb(0xff, 240, 174, 38);
                                }
                                else if (parameter.ToString().ToLower().Equals("selected"))
                                {
                                    resultBrush.Color = Color.FromArgb(0xff, 255, 199, 66);
                                }
                                else
                                {
                                    // For Application an unrecognized parameter gives the same
                                    // color as a null parameter.
                                    resultBrush.Color = Color.FromArgb(0xff, 255, 144, 0);
                                }
                            }
                            #endregion
                            break;
                        case PluginCategoryEnum.Communication:
                        case PluginCategoryEnum.Message:
                        case PluginCategoryEnum.Backup:
                        case PluginCategoryEnum.SideSyncApplication:
                            // These categories ignore the parameter entirely.
                            resultBrush.Color = Colors.Magenta;
                            break;
                    }

                    // Categories not listed in the switch leave the brush at its default color.
                    // Freeze makes the brush unmodifiable, which is why the Color must be set
                    // before this call.
                    resultBrush.Freeze();

                    return resultBrush;
                }
                catch (Exception )
                {
                    // Any exception from the cast or the switch yields black rather than failing
                    // the binding.
                    resultBrush.Color = Colors.Black;

                    resultBrush.Freeze();

                    return resultBrush;
                }
            }
            else
            {
                // A null value takes this path without entering the switch.
                resultBrush = new SolidColorBrush();

                resultBrush.Color = Colors.Black;

                resultBrush.Freeze();

                return resultBrush;
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion
    }
}
