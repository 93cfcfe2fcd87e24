/*
 * Handles drops onto the device button and a few other MainFrame UI events. A drop arrives either
 * as plain file paths or as a DraggedData object, and each entry is resolved into an IFile_ node
 * through FileService_. If any dragged item is an XmlElement, the drop is treated as a content
 * list instead: item uids plus page, content and savebox classifications are gathered and posted
 * to DeviceDropCompleted through the dispatcher. Otherwise the resolved files go to
 * _deviceListStack.TransferFileToAllDevices. The rest of the file covers the stage preview shown
 * on hover, opening a widget with its saved size and maximize state, showing firmware update
 * messages, and the folder button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;
using CalleVex.UI.Common;
using CalleVex.UI.Controls;
using CalleVex.Common.Resources;
using CalleVex.UI.Events;
using CalleVex.Common.Util;
using CalleVex.Common.Interfaces.FileService;
using CalleVex.Common.Interfaces.DeviceManagement;
using CalleVex.Services.FileServiceImpl;
using CalleVex.FirmwareUpdate.Common;

namespace CalleVex.MainStage
{
  /// <summary>
  /// MainFrame.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class MainFrame : System.Windows.Controls.UserControl, IWidgetManager, IManageSubFrame
  {
    #region <IManageSubFrame implement>
    /// <summary>
    /// The default collection instance lives in the property metadata, so in WPF every MainFrame
    /// that never sets its own value shares this one ObservableCollection.
    /// </summary>
    public static readonly DependencyProperty MinimizeSubFrameProperty = DependencyProperty.Register("MinimizeSubFrameCollection", typeof(ObservableCollection<SubFrame>), typeof(MainFrame), new PropertyMetadata(new ObservableCollection<SubFrame>()));
    public static readonly DependencyProperty PopupSubFrameProperty = DependencyProperty.Register("PopupSubFrameCollection", typeof(ObservableCollection<SubFrame>), typeof(MainFrame), new PropertyMetadata(new ObservableCollection<SubFrame>()));
    #endregion

    #region < device drag, runbuttonClick~ >

    /// <summary>
    /// Accepts two families of data formats: raw path arrays, or DraggedData from the list, manager
    /// and player widgets. Each item becomes a LocalFile_ or a content uid, depending on how the
    /// drag started.
    /// </summary>
    private void ui_btnDevice_OnDropFiles(object sender, DragEventArgs e)
    {
      // Windows shell file drops and in-app "string[]" payloads both carry an array of full paths,
      // so they share one branch.
      if (e.Data.GetDataPresent(DataFormats.FileDrop) || e.Data.GetDataPresent("string[]"))
      {
        string[] dropFilePaths = null;

        // FileDrop wins when both formats are present. Passing true to GetData allows format
        // conversion.
        if (e.Data.GetDataPresent(DataFormats.FileDrop))
          dropFilePaths = e.Data.GetData(DataFormats.FileDrop, true) as string[];
        else if (e.Data.GetDataPresent("string[]"))
          dropFilePaths = e.Data.GetData("string[]") as string[];

        // fileIndex moves forward only when a node is created, so valid nodes fill the array from
        // the front in drop order.
        IFile_[] files = new IFile_[dropFilePaths.Length];
        int fileIndex = 0;
        foreach (string filePath in dropFilePaths)
        {
          // Splits at the last backslash. For example, "C:\Music\a.mp3" gives the directory
          // "C:\Music" and the name "a.mp3".
          int lastIndex = filePath.LastIndexOf('\\');
          string fileDirectory = filePath.Substring(0, lastIndex);
          string fileName = filePath.Substring(lastIndex + 1);
          LocalFile_ fileNode = FileService_.CreateLocalFileNode(fileDirectory, fileName);

          if (fileNode == null)
          {
            OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.WARN);
            continue;
          }

          files[fileIndex++] = fileNode;
        }

        // Sends every resolved node to all connected devices at once, with this frame as the
        // owner.
        _deviceListStack.TransferFileToAllDevices(this, files);
      }
      else if (e.Data.GetDataPresent("ListFormat") || e.Data.GetDataPresent("MusicManager") || e.Data.GetDataPresent("PhotoManager")
        || e.Data.GetDataPresent("VideoManager") || e.Data.GetDataPresent("MusicPlayer") || e.Data.GetDataPresent("VideoPlayer")
        || e.Data.GetDataPresent("VideoViewArea") || e.Data.GetDataPresent("ImageViewer"))
      {
        // Probes the formats in a fixed order and keeps the first one that yields a DraggedData.
        // The format list must match the condition above, or a present format would never be read.
        DraggedData draggedData = e.Data.GetData("ListFormat", true) as DraggedData;
        if (draggedData == null)
        {
          draggedData = e.Data.GetData("MusicManager") as DraggedData;
          if (draggedData == null)
          {
            draggedData = e.Data.GetData("PhotoManager") as DraggedData;
            if (draggedData == null)
            {
              draggedData = e.Data.GetData("VideoManager") as DraggedData;
              if (draggedData == null)
              {
                draggedData = e.Data.GetData("MusicPlayer") as DraggedData;
                if (draggedData == null)
                {
                  draggedData = e.Data.GetData("VideoPlayer") as DraggedData;
                  if (draggedData == null)
                  {
                    draggedData = e.Data.GetData("VideoViewArea") as DraggedData;
                    if (draggedData == null)
                      draggedData = e.Data.GetData("ImageViewer") as DraggedData;
                  }
                }
              }
            }
          }
        }

        // The selection travels as an IList inside DraggedData.Data. Any other payload type leaves
        // itemCount at 0, which later shows the not-supported message.
        IList selectedItems = draggedData.Data as IList;
        int itemCount = 0;
        bool isContentChecked = false;
        string contentType = string.Empty;
        string pageType = string.Empty;
        string saveboxType = string.Empty;
        string downloadLocation = string.Empty;
        List<string> jobUidList = null;
        IFile_[] files = null;
        // Sum of the AlbumSongCount values over every dragged Album or RecommendAlbum element,
        // passed on to DeviceDropCompleted.
        int albumTotalSongCount = 0;

        if (selectedItems != null)
        {
          jobUidList = new List<string>();
          itemCount = 0;
          itemCount = selectedItems.Count;
          files = new IFile_[itemCount];
          for (int i = 0; i < itemCount; i++)
          {
            // The type of the element where the drag started decides how each item is read.
            // ContentPresenter and Border sources carry either IFile_ objects or XmlElement
            // content entries.
            if (draggedData.Element is ContentPresenter || draggedData.Element.ToString() == "System.Windows.Controls.Border")
            {
              // Items that are not IFile_ leave this slot null. That does not matter on the
              // content path, which ignores files.
              files[i] = selectedItems[i] as IFile_;
              XmlElement xmlElement = selectedItems[i] as XmlElement;
              if (xmlElement != null)
              {
                // A single XmlElement switches the whole drop to the content-download path at the
                // end of the method.
                isContentChecked = true;
                // Page and content information is read only once, from the first item's
                // grandparent node, so every item is assumed to come from the same document.
                if (i == 0)
                {
                  // The grandparent's OuterXml is reparsed into its own XmlDocument, so the walk
                  // below sees only that subtree's direct children.
                  string xmlString = xmlElement.ParentNode.ParentNode.OuterXml;

                  XmlDocument doc = new XmlDocument();
                  // With no resolver, LoadXml will not fetch external DTDs or entities named in
                  // the string.
                  doc.XmlResolver = null;
                  doc.LoadXml(xmlString);

                  XmlNode root = doc.DocumentElement;
                  if (root != null)
                  {
                    IEnumerator enumer;
                    enumer = root.ChildNodes.GetEnumerator();
                    // Records whether a PageInfo child was seen. Without one, pageType falls back
                    // to "Normal" after the loop.
                    bool isCheckContentPageType = false;
                    while (enumer.MoveNext())
                    {
                      XmlNode eachNode = (XmlNode)enumer.Current;
                      // Marks that PageInfo exists and sets "Normal" as a provisional value. The
                      // next block may refine it.
                      if (eachNode.Name == "PageInfo")
                      {
                        pageType = "Normal";
                        isCheckContentPageType = true;
                      }
                      /*
                        NormalPage – 일반 리스트 페이지
                        CartPage – 장바구니 페이지
                        SaveboxPage – 저장함 페이지
                      */
                      if (eachNode.Name == "PageInfo")
                      {
                        // The first attribute holds the page kind: "NormalPage" maps to "Normal",
                        // "CartPage" to "CartDownload" and "SaveboxPage" to "Savebox".
                        if (eachNode.Attributes[0].Value == "NormalPage")
                          pageType = "Normal";
                        else if (eachNode.Attributes[0].Value == "CartPage")
                          pageType = "CartDownload";
                        else if (eachNode.Attributes[0].Value == "SaveboxPage")
                        {
                          // For savebox pages, the first child's text picks saveboxType. "D" maps
                          // to DrmPermanent, "N" to NonDrm, and both "M" and "V" to MultiMedia.
                          // "U" resets pageType to "Normal" and leaves saveboxType empty.
                          pageType = "Savebox";
                          //내부 정보를 전달한다.
                          string tempSaveboxType = eachNode.FirstChild.InnerText;
                          if (tempSaveboxType == "D") //영구 DRM
                            saveboxType = "DrmPermanent";
                          else if (tempSaveboxType == "N") //Non DRM
                            saveboxType = "NonDrm";
                          else if (tempSaveboxType == "U") //USim
                            pageType = "Normal";
                          else if (tempSaveboxType == "M") //multimedia
                            saveboxType = "MultiMedia";
                          else if (tempSaveboxType == "V") //multimedia
                            saveboxType = "MultiMedia";
                        }
                      }
                      else if (eachNode.Name == "Content")
                      {
                        // The first attribute must be an integer string; int.Parse throws
                        // FormatException otherwise. The codes match the EContentsType values
                        // declared below.
                        int intContentType = int.Parse(eachNode.Attributes[0].Value);
                        contentType = "Normal";
                        #region < self controlled code default is original >
                        // Codes 1, 2 and 5 download to "Music". For example, 5 gives contentType
                        // "RecommendAlbum", 1 gives "Album", and 2 keeps "Normal".
                        switch (intContentType)
                        {
                          case 1:
                          case 2:
                          case 5:
                            {
                              downloadLocation = "Music";
                              if (intContentType == 1)
                                contentType = "Album";
                              else if (intContentType == 5)
                                contentType = "RecommendAlbum";

                              break;
                            }
                        }
                        // Codes 3, 4, 9, 10 and 11 pick their own download folders, and
                        // contentType stays "Normal". Codes 6 to 8 leave downloadLocation empty.
                        if (intContentType == 3)
                          downloadLocation = "MusicVideo";
                        else if (intContentType == 4)
                          downloadLocation = "Video";
                        else if (intContentType == 9)
                          downloadLocation = "Audiobook";
                        else if (intContentType == 10)
                          downloadLocation = "Lecture";
                        else if (intContentType == 11)
                          downloadLocation = "Game";
                        #endregion
                      }
                    }
                    // pageType starts empty, so this guarantees a value when no PageInfo child
                    // exists.
                    if (isCheckContentPageType == false)
                      pageType = "Normal";
                  }
                }
                // Each item adds one uid, read from the child node named after its element.
                // Elements named anything other than Song, Album, RecommendAlbum, MusicVideo or
                // Movie add nothing.
                if (xmlElement.Name == "Song")
                {
                  string songuid = xmlElement.SelectSingleNode("SongUid").InnerText;
                  jobUidList.Add(songuid);
                }
                else if (xmlElement.Name == "Album" || xmlElement.Name == "RecommendAlbum")
                {
                  string albumuid = xmlElement.SelectSingleNode("AlbumUid").InnerText;
                  jobUidList.Add(albumuid);
                  //앨범의 하위에 곡수를 찾아서 넣는다.
                  string albumTmpSongCount = xmlElement.SelectSingleNode("AlbumSongCount").InnerText;

                  // Counts add up across the selection. For example, albums with 12 and 10 songs
                  // give 22.
                  albumTotalSongCount = albumTotalSongCount + int.Parse(albumTmpSongCount);
                }
                else if (xmlElement.Name == "MusicVideo")
                {
                  string musicvideoUid = xmlElement.SelectSingleNode("MusicVideoUid").InnerText;
                  jobUidList.Add(musicvideoUid);
                }
                else if (xmlElement.Name == "Movie")
                {
                  string videoUid = xmlElement.SelectSingleNode("MovieUid").InnerText;
                  jobUidList.Add(videoUid);
                }
              }
            }
            else if (draggedData.Element.ToString() == "CalleVex.VideoPlayerLibrary.VideoPlayerMediaKit.DirectShow.Controls.MediaUriElement")
            {
              // VideoPlayer에서 Drag한 경우
              string filepath = selectedItems[i] as string;
              // A drag from the video player's media element carries plain path strings, split the
              // same way as file drops.
              int lastIndex = filepath.LastIndexOf('\\');
              string fileDirectory = filepath.Substring(0, lastIndex);
              string fileName = filepath.Substring(lastIndex + 1);
              LocalFile_ fileNode = FileService_.CreateLocalFileNode(fileDirectory, fileName);

              // A path that cannot be resolved is logged and leaves files[i] null. The loop goes
              // on with the next item.
              if (fileNode == null)
              {
                OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.WARN);
              }
              else
              {
                files[i] = fileNode;
              }
            }
            else if (draggedData.Element.ToString() == "Xceed.Wpf.DataGrid.Views.FixedCellPanel" || draggedData.Element.ToString() == "Xceed.Wpf.DataGrid.DataRow"
              || draggedData.Element.ToString() == "Xceed.Wpf.DataGrid.GroupHeaderControl: Xceed.Wpf.DataGrid.Group" || draggedData.Element.ToString().Contains("Xceed.Wpf.DataGrid.DataCell")
              || draggedData.Element.ToString() == "System.Windows.Controls.Image"
              || draggedData.Element.GetType().FullName == "System.Windows.Controls.ListView" || draggedData.Element.GetType().FullName == "System.Windows.Controls.ListBox"
              || draggedData.Element.ToString() == "Xceed.Wpf.DataGrid.GroupHeaderControl: Xceed.Wpf.DataGrid.Group" || draggedData.Element.ToString().Contains("CalleVex.Widget.ContentsManager.QuickListBox"))
            {
              // Grid, list, image and quick-list sources carry data rows whose "FilePath" column
              // holds the full path.
              string path;
              // The "VideoPlayer" format carries DataRowView items, while the other row sources
              // carry DataRow.
              if (e.Data.GetDataPresent("VideoPlayer"))
              {
                DataRowView sourceVideo = selectedItems[i] as DataRowView;
                path = sourceVideo["FilePath"].ToString();
              }
              else
              {
                DataRow dr = selectedItems[i] as DataRow;
                path = dr["FilePath"].ToString();
              }

              int lastIndex = path.LastIndexOf('\\');
              string fileDirectory = path.Substring(0, lastIndex);
              string fileName = path.Substring(lastIndex + 1);
              LocalFile_ fileNode = FileService_.CreateLocalFileNode(fileDirectory, fileName);

              if (fileNode == null)
              {
                OBRARENLogger.Log("잘못 된 Path 존재", LOG_LEVEL.WARN);
              }
              else
              {
                files[i] = fileNode;
              }
            }
          }
        }

        // Content drops are posted at Normal priority, so DeviceDropCompleted runs after this drop
        // handler returns. The arguments bind to DeviceDropDelegate by position.
        if (isContentChecked == true)
        {
          System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new DeviceDropDelegate(DeviceDropCompleted), sender, jobUidList, contentType
            , downloadLocation, pageType, saveboxType, albumTotalSongCount);
        }
        else
        {
          // Reached when there is no IList payload or the selection is empty.
          if (itemCount == 0)
          {
            WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NOT_SUPPORT_FILES);
            return;
          }

          // Support is judged from the first slot only. A null there means the first item could
          // not be resolved into a file.
          if (files[0] == null)
          {
            WidgetEventAgent.MessageBoxPopup(this, Res.DTR_NOT_SUPPORT_FILES);
            return;
          }

          _deviceListStack.TransferFileToAllDevices(this, files);
        }
      }
    }

    /// <summary>
    /// Signature used to post content drops to DeviceDropCompleted through Dispatcher.BeginInvoke.
    /// </summary>
    public delegate void DeviceDropDelegate(object sender, List<string> list, string dragItemType, string contentType, string downloadLocation, string saveboxType, int albumTotalSongCount);

    private delegate void ErrMessageEventHandler(string msg);

    /// <summary>
    /// Numeric content codes, the same values parsed from the Content node's first attribute above.
    /// </summary>
    private enum EContentsType : int
    {
      ALBUM = 1,
      SONG = 2,
      MUSICVIDEO = 3,
      VIDEO = 4,
      RECOMMENDALBUM = 5,
      LIVEBELL = 6,
      RING = 7,
      BELL = 8,
      AUDIOBOOK = 9,
      LECTURE = 10,
      GAME = 11,
    }

    #endregion

    #region < stagePreviewArea >
    /// <summary>
    /// Uses the cached preview image for the stage when there is one. Otherwise it wraps the
    /// stage's background brush image in a new Image. The label is 1-based, so stageNumber 0 shows
    /// "Stage 1".
    /// </summary>
    private void PreviewStageChange(int stageNumber)
    {
      if (_stagePreviewImage[stageNumber] == null)
      {
        Image tmpImage = new Image();
        tmpImage.Source = _imgBrushFrameBG[stageNumber].ImageSource;
        ui_imgPreview.StageImage = tmpImage;
      }
      else
      {
        ui_imgPreview.StageImage = _stagePreviewImage[stageNumber];
      }
      ui_imgPreview.StageName = "Stage " + (stageNumber + 1).ToString();
      ui_imgPreview.StageNumber = stageNumber;
    }

    /// <summary>
    /// Hiding is immediate. Showing resets opacity to 0 first and then fades to 1 over one second,
    /// so the image does not flash at its old opacity. Hidden still keeps its layout space.
    /// </summary>
    private void PreviewStageView(int stageNumber, bool isShow)
    {
      if (isShow == false)
      {
        ui_imgPreview.Visibility = Visibility.Hidden;
        return;
      }

      ui_imgPreview.Opacity = 0;
      ui_imgPreview.Visibility = Visibility.Visible;
      DoubleAnimation StagePreviewVisibilityAnimation = new DoubleAnimation(0, 1, new Duration(TimeSpan.FromSeconds(1)));
      ui_imgPreview.BeginAnimation(Image.OpacityProperty, StagePreviewVisibilityAnimation);
    }

    private void ui_rdbStage1_MouseEnter(object sender, MouseEventArgs e)
    {
      PreviewStageChange(0);
    }

    private void ui_rdbStage1_MouseLeave(object sender, MouseEventArgs e)
    {
    }

    private void ui_rdbStage2_MouseEnter(object sender, MouseEventArgs e)
    {
      PreviewStageChange(1);
    }

    private void ui_rdbStage2_MouseLeave(object sender, MouseEventArgs e)
    {
    }

    private void ui_rdbStage3_MouseEnter(object sender, MouseEventArgs e)
    {
      PreviewStageChange(2);
    }

    private void ui_rdbStage3_MouseLeave(object sender, MouseEventArgs e)
    {
    }

    /// <summary>
    /// PreviewStageView ignores stageNumber, so 0 here works for whichever stage is being
    /// previewed.
    /// </summary>
    private void StackPanel_MouseEnter(object sender, MouseEventArgs e)
    {
      PreviewStageView(0, true);
    }

    private void StackPanel_MouseLeave(object sender, MouseEventArgs e)
    {
      PreviewStageView(0, false);
    }

    private void ui_imgPreview_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
    }
    #endregion
    #region < button event >

    private void ui_btnTest_Click(object sender, RoutedEventArgs e)
    {
    }

    /// <summary>
    /// A double-click asks the inner widget manager to handle the WidgetTransferProcessing event.
    /// </summary>
    private void ui_pgbToWebUploadProcessing_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      WidgetEventArgs webprocArgs = new WidgetEventArgs();
      webprocArgs.Destination = WidgetEventDestination.InnerWidgetManager;
      webprocArgs.EventName = WidgetEventName.WidgetTransferProcessing;
      WidgetEventAgent.CallEvent(this, webprocArgs);
    }
    #endregion

    #region <  private function >
    /// <summary>
    /// Resolves the widget type from its namespace, creates it and registers it by type. It then
    /// restores the saved rectangle and maximize state from the registry around the popup call. Any
    /// failure before registration shows a message and stops.
    /// </summary>
    private void PopupWidgetDirect(string widgetNamespace, WidgetEventArgs widgetArgument)
    {
      WidgetBase popupWidget = null;
      Type widgetType;

      if (!WidgetHelper.GetWidgetType(widgetNamespace, out widgetType))
      {
        WidgetEventAgent.MessageBoxPopup(this, Res.CMN_MSG_FailLoadWidget);
        return;
      }

      // A null result covers both a failed creation and a type that is not a WidgetBase.
      popupWidget = ASyncActivator.CreateInstance(widgetType) as WidgetBase;
      if (popupWidget == null)
      {
        WidgetEventAgent.MessageBoxPopup(this, "Widget Object Create error");
        return;
      }

      popupWidget.StartupMessage = widgetArgument;
      // The close handler is attached before registration.
      popupWidget.WidgetClose += new WidgetBase.WidgetCloseHanlder(OnWidgetClose);

      // _widgetBaseDictionary is keyed by widget type, so a second popup of the same type throws
      // ArgumentException. It is logged and the method returns without opening another instance.
      try
      {
        _widgetBaseDictionary.Add(widgetType, popupWidget);

      }
      catch (ArgumentException)
      {
        OBRARENLogger.Log("WidgetBaseDictionary Add Exception : Namespace(" + widgetType.ToString() + ")");
        return;
        //this dictionary always contain just 1 widget instance.
      }

      //여기서 자기가 저장한 스타트업 정보를 읽어서 table에 세팅하는 과정.. 이 로직이 팝업시작시에 있어야 한다.

      popupWidget.InitializeSubFrame();
      // Rect.Empty means no saved position, and the subframe keeps its own startup rectangle.
      Rect widgetStartupRect = RegistryManager.GetWidgetRect(widgetType.FullName);
      if (widgetStartupRect != Rect.Empty)
      {
        popupWidget.MainSubFrame.WidgetStartupRect = widgetStartupRect;
      }
      // The popup is shown before the popup event fires and before the saved maximize state is
      // applied.
      PopupSubFrame(popupWidget.MainSubFrame, false);
      WidgetBase.CallWidgetPopupEvent(popupWidget, widgetNamespace);


      bool isMaximizeState = RegistryManager.GetWidgetMaximizeState(widgetType.FullName);
      if (isMaximizeState)
      {
        popupWidget.MainSubFrame.IsMaximized = true;
      }
      // Tag keeps the namespace the widget was opened with.
      popupWidget.MainSubFrame.Tag = widgetNamespace;
    }

    /// <summary>
    /// Always returns false, whatever namespace is given.
    /// </summary>
    public bool IsCheckWidget(string widgetNamespace)
    {
      return false;
    }

    #endregion


    #region < Message popup & Tooltip display method >

    /// <summary>
    /// sequence selects one of four message slots, from 0 to 3. The slot gets the device and text,
    /// is made visible, and both entry and content are traced.
    /// </summary>
    private void PopupTooltip_Firmware(IDevice device, int sequence, string description)
    {
      FirmwareUpdateInfo.WriteTrace("PopupTooltip_Firmware");
      UpdateMessage uiTemp = null;

      if (sequence == 0)
        uiTemp = ui_UpdateMessage1;
      else if (sequence == 1)
        uiTemp = ui_UpdateMessage2;
      else if (sequence == 2)
        uiTemp = ui_UpdateMessage3;
      else if (sequence == 3)
        uiTemp = ui_UpdateMessage4;

      uiTemp.strContent = description;
      uiTemp.Device = device;
      uiTemp.Visibility = Visibility.Visible;

      FirmwareUpdateInfo.WriteTrace(sequence.ToString() + " stack " + uiTemp.strContent);
    }



    /// <summary>
    /// Opens the folder view only when _nOpenedMyFolderCount is 0, which keeps a second copy from
    /// opening while one is already counted as open.
    /// </summary>
    private void ui_btnMyKiesFolder_Click(object sender, RoutedEventArgs e)
    {
      if (_nOpenedMyFolderCount == 0)
        PopupMyComputer("", null);
    }
    #endregion
  }
}
