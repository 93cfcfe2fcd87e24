/*
 * Handles widget events sent to the image viewer, and provides the viewer's zoom, animation and
 * list hit-test helpers. A device-disconnect event deletes the file rows, and their play-list item
 * rows, whose paths start with a disconnected drive letter, then refreshes the view. The other
 * image-viewer events each open an add-file dialog through a message box frame; when it closes,
 * the viewer loads an image or blanks the view and checks the affected entries in the file list.
 * The handler is unsubscribed from WidgetEventAgent while an event is processed and re-subscribed
 * at the end of each handled path, so a second event does not start another dialog meanwhile. The
 * zoom methods resize ui_imgMainView and recenter it through its margins, offset by the pan in
 * _imageMovingPoint.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Win32;
using CalleVex.Common;
using CalleVex.Common.Data;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Media;
using CalleVex.Services;
using CalleVex.UI;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.Widget
{
	public partial class ImageViewerMainWindow : UserControl
	{
		public void OnWidgetEventCalled(object sender, WidgetEventArgs args)
		{
			if (args.EventName == WidgetEventName.DeviceDisconnect)
			{
                // Unsubscribe before the work is queued; the queued delegate subscribes again once
                // the rows are purged.
                WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;
				Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
				{
					if (this.ui_btnAddtoAlbum.ContextMenu != null && this.ui_btnAddtoAlbum.ContextMenu.IsOpen)
					{
						this.ui_btnAddtoAlbum.ContextMenu.IsOpen = false;
					}

					DeviceDisconnectEventArgs e = args as DeviceDisconnectEventArgs;
					bool isNeedUpdate = false;

					// Each character of DriveLetter is treated as one drive. For example, "EF"
					// runs two passes, with filters 'E%' and 'F%', matching every FilePath that
					// starts with that letter.
					for (int i = 0; i < e.DriveLetter.Length; i++)
					{
						string strWhere = "FilePath  Like '" + e.DriveLetter.Substring(i, 1) + "%'";
						DataRow[] removeRows = _dbManager.GetTable(DBManager._tableEnum.File_List).Select(strWhere);
						if (removeRows.Length > 0)
							isNeedUpdate = true;

						foreach (DataRow r in removeRows)
						{
							strWhere = "ItemID = " + r["NID"];
							DataRow[] subItemRows = _dbManager.GetTable(DBManager._tableEnum.Play_List_Items).Select(strWhere);

							// The play-list item rows that point at the file's NID are deleted
							// before the file row itself, so no item is left pointing at a removed
							// file.
							foreach (DataRow subRow in subItemRows)
								subRow.Delete();

							r.Delete();
						}
					}

					if (isNeedUpdate)
					{
						// Play-list items are written before the file list, in the same order the
						// rows were deleted. Both tables are saved only when at least one row
						// matched.
						_dbManager.UpdateTable(DBManager._tableEnum.Play_List_Items);
						_dbManager.UpdateTable(DBManager._tableEnum.File_List);

						Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
						{
							// Queued again so the temp list, blank view and warning run after the
							// current dispatcher work finishes.
							this.UpdateTempList(true);
							this.BlankMainView();
							WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Warning, Res.CMN_DeviceDisconnectedNPlayCanceled,
															 Res.CMN_Warning, MessageBoxOption.OK);
						}));

					}
                    WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
				}));
				return;
			}

			// Events for other destinations return here, before the handler is unsubscribed, so it
			// stays attached.
			if (args.Destination != WidgetEventDestination.ImageViewer)
				return;

			// ClickedAlbumList only refreshes the temp list here; below it reaches the final else
			// branch, which re-subscribes the handler.
			if (args.Destination == WidgetEventDestination.ImageViewer && args.EventName == WidgetEventName.ClickedAlbumList)
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
				{
					this.UpdateTempList(true);
				}));
			}

            // From here until a branch re-subscribes, further widget events are not delivered to
            // this control.
            WidgetEventAgent.WidgetEventCalled -= _widgetEventHandler;

			// The try covers only the queueing call. Exceptions thrown later inside the queued
			// delegate run on the dispatcher and are not caught by this block.
			try
			{
				Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(delegate()
				{
					if (args.EventName == WidgetEventName.ImageViewer_AddSource)
					{
						FileWidgetEventArgs fileArgs = args as FileWidgetEventArgs;
						string[] photoPaths = fileArgs.FilePaths;
						// With no paths there is no dialog, so the handler is re-subscribed
						// immediately.
						if (photoPaths.Length == 0)
						{
                            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
							return;
						}

						var _addWnd = new AddFileWindow(photoPaths, false, EMediaType.Image, -1);
						_addWnd.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;

						SubFrame messageBoxFrame = new MessageBoxFrame(_addWnd, Res.CMN_Add_File);
						_addWnd.SubFrameInstance = messageBoxFrame;

						// The field marks a dialog as open. OnClosedAddDialog is added first, so
						// it runs before the lambda below. The lambda acts only while the field is
						// still set, and it clears the field at the end.
						this._addWnd = _addWnd;
						messageBoxFrame.Closed += new SubFrameCloseEventHandler(OnClosedAddDialog);
						messageBoxFrame.Closed += delegate(object e, SubFrameCloseEventArgs eventArgs)
						{
							if (this._addWnd != null)
							{
								// The image loads at DataBind priority. Show_Click is then queued
								// at the lower ContextIdle priority, so it runs after the pending
								// higher-priority work, including layout.
								this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,new Action(delegate()
								{
									LoadImageToMainView(photoPaths[0]);
									this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate()
										{
											// Show_Click receives the original event sender and
											// null event args; the handler is re-subscribed only
											// after it returns.
											Show_Click(sender, null);
                                            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
										}));
								}));



							}
							this._addWnd = null;
						};
						WidgetEventAgent.PopupSubFrame(this, messageBoxFrame, true);

						// end of case ImageViewer_AddSource
					}
					else if (args.EventName == WidgetEventName.ImageViewer_DelFiles)
					{
						FileWidgetEventArgs fileArgs = args as FileWidgetEventArgs;
						string[] photoPaths = fileArgs.FilePaths;
						if (photoPaths.Length == 0)
						{
                            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
							return;
						}

						else if (photoPaths.Length > 1)
						{
							AddFileWindow _addWnd = new AddFileWindow(photoPaths, false, EMediaType.Image, -1);
							_addWnd.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;

							SubFrame messageBoxFrame = new MessageBoxFrame(_addWnd, Res.CMN_Add_File);
							_addWnd.SubFrameInstance = messageBoxFrame;
							this._addWnd = _addWnd;

							messageBoxFrame.Closed += new SubFrameCloseEventHandler(OnClosedAddDialog);
							messageBoxFrame.Closed += delegate(object e, SubFrameCloseEventArgs eventArgs)
							{
								if (this._addWnd != null)
								{
									this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,new Action(delegate()
									{
										LoadImageToMainView(photoPaths[0]);
										// After the first image loads, the entries for all the
										// dropped paths are checked in the file list.
										SetCheckToFileList(photoPaths);
                                        WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
                                    }));

								}
								this._addWnd = null;
							};

							WidgetEventAgent.PopupSubFrame(this, messageBoxFrame, true);
						}
						else
						{
							System.IO.FileInfo fileInfo = new System.IO.FileInfo(photoPaths[0]);
							var _addWnd = new AddFileWindow(new string[] { photoPaths[0] }, false, EMediaType.Image, -1);
							_addWnd.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;

							SubFrame messageBoxFrame = new MessageBoxFrame(_addWnd, Res.CMN_Add_File);
							_addWnd.SubFrameInstance = messageBoxFrame;

							this._addWnd = _addWnd;

							messageBoxFrame.Closed += new SubFrameCloseEventHandler(OnClosedAddDialog);
							messageBoxFrame.Closed += delegate(object e, SubFrameCloseEventArgs eventArgs)
							{
								if (this._addWnd != null)
								{
									this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(delegate()
									{
										LoadImageToMainView(photoPaths[0]);
										SetCheckToFileList(photoPaths);
                                        WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
                                    }));

								}
								this._addWnd = null;
							};

							WidgetEventAgent.PopupSubFrame(this, messageBoxFrame, true);
						}// end of case ImageViewer_DelFiles
					}
					// end of event ImageViewer_DelFiles
					else if (args.EventName == WidgetEventName.ImageViewer_AddAlbum)
					{
						AlbumWidgetEventArgs argsAlbum = args as AlbumWidgetEventArgs;

						// Reads the album's file rows; every FilePath becomes one dialog entry.
						DataTable table = _dbManager.GetPlayListItemsTable(argsAlbum.AlbumID, DBManager._tableEnum.File_List, "Album");

						string[] strPaths = new string[table.Rows.Count];

						foreach (DataRow row in table.Rows)
						{
							// The row's index in the table gives its slot, so strPaths keeps the
							// table's order.
							strPaths[table.Rows.IndexOf(row)] = row["FilePath"].ToString();
						}

						AddFileWindow _addWnd = new AddFileWindow(strPaths, false, EMediaType.Image, -1);
						_addWnd.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;

						SubFrame messageBoxFrame = new MessageBoxFrame(_addWnd, Res.CMN_Add_File);
						_addWnd.SubFrameInstance = messageBoxFrame;
						this._addWnd = _addWnd;

						messageBoxFrame.Closed += new SubFrameCloseEventHandler(OnClosedAddDialog);
						messageBoxFrame.Closed += delegate(object e, SubFrameCloseEventArgs eventArgs)
						{
							if (this._addWnd != null)
							{
								this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                                    new Action(() =>
									{
										LoadImageToMainView(argsAlbum.FirstPlayFile);
										SetCheckToFileList(strPaths);
                                        WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
                                    }));
							}
							this._addWnd = null;

						};

						WidgetEventAgent.PopupSubFrame(this, messageBoxFrame, true);

					}
					// end of event ImageViewer_AddAlbum
					else if (args.EventName == WidgetEventName.ImageViewer_AddMultipleAlbum)
					{
						MultipleAlbumWidgetEventArgs argsMultipleAlbum = args as MultipleAlbumWidgetEventArgs;
						// First pass: sums the row counts of all selected albums to size the
						// array. For example, albums with 3 and 2 rows give an array of length 5.
						int rowCount = 0;
						foreach (int albumCounter in argsMultipleAlbum.AlbumIDList)
						{
							DataTable table2 = _dbManager.GetPlayListItemsTable(albumCounter, DBManager._tableEnum.File_List, "Album");
							rowCount += table2.Rows.Count;
						}

						string[] strPaths = new string[rowCount];

						// Second pass: the counter is reused as the write index. It fills slots
						// 0–2 from the first album and 3–4 from the second, querying each album
						// table again.
						rowCount = 0;
						foreach (int albumCounter in argsMultipleAlbum.AlbumIDList)
						{
							DataTable table2 = _dbManager.GetPlayListItemsTable(albumCounter, DBManager._tableEnum.File_List, "Album");
							foreach (DataRow row2 in table2.Rows)
							{
								strPaths[rowCount] = row2["FilePath"].ToString();
								rowCount++;
							}

						}

						AddFileWindow _addWnd = new AddFileWindow(strPaths, false, EMediaType.Image, -1);
						_addWnd.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;

						SubFrame messageBoxFrame = new MessageBoxFrame(_addWnd, Res.CMN_Add_File);
						_addWnd.SubFrameInstance = messageBoxFrame;
						this._addWnd = _addWnd;

						messageBoxFrame.Closed += new SubFrameCloseEventHandler(OnClosedAddDialog);
						messageBoxFrame.Closed += delegate(object e, SubFrameCloseEventArgs eventArgs)
						{
							if (this._addWnd != null)
							{
								this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
								{
									// With several albums there is no single file to show, so the
									// main view is blanked instead of loading an image.
									BlankMainView();
									SetCheckToFileList(strPaths);
                                    WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
                                }));
							}
							this._addWnd = null;
						};
						WidgetEventAgent.PopupSubFrame(this, messageBoxFrame, true);
					}
					else if (args.EventName == WidgetEventName.ImageViewer_AddSourceTemporary)
					{
						FileWidgetEventArgs fileArgs = args as FileWidgetEventArgs;
						string[] photoPaths = fileArgs.FilePaths;
						if (photoPaths.Length == 0)
						{
                            WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
							return;
						}

						var _addWnd = new AddFileWindow(photoPaths, false, EMediaType.Image, -1);
						_addWnd.AddMediaFileToAlbumMethod = AddMediaFileToAlbum;

						SubFrame messageBoxFrame = new MessageBoxFrame(_addWnd, Res.CMN_Add_File);
						_addWnd.SubFrameInstance = messageBoxFrame;
						this._addWnd = _addWnd;

						messageBoxFrame.Closed += new SubFrameCloseEventHandler(OnClosedAddDialog);
						messageBoxFrame.Closed += delegate(object e, SubFrameCloseEventArgs eventArgs)
						{
							if (this._addWnd != null)
							{
								this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
								{
									LoadImageToMainView(photoPaths[0]);
									SetCheckToFileList(photoPaths);
                                    WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
                                }));
							}
							this._addWnd = null;
						};

						WidgetEventAgent.PopupSubFrame(this, messageBoxFrame, true);
					}
					else
					{
						// Image-viewer events not handled above open no dialog, so the handler is
						// re-subscribed at once.
						WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
					}
				}));


			}
			catch (Exception e1)
			{
				// The exception text is appended to the error message; the handler is
				// re-subscribed so later events still arrive.
				WidgetEventAgent.MessageBoxPopup(this, TypedMessagePanel.MessageType.Error, Res.IVW_Message_ErrorOpenImage + e1.ToString(),
												 Res.CMN_Error, MessageBoxOption.OK);
                WidgetEventAgent.WidgetEventCalled += _widgetEventHandler;
			}
		}

		#region private method
		#region ZoomIn
		/// <summary>
		/// Sets the displayed image to a target percentage of its pixel area. It returns false,
		/// leaving the size unchanged, when the result would fall outside 2–20000 on either side.
		/// Source must be a BitmapSource with non-zero pixel sizes.
		/// </summary>
		private bool DoZoomInOutByPercent(double dfPercent)
		{
			double ToZoomPercent = dfPercent;

			// Targets strictly between 90 and 105 snap to exactly 100, so zooming near actual size
			// lands on it.
			if (90 < ToZoomPercent && ToZoomPercent < 105)
				ToZoomPercent = 100;

			// LayoutUpdated is unsubscribed while size and margin change, and subscribed again on
			// both return paths.
			ui_imgMainView.LayoutUpdated -= new EventHandler(ui_imgMainView_LayoutUpdated);

			// xPercent = 100. * (x*y)/(cnt*cnt)
			double xPercent = 100.0 * (ui_imgMainView.ActualWidth * ui_imgMainView.ActualHeight) /
							  (((BitmapSource)ui_imgMainView.Source).PixelWidth * ((BitmapSource)ui_imgMainView.Source).PixelHeight);
			// Area grows with the square of the linear scale, so the side factor is the square
			// root of the area ratio. For example, a 1000x800 image shown at 500x400 gives
			// xPercent 25; a target of 100 gives rate sqrt(4) = 2, which makes it 1000x800.
			double rate = Math.Sqrt(ToZoomPercent / xPercent);
			double newActHeight = ui_imgMainView.ActualHeight * rate;
			double newActWidth = ui_imgMainView.ActualWidth * rate;

			Thickness th = ui_imgMainView.Margin;

			if (newActHeight > 2 && newActHeight < 20000 && newActWidth > 2 && newActWidth < 20000)
			{
				double prevHeight = ui_imgMainView.Height;
				double prevWidth = ui_imgMainView.Width;
				ui_imgMainView.Height = newActHeight;
				ui_imgMainView.Width = newActWidth;

				// When the image is wider or taller than the grid, the pan offset is scaled by the
				// same factor, so the same image point stays in view.
				if (ui_grdImageView.ActualWidth < ui_imgMainView.ActualWidth)
				{
					_imageMovingPoint.X *= newActWidth / prevWidth;
				}
				if (ui_grdImageView.ActualHeight < ui_imgMainView.ActualHeight)
				{
					_imageMovingPoint.Y *= newActHeight / prevHeight;
				}

				ui_imgMainView.Margin = new Thickness(0, 0, 0, 0);
				// The image is centered in the grid and then shifted by the pan offset. For
				// example, grid width 800, image width 1000 and X = 50 give left margin -150 and
				// right margin -50.
				ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2 - _imageMovingPoint.X,
													  (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2 - _imageMovingPoint.Y,
													  (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2 + _imageMovingPoint.X,
													  (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2 + _imageMovingPoint.Y);

				this._bIsShowNavi = true;
			}
			else
			{
				ui_imgMainView.LayoutUpdated += new EventHandler(ui_imgMainView_LayoutUpdated);
				return false;
			}

			ui_imgMainView.LayoutUpdated += new EventHandler(ui_imgMainView_LayoutUpdated);

			return true;
		}
		#endregion

		#region ZoomIn / Out
		/// <summary>
		/// Zooms by adding dfZoomValue pixels to the height, and a width step that keeps the
		/// current aspect ratio; negative values shrink the image. For example, with an actual size
		/// of 400x300 and a value of 30, the height grows by 30 and the width by 40.
		/// </summary>
		private void DoZoomInOut(double dfZoomValue)
		{
			ui_imgMainView.LayoutUpdated -= new EventHandler(ui_imgMainView_LayoutUpdated);

			double xy = ui_imgMainView.ActualWidth / ui_imgMainView.ActualHeight;
			double dfYVal = dfZoomValue;
			double dfXVal = dfYVal * xy;
			Thickness th = ui_imgMainView.Margin;

			// The step is added to the explicit Height and Width. If either is unset (NaN), every
			// bound check below is false and nothing changes.
			double newActHeight = dfYVal + ui_imgMainView.Height;
			double newActWidth = dfXVal + ui_imgMainView.Width;

			// Unlike the percent version, an out-of-range size is ignored silently; there is no
			// return value.
			if (newActHeight > 2 && newActHeight < 20000 && newActWidth > 2 && newActWidth < 20000)
			{
				double prevHeight = ui_imgMainView.Height;
				double prevWidth = ui_imgMainView.Width;
				ui_imgMainView.Height = newActHeight;
				ui_imgMainView.Width = newActWidth;
				if (ui_grdImageView.ActualWidth < ui_imgMainView.ActualWidth)
				{
					_imageMovingPoint.X *= newActWidth / prevWidth;
				}
				if (ui_grdImageView.ActualHeight < ui_imgMainView.ActualHeight)
				{
					_imageMovingPoint.Y *= newActHeight / prevHeight;
				}

				ui_imgMainView.Margin = new Thickness(0, 0, 0, 0);
				ui_imgMainView.Margin = new Thickness((ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2 - _imageMovingPoint.X,
													  (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2 - _imageMovingPoint.Y,
													  (ui_grdImageView.ActualWidth - ui_imgMainView.Width) / 2 + _imageMovingPoint.X,
													  (ui_grdImageView.ActualHeight - ui_imgMainView.Height) / 2 + _imageMovingPoint.Y);
				this._bIsShowNavi = true;
			}

			ui_imgMainView.LayoutUpdated += new EventHandler(ui_imgMainView_LayoutUpdated);

		}

		#endregion

		#region Animation
		[STAThread]
		private void DoFadeInAnimation(object obj, double dfAniSec, int nAniType)
		{
			UIElement ui = obj as UIElement;
			if (null == ui)
				return;

			DoubleAnimation anim = new DoubleAnimation();


			// Type 1 fades opacity in. Type 2 grows the element horizontally from zero width about
			// its center, slowing toward the end. Any other value does nothing.
			switch (nAniType)
			{
				case 1:
					anim.To = 1;
					// FillBehavior.Stop drops the animated value when the animation ends; the
					// local Opacity set after it keeps the element visible.
					anim.FillBehavior = FillBehavior.Stop;
					anim.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(dfAniSec));
					ui.BeginAnimation(UIElement.OpacityProperty, anim);
					ui.Opacity = 1;
					break;
				case 2:
					anim.From = 0;
					anim.DecelerationRatio = 1;
					anim.To = 1;
					anim.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(dfAniSec));
					ScaleTransform st1 = new ScaleTransform();
					// A new ScaleTransform replaces any existing RenderTransform on the element.
					ui.RenderTransform = st1;
					ui.RenderTransformOrigin = new Point(0.5, 0.5);

					st1.BeginAnimation(ScaleTransform.ScaleXProperty, anim);
					break;
				default:
					break;
			}
		}

		[STAThread]
		private void DoFadeOutAnimation(object obj, double dfAniSec, int nAniType)
		{
			UIElement ui = obj as UIElement;
			if (null == ui)
				return;

			DoubleAnimation anim = new DoubleAnimation();


			// The mirror of DoFadeInAnimation: type 1 fades opacity to 0, type 2 shrinks ScaleX
			// from 1 to 0 about the center, speeding up toward the end.
			switch (nAniType)
			{
				case 1:
					anim.To = 0;
					anim.FillBehavior = FillBehavior.Stop;
					anim.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(dfAniSec));
					ui.BeginAnimation(UIElement.OpacityProperty, anim);
					// Opacity is set to 0 locally, so the element stays hidden once the stopped
					// animation's value is removed.
					ui.Opacity = 0;
					break;
				case 2:
					anim.From = 1;
					anim.AccelerationRatio = 1;
					anim.To = 0;
					anim.Duration = new System.Windows.Duration(TimeSpan.FromSeconds(dfAniSec));
					ScaleTransform st1 = new ScaleTransform();
					ui.RenderTransform = st1;
					ui.RenderTransformOrigin = new Point(0.5, 0.5);

					st1.BeginAnimation(ScaleTransform.ScaleXProperty, anim);
					break;
				default:
					break;
			}
		}
		#endregion

		/// <summary>
		/// Returns the data item whose container is at, or near, the point in the list box. It
		/// returns null when nothing is found or a hit test returns no element.
		/// </summary>
		CustomDataRow GetBoundItemFromPoint(ListBox box, Point point)
		{
			Trace.WriteLine(point.ToString());
			UIElement element = box.InputHitTest(point) as UIElement;

			int nFailedCounter = 0;

			while (element != null)
			{

				// A hit on the ListBox itself means the point fell between items. The point is
				// then re-probed at x+10, x-10, y-10 and y+10 around the original, and after those
				// four misses the last item is returned, or null for an empty list.
				if (element == box)
				{
					switch (nFailedCounter)
					{
						case 0:
							point.X += 10;
							element = box.InputHitTest(point) as UIElement;
							nFailedCounter++;
							continue;

						case 1:
							// Subtracting 20 undoes the previous +10, so this probe is 10 to the
							// left of the original point.
							point.X -= 20;
							element = box.InputHitTest(point) as UIElement;
							nFailedCounter++;
							continue;

						case 2:
							point.X += 10;
							point.Y -= 10;
							element = box.InputHitTest(point) as UIElement;
							nFailedCounter++;
							continue;

						case 3:
							point.Y += 20;
							element = box.InputHitTest(point) as UIElement;
							nFailedCounter++;
							continue;


						case 4:
							if (box.Items.Count > 0)
							{
								return box.Items.GetItemAt(box.Items.Count - 1) as CustomDataRow;
							}

							return null;

					}
				}

				// ItemFromContainer returns UnsetValue for elements that are not item containers.
				// In that case the walk climbs to the visual parent and tries again.
				object item = box.ItemContainerGenerator.ItemFromContainer(element as DependencyObject);
				bool isItem = !object.ReferenceEquals(item, DependencyProperty.UnsetValue);


				if (isItem)
				{
					return item as CustomDataRow;
				}

				element = VisualTreeHelper.GetParent(element as DependencyObject) as UIElement;

			}
			return null;
		}
		#endregion
	}
}
