/*
 * Produces album cover art from a multi-binding of three values: the view type in values[0] (an
 * integer compared with EContentsType), image bytes in values[1] and an item id in values[2].
 * Image logic runs only when the parameter is "AlbumCoverArt"; any other parameter returns null.
 * Without bytes it returns the type's packed icon, or the add icon when the id is missing or -1.
 * With bytes it decodes them and falls back to the type icon if decoding fails. A missing view
 * type and a missing id are written back into the caller's values array as 0 and -1 before
 * parsing.
 */
using System;
using ContentsViewType = CalleVex.Common.Data.EContentsType;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace CalleVex.Widget.ContentsManager
{
    public class ByteArrayConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType,
                                     object parameter,
                                     System.Globalization.CultureInfo culture)
        {
            // Writes 0 into the caller's array so that int.Parse below succeeds. The 0 is then
            // matched against the EContentsType cases like any other value.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null)
            {
                values[0] = 0;
            }

            BitmapImage tempImgSrc = null;
            // values[0] must format as an integer string; the view type is compared by its numeric
            // value against the enum cases below.
            int tempViewType = int.Parse(values[0].ToString());

            string tempParam = parameter as string;
            // Every other parameter skips straight to the final return with tempImgSrc still null.
            if (tempParam != null &&
                tempParam == "AlbumCoverArt")
            {
                // No cover bytes: build a placeholder from the view type and item id instead of
                // decoding.
                if (values[1] == DependencyProperty.UnsetValue || values[1] == null)
                {
                    tempImgSrc = new BitmapImage();
                    tempImgSrc.BeginInit();

                    if (values[2] == DependencyProperty.UnsetValue || values[2] == null)
                    {
                        // Writes -1 into the caller's array; -1 is the value that selects the add
                        // icon below.
                        values[2] = -1;
                    }
                    long itemId = long.Parse(values[2].ToString());

                    // A view type matching none of the cases leaves UriSource unassigned here
                    // unless the id check below sets it.
                    switch (tempViewType)
                    {
                        case (int)ContentsViewType.Music:
                            {
                                tempImgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_music.png");
                            }
                            break;
                        case (int)ContentsViewType.Video:
                            {
                                tempImgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_movie.png");
                            }
                            break;
                        case (int)ContentsViewType.Photo:
                            {
                                tempImgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_picture.png");
                            }
                            break;
                    }

                    // The add icon overrides the type icon. Both assignments happen before
                    // EndInit, so only the last UriSource is loaded. For example, values[2] null
                    // becomes -1 and gives the add icon whatever values[0] is.
                    if (itemId == -1)
                    {
                        tempImgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_add.PNG");
                    }

                    // CreateOptions must be set before EndInit, because BitmapImage reads its
                    // settings only during initialisation.
                    tempImgSrc.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    tempImgSrc.EndInit();
                    return tempImgSrc;
                }
                else
                {
                    // values[1] must be a byte array in this branch, since the MemoryStream
                    // constructor rejects the null that the as-cast gives for any other type, and
                    // that exception is not caught.
                    byte[] tempByteArray = values[1] as byte[];
                    MemoryStream tempStreamSrc = new MemoryStream(tempByteArray);

                    tempImgSrc = new BitmapImage();
                    tempImgSrc.BeginInit();
                    tempImgSrc.StreamSource = tempStreamSrc;
                    tempImgSrc.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                    try
                    {
                        // Decoding happens in EndInit, so undecodable or corrupt bytes raise
                        // NotSupportedException or FileFormatException here.
                        tempImgSrc.EndInit();
                        return tempImgSrc;
                    }
                    catch (Exception e) when (e is NotSupportedException || e is FileFormatException)
                    {
                        System.Console.WriteLine(e.StackTrace);

                        // A new BitmapImage is needed because a BitmapImage can be initialised
                        // only once, so the failed instance cannot be reused.
                        tempImgSrc = new BitmapImage();
                        tempImgSrc.BeginInit();

                        // The decode-failure fallback uses only the type icon; the add-icon
                        // override for id -1 applies only when no bytes were bound.
                        switch (tempViewType)
                        {
                            case (int)ContentsViewType.Music:
                                {
                                    tempImgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_music.png");
                                }
                                break;
                            case (int)ContentsViewType.Video:
                                {
                                    tempImgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_movie.png");
                                }
                                break;
                            case (int)ContentsViewType.Photo:
                                {
                                    tempImgSrc.UriSource = new System.Uri("pack://application:,,,/CalleVex.Widget.ContentsManager;component/images/list_icon_picture.png");
                                }
                                break;
                        }

                        tempImgSrc.CreateOptions = BitmapCreateOptions.IgnoreColorProfile;
                        tempImgSrc.EndInit();
                        return tempImgSrc;
                    }
                }
            }
                // Reached only for parameters other than "AlbumCoverArt", so it returns null.
                return tempImgSrc;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes,
                                           object parameter,
                                           System.Globalization.CultureInfo culture)
        {
            // One-way converter; returns null.
            return null;
        }
    }
}
