/*
 * Holds two multi-binding converters that each return an ImageSource built from pack URIs in the
 * Kies.Theme assembly. MediaControllerBitmapConverter takes an image, a PlayStates value and two
 * name strings. It returns the supplied bitmap while playback is not stopped, and otherwise asks
 * GetPluginDefaultImage for a thumbnail chosen by name. AllShareMediaControllerBitmapConverter
 * picks one of three icons from a bool and an int. Neither converts back.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;
using Microsoft.Win32;
using Kies.Interface.Multimedia;
using System.Globalization;
using Kies.Locale.Resources;

namespace Kies.UI.Util
{
    public class MediaControllerBitmapConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A values[0] that is not a BitmapImage becomes null here, so that case uses a default
            // thumbnail instead.
            BitmapImage innerImage = values[0] as BitmapImage;
            string mainPluginName = "";
            PlayStates playState = PlayStates.Stop;

            ImageSource resultImageSource = null;

            string innerImageFrom = "";

            // The typed path needs at least four values with a PlayStates and two strings; a null
            // string fails the "is string" test and sends control to the fallback branch below.
            if (values != null && values.Length > 3 && values[1] is PlayStates && values[2] is string && values[3] is string)
            {
                playState = (PlayStates)values[1];
                mainPluginName = (string)values[2];
                innerImageFrom = (string)values[3];

                // When stopped, the main plugin's thumbnail is used even if a bitmap was supplied.
                // In any other state the bitmap wins, and without one the thumbnail for values[3]
                // is used.
                if (playState == PlayStates.Stop)
                {
                    resultImageSource = GetPluginDefaultImage(mainPluginName);
                }
                else
                {
                    if (innerImage != null)
                    {
                        resultImageSource = innerImage;
                    }
                    else
                    {
                        if (innerImageFrom == null)
                            resultImageSource = GetPluginDefaultImage(mainPluginName);
                        else
                            resultImageSource = GetPluginDefaultImage(innerImageFrom);
                    }
                }
            }
            else if (values != null)
            {
                // Fallback: the "as" casts give null for non-strings. values[3] is preferred over
                // values[2], and if neither is a string the empty name yields the music thumbnail.
                mainPluginName = values[2] as string;
                innerImageFrom = values[3] as string;

              if (innerImageFrom != null)
              {
                resultImageSource = GetPluginDefaultImage(innerImageFrom);
              }
              else
              {
                if (mainPluginName != null)
                {
                  resultImageSource = GetPluginDefaultImage(mainPluginName);
                }
                else {
                  resultImageSource = GetPluginDefaultImage(string.Empty);
                }
              }
            }

            return resultImageSource;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        private ImageSource GetPluginDefaultImage(string pluginName)
        {
            // For a null or empty name, a failure while creating the image returns null; the named
            // branch below has no try, so its exceptions reach the caller.
            if (string.IsNullOrEmpty(pluginName))
            {
                try
                {

                    return new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Common/MediaControllerThumbMusic.png"));
                }
                catch (Exception )
                {
                    return null;
                }
            }
            else
            {
                ImageSource resultImageSource = null;

                #region if else block
                // Names are compared with exact string equality against the Res strings. A name
                // equal to Res.MNU_Video gives the video thumbnail, and any unmatched name falls
                // through to the music thumbnail.
                if (pluginName.Equals(Res.MNU_Music))
                {
                    
                    resultImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Common/MediaControllerThumbMusic.png"));
                }
                else if (pluginName.Equals(Res.MNU_Video))
                {
                    resultImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Common/MediaControllerThumbVideo.png"));
                }
                else if (pluginName.Equals(Res.MNU_PodcastMainTitle))
                {
                    resultImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Common/MediaControllerThumbPodcast.png"));
                }
                else
                {
                    resultImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Common/MediaControllerThumbMusic.png"));
                }
                #endregion

                return resultImageSource;
            }
        }
    }


    public class AllShareMediaControllerBitmapConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                ImageSource resultImageSource = null;

                // Only exactly two values, a bool followed by an int, produce an image; any other
                // shape returns null.
                if (values != null && values.Length == 2)
                {
                    if (values[0] != null && values[0] is bool && values[1] != null && values[1] is int)
                    {
                        // False gives the "nor" icon whatever the count. True with a count below
                        // 1, such as 0 or -2, gives the sync icon, and a count of 1 or more, such
                        // as 3, gives the number icon.
                        if (!(bool)values[0])
                        {
                            resultImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Common/play_to_share_on_icon_nor.png"));
                        }
                        else
                        {
                            if ((int)values[1] < 1)
                            {
                                resultImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Common/play_to_share_on_icon_sync.png"));
                            }
                            else
                            {
                                resultImageSource = new BitmapImage(new Uri(@"pack://application:,,,/Kies.Theme;Component/Images/Common/play_to_share_on_icon_number.png"));
                            }
                        }
                    }
                }

                return resultImageSource;
            }
            catch
            {
                // Any exception while building the image makes the binding receive null instead of
                // failing.
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
