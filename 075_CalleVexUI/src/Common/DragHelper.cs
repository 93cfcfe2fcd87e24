/*
 * Builds the visual shown under the cursor while items are dragged: a DragButton holding an icon
 * and an item count, with a drag mode read from the left Ctrl and Shift keys. Callers pass either
 * DraggedData or DraggedData2, and each overload first derives a type name. GetImagePath then maps
 * that name to a pack URI, also using the media-type flags when a DraggedData is given. The image
 * is wrapped in a button. The not-droppable variants either mark the button NotAvailable
 * (DraggedData) or overlay the error icon (DraggedData2).
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CalleVex.Common.Util;
using CalleVex.UI.Controls;
using CalleVex.Media;

namespace CalleVex.UI.Common
{
	public class DragHelper
	{
		/// <summary>
		/// Only the left modifier keys are read. Ctrl and Shift together fall back to Default,
		/// Shift alone gives Move, Ctrl alone gives Copy, and no modifier gives Default.
		/// </summary>
		public static DragMode GetDragMode()
		{
			DragMode dragMode;
			if (Keyboard.IsKeyDown(Key.LeftCtrl) && Keyboard.IsKeyDown(Key.LeftShift))
			{
				dragMode = DragMode.Default;
			}
			else
			{
				if (Keyboard.IsKeyDown(Key.LeftShift))
				{
					dragMode = DragMode.Move;
				}
				else
				{
					if (Keyboard.IsKeyDown(Key.LeftCtrl))
					{
						dragMode = DragMode.Copy;
					}
					else
					{
						dragMode = DragMode.Default;
					}
				}
			}
			return dragMode;
		}

		public static FrameworkElement GetDragImage(DraggedData draggedData, string imageTypeName)
		{
			object obj = (draggedData == null || draggedData.Data == null) ? null : draggedData.Data;
			// With no payload the count is 0 here, not the -1 that GetItemCount returns for null,
			// so the counter shows 0.
			int itemCount = (obj == null) ? 0 : GetItemCount(obj);
			string imagePath = DragHelper.GetImagePath(imageTypeName, draggedData);
			return GetDragImage(itemCount, imagePath);
		}

		/// <summary>
		/// The mode is sampled when the button is built, so it reflects the modifiers held at that
		/// moment. imageUrl must be absolute text, since Uri(string) rejects a relative one; the
		/// fixed paths from GetImagePath are absolute pack URIs.
		/// </summary>
		public static FrameworkElement GetDragImage(int itemCount, string imageUrl)
		{
			CalleVex.Common.Util.DragMode mode = GetDragMode();
			return new CalleVex.Common.Util.DragButton
			{
				ItemCount = itemCount.ToString(),
				Content = new Image
				{
					Source = new BitmapImage(new Uri(imageUrl))
				},
				DragType = mode
			};
		}

		public static FrameworkElement GetNotDropImage(DraggedData draggedData)
		{
			return GetNotDropImage(draggedData, GetImageTypeName(draggedData), Visibility.Visible);
		}

		public static FrameworkElement GetNotDropImage(DraggedData draggedData, Visibility itemCountVisibility)
		{
			return GetNotDropImage(draggedData, GetImageTypeName(draggedData), itemCountVisibility);
		}

        /// <summary>
        /// Shows only the category icon, not the error icon, and signals the refused drop through
        /// DragType NotAvailable instead.
        /// </summary>
        public static FrameworkElement GetNotDropImage(DraggedData draggedData, string typeName, Visibility itemCountVisibility)
		{
			Grid grid = new Grid();
			grid.Children.Add(
				new Image
				{
                    Source = new BitmapImage(new Uri(DragHelper.GetImagePath(typeName, draggedData)))
				}
            );
            object obj = (draggedData == null) ? null : draggedData.Data;
			// A null draggedData reaches GetItemCount as null here, so the counter text is -1; a
			// payload that is not a collection counts as 1.
			int itemCount = GetItemCount(obj);
			return new CalleVex.Common.Util.DragButton
			{
				ItemCount = itemCount.ToString(),
				Content = grid,
				CounterVisibility = itemCountVisibility,
				DragType = DragMode.NotAvailable
			};
		}

		/// <summary>
		/// Maps the payload's category to a keyword that GetImagePath matches. For UnKnown the
		/// payload's own ToString text is used, so text containing the widget view-model type name
		/// or a keyword such as music selects that icon. Missing data and any other category yield
		/// ect, which matches no keyword.
		/// </summary>
		private static string GetImageTypeName(DraggedData draggedData)
		{
			string result;
			if (draggedData == null || draggedData.Data == null)
			{
                result = "ect";
			}
			else
			{
				if (draggedData.FileType == DragFileType.UnKnown)
				{
					result = draggedData.Data.ToString();
				}
				else
				{
					if (draggedData.FileType == DragFileType.Image)
					{
						result = "photo";
					}
					else
					{
						if (draggedData.FileType == DragFileType.Music)
						{
							result = "music";
						}
						else
						{
							if (draggedData.FileType == DragFileType.Video)
							{
								result = "video";
							}
							else
							{
                                result = "ect";
							}
						}
					}
				}
			}
			return result;
		}

		public static FrameworkElement GetDragImage(DraggedData draggedData)
		{
			string imageTypeName = GetImageTypeName(draggedData);
			return DragHelper.GetDragImage(draggedData, imageTypeName);
		}

		public static FrameworkElement GetDragImage(DraggedData2 draggedData)
		{
			// A null DraggedData2 gives the enum name UnKnown, and an empty list gives ect.
			// Otherwise the first item's category stands for the whole drag. GetImagePath
			// lowercases the name, so Music becomes music and matches.
			DragFileType dragFileType = DragFileType.UnKnown;
			if (draggedData != null)
			{
				dragFileType = ((draggedData.DraggedItems.Count > 0) ? draggedData.DraggedItems[0].FileType : DragFileType.ect);
			}
			return DragHelper.GetDragImage(draggedData, dragFileType.ToString());
		}

		public static FrameworkElement GetDragImage(DraggedData2 draggedData, string imageTypeName)
		{
			// No DraggedData is passed to GetImagePath, so a name matching no keyword gets the
			// generic files icon rather than a media-type lookup.
			return DragHelper.GetDragImage((draggedData == null) ? 0 : draggedData.DraggedItems.Count, DragHelper.GetImagePath(imageTypeName, null));
		}

		/// <summary>
		/// Returns -1 for null, the Count of any ICollection (0 when empty), and 1 for any other
		/// single object.
		/// </summary>
		public static int GetItemCount(object data)
		{
			int result;
			if (data == null)
			{
				result = -1;
			}
			else
			{
				ICollection collection = data as ICollection;
				if (collection == null)
				{
					result = 1;
				}
				else
				{
					result = collection.Count;
				}
			}
			return result;
		}

		public static bool IsMouseOverTarget(Visual target, Point point)
		{
			// GetDescendantBounds is in target's own coordinate space, so point must be relative
			// to target, not to the window or screen.
			return VisualTreeHelper.GetDescendantBounds(target).Contains(point);
		}

		/// <summary>
		/// Checks run in a fixed order and the first hit wins: the widget view-model type name,
		/// then music, photo, video and notdrop as substrings of the name, then a DraggedData's
		/// EMediaType flags in audio, photo, video order. For example, photo_album returns the
		/// photo icon without reading dragData, and an unmatched name with flags holding both
		/// MT_AUDIO and MT_VIDEO returns the music icon.
		/// </summary>
		public static string GetImagePath(string typeName, DraggedData dragData)
		{
			string text = (typeName == null) ? "ect" : typeName.ToLower();

			if (text.IndexOf("callevex.ui.controls.widgeticonctrlvm", StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				if (dragData == null)
				{
					return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_Files.png";
				}
				// For a widget drag the icon comes from the view model itself instead of a fixed
				// resource.
				return (dragData.Data as WidgetIconCtrlVM).WidgetIconUri;
			}


			//Category가 강제로 결정되기 전 drop target에서 파일 type 검사.
			if (text.IndexOf("music", StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_Music.png";
			}

			if (text.ToLower().IndexOf("photo", StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_Photo.png";
			}

			if (text.ToLower().IndexOf("video", StringComparison.InvariantCultureIgnoreCase) >= 0)
			{
				return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_Video.png";
			}

            if (text.ToLower().IndexOf("notdrop", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_error.png";
            }

			// Without a DraggedData there are no media flags to test, so the generic files icon is
			// used.
			if (dragData == null)
			{
				return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_Files.png";
			}

			//Category가 결정된게 있으면 결정된 것에 맞는 이미지를 보여줌
			if (((EMediaType)dragData.EMediaType & EMediaType.MT_AUDIO) == EMediaType.MT_AUDIO)
			{
				return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_Music.png";
			}

			if (((EMediaType)dragData.EMediaType & EMediaType.MT_PHOTO) == EMediaType.MT_PHOTO)
			{
				return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_Photo.png";
			}

			if (((EMediaType)dragData.EMediaType & EMediaType.MT_VIDEO) == EMediaType.MT_VIDEO)
			{
				return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_Video.png";
			}

			return "pack://application:,,,/CalleVex.MainStage;component/Images/transfer_icon_Files.png";
		}

		public static DragFileType FindFileType(object item)
		{
			return DragFileType.UnKnown;
		}

		public static FrameworkElement GetNotDropImage(DraggedData2 draggedData)
		{
			return GetNotDropImage(draggedData, Visibility.Visible);
		}

		/// <summary>
		/// Stacks two images in one Grid cell: the category icon first and the error icon on top,
		/// since later Grid children draw above earlier ones. draggedData must not be null, because
		/// its item list is read directly. Both paths are resolved with no DraggedData, so only the
		/// keyword checks apply.
		/// </summary>
		public static FrameworkElement GetNotDropImage(DraggedData2 draggedData, Visibility itemCountVisibility)
		{
			string notDrop = "notDrop";

			Grid grid = new Grid();
			var fileType = (draggedData.DraggedItems.Count > 0) ? draggedData.DraggedItems[0].FileType : DragFileType.ect;
			grid.Children.Add(new Image
				{
					Source = new BitmapImage
					{
						UriSource = new Uri(GetImagePath(fileType.ToString(), null))
					}
				});

			grid.Children.Add(new Image
				{
					Source = new BitmapImage(new Uri(GetImagePath(notDrop, null)))
				});

			return new DragButton
			{
				ItemCount = draggedData.DraggedItems.Count.ToString(),
				Content = grid,
				CounterVisibility = itemCountVisibility
			};
		}
	}
}
