/*
 * Handles a drop onto a folder in the disk browser and turns the dropped payload into copy jobs or
 * a content request. Shell file drops and list drops from the app's widgets share one flow. Each
 * item is resolved to a file system object and checked against the target's own folder and its
 * existing names. It is then queued as a job in a FileXferWindow popup centred over the enclosing
 * SubFrame, and the window is started once after the loop. Dropped XML content items are reduced
 * to id lists and handed to MyComputerbrowserDropCompleted on the dispatcher. A single dragged
 * folder is copied as one job that is begun directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Xml;

using CalleVex.Common;
using CalleVex.Common.Interfaces;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Resources;
using CalleVex.Common.Util;
using CalleVex.Services.FileServiceImpl;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.UI.Dialogs;
using CalleVex.UI.Events;

namespace CalleVex.MainStage.DiskBrowser
{
    /// <summary>
    /// MyComputer.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MyComputer : System.Windows.Controls.UserControl
    {
		/**
		 * @fn     void ProcessDrop(IFolder_ target, DragEventArgs e)
		 * @brief  콘텐츠 드랍
		 * @param  target  IFolder_
		 * @param  e       DragEventArgs
		 * @return void
		 */
		private void ProcessDrop(IFolder_ target, System.Windows.DragEventArgs e)
		{
			// A shell drop carries an array of full paths, so this branch is tried before the
			// app's custom formats. The custom-format branch only runs when no FileDrop data is
			// present.
			if ( e.Data.GetDataPresent(DataFormats.FileDrop) )
			{
				// For Local
				string[] files = null;

				#region Drop Check
				// With autoconvert set to true, a compatible format can be converted to the path
				// array. If the result is not a string array, nothing in this branch runs and no
				// window is created.
				files = e.Data.GetData(DataFormats.FileDrop, true) as string[];
				if ( files != null )
				{
					// create the FileXferWindow for monitoring the transfer's progress

					FileXferWindow objCopyWindow = new FileXferWindow(files.Length);
					// The transfer window is sized for files.Length jobs, and the MessageBoxFrame
					// wraps it with the transfer title. The window does not appear until
					// PopupSubFrame runs for the first file that survives the checks.
					SubFrame fwCopyWindowPop = new MessageBoxFrame(objCopyWindow, Res.SBR_FileTransfering);

					// setup all the pop-up window's objects and the subframe of the pop-up window
					objCopyWindow.SubFrameInstance = fwCopyWindowPop;

                    // change pop-up window's size
					objCopyWindow.Owner = this;
					objCopyWindow.Width = 415;
					objCopyWindow.Height = 240;

					// Shell paths are local, so the source needs no device connection and null is
					// passed.
					objCopyWindow.SetSrcConnection(null);

					// A local target needs no connection. Any other target is taken as a
					// DeviceFolder_ so that its Connection can serve as the transfer destination.
					if ( target is LocalFolder_ )
					{
						objCopyWindow.SetDstConnection(null);
					}
					else
					{
						objCopyWindow.SetDstConnection((target as DeviceFolder_).Connection);
					}                    

					// The popup is centred on the nearest SubFrame ancestor of this control, not
					// on the screen.
					SubFrame wgtSubFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

					// The window is centred inside the frame. For example, a frame with Left 100
					// and Width 815 gives 100 + (815 - 415) / 2 = 300, and Top works the same way
					// with Height 240.
					double pLeft = wgtSubFrame.Left + (wgtSubFrame.Width - objCopyWindow.Width) / 2;
					double pTop = wgtSubFrame.Top + (wgtSubFrame.Height - objCopyWindow.Height) / 2;
                    
					// These flags hold across all files of one drop. isStartPop makes sure the
					// popup opens once. isApplyAll and isApplyStatus carry the answer to the
					// duplicate-name dialog into later files. isAlreadyPassed marks the current
					// file as skipped.
					bool isStartPop = false;
					bool isAlreadyPassed = false;
					bool? isApplyAll = false;
					bool isApplyStatus = false;

                    //check the number of files, move each file
					for ( int mi = 0; mi < files.Length; mi++ )
					{
						// Each path is resolved with a null connection. If a path cannot be
						// resolved, the whole drop ends here, and files not yet reached are not
						// queued.
						IFileSystemObject_ xObj = FileService_.GetFileSystemObject(null, files[mi]);

						if ( xObj == null ) return;

						// check if the file has been moved between the same drive
						// ex) usbB:/D/123.swf -> usbB:/C/123.swf
                        string xpath = xObj.ParentPath; 
                        string xtarget = target.FullPath;
						// The window is told the source and target folders before the same-folder
						// check, so it holds the latest pair even when the check ends the drop.
						objCopyWindow.SetFolder(xpath, xtarget);

						// Trailing backslashes are trimmed so that "C:\A\" and "C:\A" compare
						// equal. A file already in the target folder ends the method, so later
						// files are not queued and Start is not reached.
						if ( xpath.TrimEnd('\\') == xtarget.TrimEnd('\\') ) return;

						if ( !isStartPop )
						{
							// The startup rectangle must be set before PopupSubFrame so that the
							// frame opens at the centred position computed above.
							fwCopyWindowPop.WidgetStartupRect =
								new Rect(
									pLeft,
									pTop,
									objCopyWindow.Width,
									objCopyWindow.Height);

							WidgetEventAgent.PopupSubFrame(this, fwCopyWindowPop, false);
							isStartPop = true;
						}

						// The skip flag is reset for each file, because only a name match in the
						// loop below may set it.
						isAlreadyPassed = false;

						// name filter
						foreach (IFileSystemObject_ obj in target.ChildList)
						{
							// Names are compared without regard to case with ToUpper; a child with
							// another name is passed over.
							if (obj.Name.ToUpper() != xObj.Name.ToUpper())
								continue;

							// Once "apply to all" is set, this branch is no longer entered, and the
							// check below decides instead.
							if (!isApplyAll.Value)
							{
								string warningMsg = string.Format(Res.SBR_SameFileExist, obj.Name);
								// The dialog returns Yes or No and sets isApplyAll through its out
								// parameter. That one value then decides whether later duplicates
								// are asked about at all.
								MessageBoxResult result = WidgetEventAgent.MessageBoxPopupEx(this, TypedMessagePanel.MessageType.Question, Res.CMN_Ok, warningMsg, null, MessageBoxOption.YESNO, null, out isApplyAll, false, Res.CTM_AllApply, 0);

								// Yes leaves isAlreadyPassed false, so the file is copied onto the
								// existing name. If the apply-all flag came back true with Yes,
								// isApplyStatus stays false, and later duplicates are copied
								// without a prompt.
								if (result == MessageBoxResult.Yes)
								{
									break;
								}

								// No together with the apply-all flag records a standing skip. For
								// example, answering No with the flag set on the second file
								// causes the fourth file's duplicate to be passed at the check
								// below without any dialog.
								if (isApplyAll.Value)
								{
									isApplyStatus = true;
								}

                                // FileXferPass counts the file as handled without a job, so the
                                // window's count of files.Length can still be reached.
                                objCopyWindow.FileXferPass();
								isAlreadyPassed = true;
								break;
							}

							// Once "skip all" is active, a later file whose name matches a child
							// is skipped without asking.
							if (isApplyAll.Value)
							{
								// With apply-all set but isApplyStatus false, the earlier answer
								// was Yes. The loop then runs out without setting isAlreadyPassed,
								// so the file is copied.
								if (isApplyStatus)
								{
                                    objCopyWindow.FileXferPass();
									isAlreadyPassed = true;
                                    // The transfer popup is re-selected when a skip happens
                                    // without a dialog.
                                    fwCopyWindowPop.Select();
									break;
								}
							}
						}

						if ( isAlreadyPassed == false )
						{
							// A fresh job is passed by ref to CopyTo, which fills it or replaces
							// it. The result is then registered with the window under the item's
							// name.
							IFileJob_ xjob = new FileJob_();

							if (xObj != null)
							{
								#region Find & Insert

								// Checking for IDrive_ first lets the cast pick the CopyTo
								// overload that takes a drive. Any other non-null target uses the
								// folder overload.
								if ( target is IDrive_ )
								{
									xObj.CopyTo(target as IDrive_, ref xjob);
								}
								else if ( target != null )
								{
									xObj.CopyTo(target, ref xjob);
								}

								objCopyWindow.InsertFileJob(xjob, xObj.Name);
								#endregion
							}
						}
                    }

                    // Start is called once, after every file has been queued or passed. Returning
                    // here keeps the custom-format branches from running.
                    objCopyWindow.Start();
                    return;
                }
					#endregion
			}
			else if ( e.Data.GetDataPresent("ListFormat") || e.Data.GetDataPresent("MusicManager") || e.Data.GetDataPresent("PhotoManager")
                || e.Data.GetDataPresent("VideoManager") || e.Data.GetDataPresent("MusicPlayer") || e.Data.GetDataPresent("VideoPlayer")
                || e.Data.GetDataPresent("VideoViewArea") || e.Data.GetDataPresent("ImageViewer"))
			{
				// For celate Dragging
				DraggedData ddata = e.Data.GetData("ListFormat", true) as DraggedData;

				// Each format is tried in turn until one yields DraggedData. Only ListFormat is
				// read with autoconvert. The first format that produces a DraggedData is used.
				if (ddata == null)
				{
					ddata = e.Data.GetData("MusicManager") as DraggedData;
				}

				if (ddata == null)
				{
					ddata = e.Data.GetData("PhotoManager") as DraggedData;
				}

				if (ddata == null)
				{
					ddata = e.Data.GetData("VideoManager") as DraggedData;
				}

				if (ddata == null)
				{
					ddata = e.Data.GetData("MusicPlayer") as DraggedData;
				}

				if (ddata == null)
				{
					ddata = e.Data.GetData("VideoPlayer") as DraggedData;
				}

				if (ddata == null)
				{
					ddata = e.Data.GetData("VideoViewArea") as DraggedData;
				}

				if (ddata == null)
				{
					ddata = e.Data.GetData("ImageViewer") as DraggedData;
				}

				// A list payload goes to the multi-item flow below, which always returns. Any
				// other payload falls through to the single-folder copy at the end.
				if ( ddata.Data as IList != null )
				{
					IList fileList = ddata.Data as IList;

					// Any exception in the list flow, such as a failed parse or a missing node, is
					// written to the trace listeners and ends the drop without a message box.
					try
					{
						#region Drop Check
						if (fileList.Count > 0)
						{
							// The type of the first item decides the mode for the whole list. XML
							// elements mean dragged content thumbnails, which produce a content
							// request rather than file copies.
							if (fileList[0] is System.Xml.XmlElement)
							{
								//SIE Thumbnail Drop
								int contentCount = 0;
								string strContent = string.Empty;
								string strCategory = string.Empty;
								string strPageName = string.Empty;
								string strSaveboxSystem = string.Empty;
								// These values collect the page category, content kind, page name,
								// savebox system, unique ids and total album song count. All of
								// them are passed together to the dispatcher call after the loop.
								List<string> strUIdList = new List<string>();
								IFile_[] files = null;
								int albumSongCount = 0;

								int index;

								contentCount = fileList.Count;
								files = new IFile_[contentCount];

								for (index = 0; index < contentCount; index++)
								{
									// Items are only read when the drag started on a
									// ContentPresenter, or on an element whose ToString text
									// equals the Border type name. For any other source the id
									// list stays empty, but the request is still dispatched.
									if (ddata.Element is System.Windows.Controls.ContentPresenter
										|| ddata.Element.ToString() == "System.Windows.Controls.Border")
									{
										files[index] = fileList[index] as IFile_;

										XmlElement xmlElement = fileList[index] as XmlElement;

										if (xmlElement != null)
										{
											// Page metadata is read from the first item only. Its
											// grandparent node's OuterXml is reparsed into its own
											// document, whose root children include PageInfo and
											// Content.
											if (index == 0)
											{
												string xmlData = xmlElement.ParentNode.ParentNode.OuterXml;

												XmlDocument xmlDoc = new XmlDocument();
												xmlDoc.LoadXml(xmlData);

												XmlNode rootNode = xmlDoc.DocumentElement;

												if (rootNode != null)
												{
													//<Contents>

													var childList = rootNode.ChildNodes.GetEnumerator();

													bool isCategoryInfoExist = false;

													while (childList.MoveNext())
													{
														XmlNode item = (XmlNode)childList.Current;

														// Whenever a PageInfo node exists, the category
														// first defaults to Normal and the flag records that
														// one was seen. The branch below may then refine the
														// category.
														if (item.Name == "PageInfo") //카테고리와, 저장함 구분
														{
															//저장함,카테고리 정보가 없는 경우 (최근사용녹음 등...) default는 카테고리로 Normal
															strCategory = "Normal";
															isCategoryInfoExist = true; //카테고리 정보 존재
														}

														if (item.Name == "PageInfo")
														{
															// The first attribute's value chooses the category:
															// NormalPage gives Normal, CartPage gives
															// CartDownload and SaveboxPage gives Savebox. Any
															// other value keeps the Normal default.
															if (item.Attributes[0].Value == "NormalPage") //카테고리 정보
															{
																strCategory = "Normal";
															}
															else if (item.Attributes[0].Value == "CartPage") //장바구니
															{
																strCategory = "CartDownload";
															}
															else if (item.Attributes[0].Value == "SaveboxPage") //저장함
															{
																strCategory = "Savebox";

																// For a savebox page the first child's text picks
																// the system. "D" gives DrmPermanent and "N" gives
																// NonDrm. Both "M" and "V" give MultiMedia. "U"
																// resets the category to Normal and leaves the
																// system empty.
																string systemName = item.FirstChild.InnerText;

																if (systemName == "D")
																{
																	strSaveboxSystem = "DrmPermanent";
																}
																else if (systemName == "N")
																{
																	strSaveboxSystem = "NonDrm";
																}
																else if (systemName == "U")
																{
																	strCategory = "Normal";
																}
																else if (systemName == "M")
																{
																	strSaveboxSystem = "MultiMedia";
																}
																else if (systemName == "V")
																{
																	strSaveboxSystem = "MultiMedia";
																}
															}
														}
														else if (item.Name == "Content") //<Content CntType="1" InfoType="1" targetType="2"/>
														{
															// The first attribute of Content is parsed as an
															// integer. A non-numeric value throws
															// FormatException, which the catch below absorbs,
															// and no request is sent.
															int category = int.Parse(item.Attributes[0].Value);

															strContent = "Normal";

															// Codes 1, 2 and 5 all use the Music page. Code 1
															// marks Album, code 5 marks RecommendAlbum, and code
															// 2 keeps Normal. Codes 3, 4, 9, 10 and 11 select
															// the other pages. Any other code leaves strPageName
															// empty.
															if (category == 1 || category == 2 || category == 5)
															{
																strPageName = "Music";


																if (category == 1)
																{
																	strContent = "Album";
																}
																else if (category == 5)
																{
																	strContent = "RecommendAlbum";
																}
															}
															else if (category == 3)
															{
																strPageName = "MusicVideo";
															}
															else if (category == 4)
															{
																strPageName = "Video";
															}
															else if (category == 9)
															{
																strPageName = "Audiobook";
															}
															else if (category == 10)
															{
																strPageName = "Lecture";
															}
															else if (category == 11)
															{
																strPageName = "Game";
															}
														}
													}
                                                    
													// Content with no PageInfo node, handled as the
													// Korean comment notes, ends up as Normal.
													if (!isCategoryInfoExist) 
													{
														strCategory = "Normal"; //<PageInfo>정보가 없는 경우는 카테고리로 Default 처리
													}

												}

											}

											//do action
											if (xmlElement.Name == "Song")
											{
												// Each item contributes its own id, found by element
												// name. Songs, albums, recommend albums, music
												// videos and movies each read a differently named
												// child node. Items with other element names add
												// nothing.
												string songUId = xmlElement.SelectSingleNode("SongUid").InnerText;
												strUIdList.Add(songUId);
											}
											else if (xmlElement.Name == "Album" || xmlElement.Name == "RecommendAlbum")
											{
												string albumUid = xmlElement.SelectSingleNode("AlbumUid").InnerText;
												strUIdList.Add(albumUid);

												string albumSongCnt = xmlElement.SelectSingleNode("AlbumSongCount").InnerText;

												// Album song counts are summed over the drop. For
												// example, two albums with AlbumSongCount 12 and 8
												// give albumSongCount 20.
												albumSongCount += int.Parse(albumSongCnt);
											}
											else if (xmlElement.Name == "MusicVideo")
											{
												string musicVideoUId = xmlElement.SelectSingleNode("MusicVideoUid").InnerText;
												strUIdList.Add(musicVideoUId);

											}
											else if (xmlElement.Name == "Movie")
											{
												string movieUId = xmlElement.SelectSingleNode("MovieUid").InnerText;
												strUIdList.Add(movieUId);
											}
										}
									}
								}

								// The target's full path becomes the first argument of the
								// completion call.
								string destPath = target.FullPath;

								// BeginInvoke queues MyComputerbrowserDropCompleted at Normal
								// priority, so it runs after this drop handler returns. The
								// delegate receives destPath, followed by the six values in the
								// order they are packed here.
								Application.Current.Dispatcher.BeginInvoke(
								   System.Windows.Threading.DispatcherPriority.Normal,
								   new MyComputerBrowserDropDelegate(MyComputerbrowserDropCompleted), destPath, new object[] { strUIdList, strContent, strPageName, strCategory, strSaveboxSystem, albumSongCount });

							}
							else
							{
                                if (fileList[0] is DeviceFolder_)
                                {
                                   // Folders from this model are refused unless the device is
                                   // connected in FENLEVEL mode.
                                   if ((fileList[0] as DeviceFolder_).Connection.ModelName.Contains("S3550") &&
                                       (fileList[0] as DeviceFolder_).Connection.ConnectionMode != ConnectionMode.FENLEVEL)
                                   {
                                       WidgetEventAgent.MessageBoxPopup(this, Res.CMN_NotSupportDevice);
                                       return;
                                   }
                                }

								// create the FileXferWindow for monitoring the transfer's progress
								FileXferWindow objCopyWindow = new FileXferWindow(fileList.Count);
								SubFrame fwCopyWindowPop = new MessageBoxFrame(objCopyWindow, Res.SBR_FileTransfering);

								// setup all the pop-up window's objects and the subframe of the pop-up window
								objCopyWindow.SubFrameInstance = fwCopyWindowPop;

                                // change pop-up window's size
								objCopyWindow.Owner = this;
								objCopyWindow.Width = 415;
								objCopyWindow.Height = 240;

								// The source connection is chosen from the first item only, so
								// every item in the list is sent over that one connection. Local
								// items need none.
								if ((fileList[0] is LocalFile_) ||
									(fileList[0] is LocalFolder_))
								{
									objCopyWindow.SetSrcConnection(null);
								}
								else if ((fileList[0] is DeviceFile_) ||
										(fileList[0] is DeviceFolder_))
								{
									if (fileList[0] is DeviceFile_)
									{
										objCopyWindow.SetSrcConnection((fileList[0] as DeviceFile_).Connection);
									}
									else
									{
										objCopyWindow.SetSrcConnection((fileList[0] as DeviceFolder_).Connection);
									}
								}
								else
								{
									// For rows, strings and other items that are not file system
									// objects, the first item is resolved to sdata. Its type alone
									// decides the source connection.
									IFileSystemObject_ sdata = null;

									// fileList가 FileSystemObject가 아닐때 처리 부분, 기존 DiskBrowser와 TidalBrowser간에 드래그시 DataGridControl에 DateRow가 넘어옴
									if(ddata.Element.ToString() == "Xceed.Wpf.DataGrid.Views.FixedCellPanel" 
										|| ddata.Element.ToString() == "Xceed.Wpf.DataGrid.DataRow"
										|| ddata.Element.ToString() == "Xceed.Wpf.DataGrid.GroupHeaderControl: Xceed.Wpf.DataGrid.Group"
										|| ddata.Element.ToString().Contains("Xceed.Wpf.DataGrid.DataCell")
										|| ddata.Element.ToString() == "System.Windows.Controls.Image"
										|| ddata.Element.GetType().FullName == "System.Windows.Controls.ListView"
										|| ddata.Element.GetType().FullName == "System.Windows.Controls.ListBox" //오디오북 같이 리스트 뷰가 일반 Location으로 들어간 경우
										|| (VisualTreeSearch.FindByParentType(ddata.Element, typeof(MultiDragListView)) != null && (VisualTreeSearch.FindByParentType(ddata.Element, typeof(MultiDragListView)) as MultiDragListView).Name.Equals("ui_lsvMusicList")) //일반 음악 Top 10 리스트뷰에 있는 항목들 처리
                                        || (VisualTreeSearch.FindByParentType(ddata.Element, typeof(MultiDragListBox)) != null && (VisualTreeSearch.FindByParentType(ddata.Element, typeof(MultiDragListBox)) as MultiDragListBox).Name.Equals("ui_lbxCoverWrapView")) //MusicPlayer Product에서 Drag 처리되는 Listbox 처리
										)
									{
										// VideoPlayer에서 넘어온 경우
										if (e.Data.GetDataPresent("VideoPlayer"))
										{
											// Rows from the VideoPlayer source arrive as
											// DataRowView, while the other grid and list sources
											// give DataRow. In both cases the path is read from
											// the FilePath column.
											DataRowView dataRowView = fileList[0] as DataRowView;
											string filePath = dataRowView["FilePath"].ToString();
											sdata = FileService_.GetFileSystemObject(null, filePath);

											if (sdata == null)
											{
												// If the first item's path cannot be resolved, the
												// drop ends before any window is shown.
												return;
											}
										}
										else
										{
											DataRow dataRow = fileList[0] as DataRow;
											string dataRowFilePath = dataRow["FilePath"].ToString();

                                            // The path is split at its last backslash. For
                                            // example, "C:\Music\a.mp3" gives the folder
                                            // "C:\Music" and the name "a.mp3". A path with no
                                            // backslash makes Substring throw, and that exception
                                            // ends at the catch below.
                                            int index = dataRowFilePath.LastIndexOf('\\');
                                            string filePath_ = dataRowFilePath.Substring(0, index);
                                            string fileName = dataRowFilePath.Substring(index + 1);

                                            // A local node is tried first. If it is null, the full
                                            // path is resolved again through GetFileSystemObject,
                                            // which may return a device object, before the drop is
                                            // given up.
                                            LocalFile_ xObj = FileService_.CreateLocalFileNode(filePath_, fileName);

                                            if (xObj == null)
                                            {
                                                //Device
                                                OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.DEBUG);
                                                sdata = FileService_.GetFileSystemObject(null, dataRowFilePath);

                                                if (sdata == null)
                                                    return;
                                            }
                                            else
                                            {
                                                sdata = xObj;
                                            }
										}
									}
									//여러 Music을 Drag 했을때 QuickListBox 로 들어옴.
									else if (ddata.Element.ToString().Contains("CalleVex.Widget.ContentsManager.QuickListBox"))
									{
										// A QuickListBox row without a FilePath leaves sdata null.
										// sdata is then of no matching type, so the drop ends at
										// the final else below.
										DataRow datarow = fileList[0] as DataRow;

										if (datarow != null && datarow["FilePath"] != null)
										{
											string datarow_path = datarow["FilePath"].ToString();
											sdata = FileService_.GetFileSystemObject(null, datarow_path);

											if (sdata == null)
											{
												return;
											}
										}
									}
									else if( ddata.Element.ToString() == "CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls.MediaUriElement" )
									{
										// A MediaUriElement source drags a plain path string
										// instead of a row.
										string strPath = fileList[0] as string;
										sdata = FileService_.GetFileSystemObject(null, strPath);

										if (sdata == null) 
										{
											return;
										}
									}

									// Only local or device files and folders give a source
									// connection. Anything else, including a null sdata when no
									// source element matched, ends the drop without a window.
									if ((sdata is LocalFile_) ||
										(sdata is LocalFolder_))
									{
										objCopyWindow.SetSrcConnection(null);
									}
									else if ((sdata is DeviceFile_) ||
											(sdata is DeviceFolder_))
									{
										if (sdata is DeviceFile_)
										{
											objCopyWindow.SetSrcConnection((sdata as DeviceFile_).Connection);
										}
										else
										{
											objCopyWindow.SetSrcConnection((sdata as DeviceFolder_).Connection);
										}
									}
									else
									{
										return;
									}
								}

								// The destination connection follows the same rule as in the
								// shell-file flow.
								if ( target is LocalFolder_ )
								{
									objCopyWindow.SetDstConnection(null);
								}
								else
								{
									objCopyWindow.SetDstConnection((target as DeviceFolder_).Connection);
								}

								SubFrame wgtSubFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

								double pLeft = wgtSubFrame.Left + (wgtSubFrame.Width - objCopyWindow.Width) / 2;
								double pTop = wgtSubFrame.Top + (wgtSubFrame.Height - objCopyWindow.Height) / 2;

								bool isStartPop = false;
								bool isAlreadyPassed = false;
								bool? isApplyAll = false;
								bool isApplyStatus = false;
								
						        //check the number of files, move each file
								for ( int mi = 0; mi < fileList.Count; mi++ )
								{
									// Items that are already file system objects are used as they
									// are. Row-based and string-based items are resolved again
									// below from the same source element checks as the first item.
									IFileSystemObject_ xObj = fileList[mi] as IFileSystemObject_;


									//DataGrid Column, 오디오북중 타이틀만 Catch 이벤트에 걸린다 그래서 DragDrop 되지 않는다.
									//일반 음원 Popular 뮤직리스트 부분으로 여기로 들어옴
									if (ddata.Element.ToString() == "Xceed.Wpf.DataGrid.Views.FixedCellPanel" 
										|| ddata.Element.ToString() == "Xceed.Wpf.DataGrid.DataRow"
										|| ddata.Element.ToString() == "Xceed.Wpf.DataGrid.GroupHeaderControl: Xceed.Wpf.DataGrid.Group"
										|| ddata.Element.ToString().Contains("Xceed.Wpf.DataGrid.DataCell")
										|| ddata.Element.ToString() == "System.Windows.Controls.Image"
										 || ddata.Element.GetType().FullName == "System.Windows.Controls.ListView"
                                        || ddata.Element.GetType().FullName == "System.Windows.Controls.ListBox" //오디오북 같이 리스트 뷰가 일반 Location으로 들어간 경우
                                        || (VisualTreeSearch.FindByParentType(ddata.Element, typeof(MultiDragListView)) != null && (VisualTreeSearch.FindByParentType(ddata.Element, typeof(MultiDragListView)) as MultiDragListView).Name.Equals("ui_lsvMusicList")) //일반 음악 Top 10 리스트뷰에 있는 항목들 처리
                                        || (VisualTreeSearch.FindByParentType(ddata.Element, typeof(MultiDragListBox)) != null && (VisualTreeSearch.FindByParentType(ddata.Element, typeof(MultiDragListBox)) as MultiDragListBox).Name.Equals("ui_lbxCoverWrapView")) //MusicPlayer Product에서 Drag 처리되는 Listbox 처리
										)
									{
										// VideoPlayer에서 넘어온 경우
										if (e.Data.GetDataPresent("VideoPlayer"))
										{
											DataRowView dataRowView = fileList[mi] as DataRowView;
											string filePath = dataRowView["FilePath"].ToString();
											xObj = FileService_.GetFileSystemObject(null, filePath);

											if (xObj == null)
											{
												OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.DEBUG);
												// Unlike the first-item check above, an item that
												// cannot be resolved here is counted as passed. The
												// loop then moves on to the next item, so the
												// remaining items are still transferred.
												objCopyWindow.FileXferPass();   // this will not show a message box on failure at this moment
												continue;
											}
										}
										else
										{
											DataRow dataRow = fileList[mi] as DataRow;
											string dataRowFilePath = dataRow["FilePath"].ToString();
                                            int index = dataRowFilePath.LastIndexOf('\\');
                                            string filePath_ = dataRowFilePath.Substring(0, index);
                                            string fileName = dataRowFilePath.Substring(index + 1);

                                            LocalFile_ newObj = FileService_.CreateLocalFileNode(filePath_, fileName);

                                            // Rows in the loop use the same local-then-general
                                            // fallback as the first item. Only the failure
                                            // handling differs: the row is passed instead of
                                            // ending the drop.
                                            if (newObj == null)
                                            {                                        
                                                OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.DEBUG);
                                                xObj = FileService_.GetFileSystemObject(null, dataRowFilePath);

                                                if (xObj == null)
                                                {
                                                    OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.DEBUG);
                                                    objCopyWindow.FileXferPass();   // this will not show a message box on failure at this moment
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                xObj = newObj;
                                            }
										}
									}
									//여러 Music을 Drag 했을때 QuickListBox 로 들어옴.
									else if (ddata.Element.ToString().Contains("CalleVex.Widget.ContentsManager.QuickListBox"))
									{
										DataRow datarow = fileList[mi] as DataRow;

										if (datarow != null && datarow["FilePath"] != null)
										{
											string datarow_path = datarow["FilePath"].ToString();
											xObj = FileService_.GetFileSystemObject(null, datarow_path);

											if (xObj == null)
											{
												OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.DEBUG);
												objCopyWindow.FileXferPass();   // this will not show a message box on failure at this moment
												continue;
											}
										}
									}
									else if (ddata.Element.ToString() == "CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls.MediaUriElement")
									{
										// Each pass resolves the path of item mi.
										string strPath = (fileList[mi] as string);

										xObj = FileService_.GetFileSystemObject(null, strPath);

										if (xObj == null)
										{
											OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.DEBUG);
											objCopyWindow.FileXferPass();   // this will not show a message box on failure at this moment
											continue;
										}
									}

									// An item that is still null, such as a plain list item that
									// is not a file system object or a QuickListBox row with no
									// path, ends the whole drop.
									if ( xObj == null ) 
									{
										return;
									}

							        // check if the file has been moved between the same drive
							        // ex) usbB:/D/123.swf -> usbB:/C/123.swf
                                    string xpath = xObj.ParentPath; 
                                    string xtarget = target.FullPath;
									objCopyWindow.SetFolder(xpath, xtarget);

									// As in the shell flow, an item already in the target folder
									// ends the method before Start is reached.
									if ( xpath.TrimEnd('\\') == xtarget.TrimEnd('\\') ) return;

									if ( !isStartPop )
									{
										fwCopyWindowPop.WidgetStartupRect =
											new Rect(
												pLeft,
												pTop,
												objCopyWindow.Width,
												objCopyWindow.Height);

										WidgetEventAgent.PopupSubFrame(this, fwCopyWindowPop, false);
										isStartPop = true;
									}

									isAlreadyPassed = false;

									// name filter
									foreach (IFileSystemObject_ obj in target.ChildList)
									{
										if (obj.Name.ToUpper() != xObj.Name.ToUpper())
											continue;

										if (!isApplyAll.Value)
										{
											string warningMsg = string.Format(Res.SBR_SameFileExist, obj.Name);
											// The duplicate-name handling matches the shell flow,
											// and isApplyAll and isApplyStatus carry across all
											// items of this list.
											MessageBoxResult result = WidgetEventAgent.MessageBoxPopupEx(this, TypedMessagePanel.MessageType.Question, Res.CMN_Ok, warningMsg, null, MessageBoxOption.YESNO, null, out isApplyAll, false, Res.CTM_AllApply, 0);

											if (result == MessageBoxResult.Yes)
											{
												break;
											}

											if (isApplyAll.Value)
											{
												isApplyStatus = true;
											}

                                            // A skipped item still counts toward the
                                            // fileList.Count total the window was created with.
                                            objCopyWindow.FileXferPass();
											isAlreadyPassed = true;
											break;
										}

										if (isApplyAll.Value)
										{
											if (isApplyStatus)
											{
                                                objCopyWindow.FileXferPass();
												isAlreadyPassed = true;
                                                fwCopyWindowPop.Select();
												break;
											}
										}
									}

									if ( isAlreadyPassed == false )
									{
										IFileJob_ xjob = new FileJob_();

										if (xObj != null)
										{
											#region Find & Insert

											// The drive overload of CopyTo is chosen in the same
											// way as in the shell flow.
											if ( target is IDrive_ )
											{
												xObj.CopyTo(target as IDrive_, ref xjob);
											}
											else if ( target != null )
											{
												xObj.CopyTo(target, ref xjob);
											}

											objCopyWindow.InsertFileJob(xjob, xObj.Name);
											#endregion
										}
									}
								}
								// Start runs once, after every list item has been queued, passed
								// or skipped.
								objCopyWindow.Start();
							}
						}
						#endregion
					}
					catch (Exception ex)
					{
                        // Only the message text is traced, and the user sees no error.
                        Trace.WriteLine(ex.Message);
					}

					// The list flow never continues into the single-folder copy below.
					return;
				}

                // When the payload is not a list, it is only handled as a single folder. Other
                // payloads, and a folder dropped onto itself, are ignored.
                IFolder_ folder = ddata.Data as IFolder_;
				if ( folder == null ) return;
				
				if ( folder.FullPath == target.FullPath) return;

				// name filter
				foreach (IFolder_ obj in target.ChildList)
				{
					if (folder.Name.ToUpper() == obj.Name.ToUpper())
					{
						string warningMsg = string.Format(Res.SBR_SameFileExist, target.Name);
						if (WidgetEventAgent.MessageBoxPopup(this, warningMsg, MessageBoxOption.YESNO) == MessageBoxResult.No)
						{
							return;
						}

						break;
					}
				}

				// The window is created for exactly one job, because the whole folder is copied as
				// a single job.
				FileXferWindow folderCopyWindow = new FileXferWindow(1);
				SubFrame folderCopyWindowPop = new MessageBoxFrame(folderCopyWindow, Res.SBR_FileTransfering);

				folderCopyWindow.SubFrameInstance = folderCopyWindowPop;

                // change pop-up window's size
				folderCopyWindow.Owner = this;
				folderCopyWindow.Width = 415;
				folderCopyWindow.Height = 240;

				// A local source folder needs no connection. Any other folder is taken as a
				// DeviceFolder_ to supply the source connection.
				if (folder is LocalFolder_)
				{
					folderCopyWindow.SetSrcConnection(null);
				}
				else
				{
					folderCopyWindow.SetSrcConnection((folder as DeviceFolder_).Connection);
				}

				if ( target is LocalFolder_ )
				{
					folderCopyWindow.SetDstConnection(null);
				}
				else
				{
					folderCopyWindow.SetDstConnection((target as DeviceFolder_).Connection);
				}

				SubFrame folderSubFrame = VisualTreeSearch.FindByParentType(this, typeof(SubFrame)) as SubFrame;

				// Centring uses the same formula as the file flows, so a 415 by 240 window sits in
				// the middle of the enclosing SubFrame.
				double folderLeft = folderSubFrame.Left + (folderSubFrame.Width - folderCopyWindow.Width) / 2;
				double folderTop = folderSubFrame.Top + (folderSubFrame.Height - folderCopyWindow.Height) / 2;

				folderCopyWindowPop.WidgetStartupRect =
					new Rect(
						folderLeft,
						folderTop,
						folderCopyWindow.Width,
						folderCopyWindow.Height);

				WidgetEventAgent.PopupSubFrame(this, folderCopyWindowPop, false);
				
				IFileJob_ folderJob = new FileJob_();

				// When the target is IMyComputer_, the method returns after the popup has been
				// opened, and no copy is queued.
				if (target is IMyComputer_) return;


                folderCopyWindow.SetFolder(folder.ParentPath, target.FullPath);


				// CopyTo fills or replaces the job through ref before it is registered with the
				// window under the folder's name.
				folder.CopyTo(target, ref folderJob);
				folderCopyWindow.InsertFileJob(folderJob, folder.Name);

				// The folder job is begun directly on the job itself rather than through the
				// window's Start, which the file flows use.
				folderJob.Begin();
			}
		}
	}
}
