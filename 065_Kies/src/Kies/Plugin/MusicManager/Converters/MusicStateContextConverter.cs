/*
 * Decides whether a play or pause button is shown, from a bound playback state, the active music
 * list view and an outer visibility. The converter parameter names the button as "Play" or
 * "Pause". A button is collapsed when its action matches the current state: Play hides while
 * playing, and Pause hides while paused or stopped. The Thumbnail view reads its state from
 * values[1], and the other views read values[0].
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Kies.Plugin.MusicManager.Converters
{
    public class MusicStateContextConverter : IMultiValueConverter
    {
        public enum PlayStates
        {
            Play,
            Pause,
            Stop
        }

        public enum MusicListView
        {
            List,
            Thumbnail,
            Detail
        }

        //Tag ¿Ãπ÷, ListView ¡§∫∏
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding must supply at least four values. If values[3] is Collapsed, the button
            // is hidden whatever the play state, and this check sits outside the try block.
            if (values[3] != null && values[3] is Visibility && (Visibility)values[3] == Visibility.Collapsed)
            {
                return Visibility.Collapsed;
            }

            try
            {
                // The unboxing casts in this block require exact types: values[2] must be a
                // MusicListView and the states must be boxed Int64. A mismatch throws and is
                // caught below as Collapsed.
                var selectedListView = (MusicListView)values[2];
                var buttonTag = parameter as String;

                if (buttonTag != null)
                {
                    var ret = Visibility.Collapsed;

                    if (selectedListView == MusicListView.Thumbnail)
                    {
                        // An unset state leaves ret at Collapsed, so the button stays hidden until
                        // the state binding resolves.
                        if (values[1] != DependencyProperty.UnsetValue)
                        {
                            var state = (Int64)values[1];

                            // The states compare as 0 = Play, 1 = Pause and 2 = Stop. For example,
                            // tag "Pause" with state 0 is Visible, while tag "Play" with state 0
                            // is Collapsed. A tag other than "Play" or "Pause" matches no clause
                            // and is Visible whenever the state is set.
                            if ((buttonTag.CompareTo("Play") == 0 && state == (Int64)PlayStates.Play) ||
                                (buttonTag.CompareTo("Pause") == 0 && state == (Int64)PlayStates.Pause) ||
                                (buttonTag.CompareTo("Pause") == 0 && state == (Int64)PlayStates.Stop))
                            {
                                ret = Visibility.Collapsed;
                            }
                            else
                            {
                                ret = Visibility.Visible;
                            }
                        }

                        return ret;
                    }
                    
                    // The List and Detail views reach this point and use values[0] in place of
                    // values[1], applying the same rule.
                    if (values[0] != DependencyProperty.UnsetValue)
                    {
                        var state = (Int64)values[0];

                        if ((buttonTag.CompareTo("Play") == 0 && state == (Int64)PlayStates.Play) ||
                            (buttonTag.CompareTo("Pause") == 0 && state == (Int64)PlayStates.Pause) ||
                            (buttonTag.CompareTo("Pause") == 0 && state == (Int64)PlayStates.Stop))
                        {
                            ret = Visibility.Collapsed;
                        }
                        else
                        {
                            ret = Visibility.Visible;
                        }
                    }

                    return ret;
                }
                // Without a string parameter the converter cannot tell which button it is for, so
                // it hides it.
                return Visibility.Collapsed;
            }
            catch (Exception)
            {
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
