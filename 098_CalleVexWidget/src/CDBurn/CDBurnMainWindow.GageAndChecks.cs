/*
 * Builds the capacity gauge shown while a disc is being assembled, keeps the check marks of a file
 * tree in step with the data burner helper and the track list, and supplies small path, name and
 * search helpers. SetGageValues reads the shared _burnMode and _mediumType to pick a size scale in
 * data mode or a minute scale in audio mode, and sets all control properties through the
 * dispatcher. The checking methods walk FileItem trees through their FileList and Parent links,
 * call AddFolderItem, AddFileItem, the remove methods or m_dataBurnerHelper, and then let
 * CheckParentDir carry the new state upward. SelectThread waits, fills the drive lists and
 * re-enables the control on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using CalleVex.UI.Dialogs;
using Microsoft.Win32;
using System.Data.OleDb;
using CalleVex.Common.Resources;
using CalleVex.Common;
using CalleVex.UI.Events;
using CalleVex.Services.FileServiceImpl;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using CalleVex.UI.Controls;
using CalleVex.Services;
using CDBurnCOMLib;

namespace CalleVex.Widget.CDBurn
{
public partial class CDBurnMainWindow : UserControl, INotifyPropertyChanged
{
    /// <summary>
    /// Resets the disc text first, then sets every gauge property inside a dispatcher call. Data
    /// mode sizes the scale from the byte total and the medium type. Audio mode sizes it from the
    /// total playing time.
    /// </summary>
    private void SetGageValues()
    {
        SetDefaultCDText();

        // Invoke is synchronous, so the caller waits until all the properties below are set, and a
        // worker thread may call this method.
        this.Dispatcher.Invoke(new Action(delegate()
        {
            if (_burnMode == BurnMode.DATAFIXEDCD)
            {
                // 전체 바이트(byte)        
                _totalBYTESize = CalcFolderTotalSize(_FileSystemForData);
                // The accumulated total is divided by 1024, and the quotient is what the
                // thresholds below compare and what the label shows as MB; for example, 4,915,200
                // gives 4800.
                double current = ((double)_totalBYTESize / 1024);

                // 잔여바이트(Meg)
                long free = ConvertKByteToMB(m_currentMediaTotalSize);

                // The value of free is only used as the scale for DVD and passed to
                // SetProgressBarLarge; with no medium, 0 is passed instead.
                switch (_mediumType)
                {
                // CD media only change the extended bar's scale: current up to 4700 uses 4700,
                // above 4700 and below 8500 uses 8500, and anything else uses 17000. For example,
                // 5000 picks 8500, and exactly 8500 picks 17000 because the middle test is strict.
                case MediumType.CD_ROM:
                case MediumType.CD_R:
                case MediumType.CD_RW:
                    if (current <= 4700)
                    {
                        ui_cdBurnProgressBar_Ex.Maximum = 4700;
                        ui_cdBurnProgressBar_Ex.LargeChange = 4700;
                        ui_cdBurnProgressBar_Ex.RulerMark = "";
                    }
                    else if (current > 4700 && current < 8500)
                    {
                        ui_cdBurnProgressBar_Ex.Maximum = 8500;
                        ui_cdBurnProgressBar_Ex.LargeChange = 8500;
                        ui_cdBurnProgressBar_Ex.RulerMark = "";
                    }
                    else
                    {
                        ui_cdBurnProgressBar_Ex.Maximum = 17000;
                        ui_cdBurnProgressBar_Ex.LargeChange = 17000;
                        ui_cdBurnProgressBar_Ex.RulerMark = "";
                    }

                    // Runs after the new Maximum has been set, so it works against the scale
                    // chosen above.
                    SetProgressBarLarge(current, (long)free);
                    break;

                // For DVD media the main bar's maximum, standard and over-burn marks all equal the
                // free capacity, with a tick every 1000 units.
                case MediumType.DVD_ROM:
                case MediumType.DVD_R:
                case MediumType.DVD_RW:

                    ui_cdBurnProgressBar.Maximum = (long)free;
                    ui_cdBurnProgressBar.StandardValue = (long)free;
                    ui_cdBurnProgressBar.OverbunValue = (long)free;
                    ui_cdBurnProgressBar.LargeChange = 1000;
                    ui_cdBurnProgressBar.RulerMark = "MB";

                    // The number of ticks is Maximum / LargeChange, and _value2 is the pixel width
                    // of one tick. For example, free 4482 gives 4.482 ticks, and an ActualWidth of
                    // 448.2 gives 100 px per tick.
                    double _value = (ui_cdBurnProgressBar.Maximum) / (ui_cdBurnProgressBar.LargeChange);
                    double _value2 = ui_cdBurnProgressBar.ActualWidth / _value;

                    // 0.7 of one tick's width is the width of 700 units, because one tick spans
                    // 1000; in the example above the CD marker gets 70 px and the DVD marker gets
                    // the remaining 378.2 px.
                    ui_RecCD.Width = _value2 * 0.7;
                    ui_RecDVD.Width = ui_cdBurnProgressBar.ActualWidth - ui_RecCD.Width;
                    ui_RecDVD_DL.Width = ui_cdBurnProgressBar_Ex.Width;

                    SetProgressBarLarge(current, (long)free);
                    break;

                // DVD+ media keep whatever scale the bars already have and only pass the new size
                // along.
                case MediumType.DVD_PLUS_R:
                case MediumType.DVD_PLUS_RW:
                    SetProgressBarLarge(current, (long)free);
                    break;

                // With no medium the scale follows the data size alone: below 800 uses a 701 main
                // bar with a 700–4700 extended bar, below 4700 uses 4701 and 8500, and anything
                // larger uses 8501 and 17000.
                case MediumType.NO_MEDIUM:
                    {
                        if (current < 800)
                        {
                            ui_cdBurnProgressBar.Maximum = 701;
                            ui_cdBurnProgressBar.StandardValue = 701;
                            ui_cdBurnProgressBar.OverbunValue = 701;
                            ui_cdBurnProgressBar.LargeChange = 100;
                            ui_cdBurnProgressBar.RulerMark = "MB";

                            ui_cdBurnProgressBar_Ex.Maximum = 4700;
                            ui_cdBurnProgressBar_Ex.Minimum = 700;
                            ui_cdBurnProgressBar_Ex.StandardValue = 4700;
                            ui_cdBurnProgressBar_Ex.OverbunValue = 4700;
                            ui_cdBurnProgressBar_Ex.LargeChange = 4700;
                            ui_cdBurnProgressBar_Ex.SmallChange = 1000;
                            ui_cdBurnProgressBar_Ex.RulerMark = "MB";

                            // On the smallest scale the CD marker covers the whole main bar, the
                            // DVD marker covers the extended bar, and the double-layer marker is
                            // hidden with a width of 0.
                            ui_RecCD.Width = ui_cdBurnProgressBar.Width;
                            ui_RecDVD.Width = ui_cdBurnProgressBar_Ex.Width;
                            ui_RecDVD_DL.Width = 0;

                            SetProgressBarLarge(current, 0);
                        }
                        else if (current < 4700)
                        {
                            ui_cdBurnProgressBar.Maximum = 4701;
                            ui_cdBurnProgressBar.StandardValue = 4701;
                            ui_cdBurnProgressBar.OverbunValue = 4701;
                            ui_cdBurnProgressBar.LargeChange = 1000;
                            ui_cdBurnProgressBar.SmallChange = 500;
                            ui_cdBurnProgressBar.RulerMark = "MB";

                            ui_cdBurnProgressBar_Ex.Maximum = 8500;
                            ui_cdBurnProgressBar_Ex.StandardValue = 8500;
                            ui_cdBurnProgressBar_Ex.OverbunValue = 8500;
                            ui_cdBurnProgressBar_Ex.LargeChange = 8500;
                            ui_cdBurnProgressBar_Ex.RulerMark = "MB";

                            // The tick arithmetic is the same as in the DVD case: 4701 / 1000 =
                            // 4.701 ticks, so a 470.1 px bar gives 100 px per tick and a 70 px CD
                            // marker.
                            double _value_b = (ui_cdBurnProgressBar.Maximum) / (ui_cdBurnProgressBar.LargeChange);
                            double _value2_b = ui_cdBurnProgressBar.ActualWidth / _value_b;

                            ui_RecCD.Width = _value2_b * 0.7;
                            ui_RecDVD.Width = ui_cdBurnProgressBar.ActualWidth - ui_RecCD.Width;
                            ui_RecDVD_DL.Width = ui_cdBurnProgressBar_Ex.Width;

                            SetProgressBarLarge(current, 0);
                        }
                        else
                        {
                            ui_cdBurnProgressBar.Maximum = 8501;
                            ui_cdBurnProgressBar.StandardValue = 8501;
                            ui_cdBurnProgressBar.OverbunValue = 8501;
                            ui_cdBurnProgressBar.LargeChange = 2000;
                            ui_cdBurnProgressBar.RulerMark = "MB";

                            ui_cdBurnProgressBar_Ex.Maximum = 17000;
                            ui_cdBurnProgressBar_Ex.StandardValue = 17000;
                            ui_cdBurnProgressBar_Ex.OverbunValue = 17000;
                            ui_cdBurnProgressBar_Ex.LargeChange = 17000;
                            ui_cdBurnProgressBar_Ex.RulerMark = "MB";

                            // Each marker takes its share of the rendered width: 700, 4000 and
                            // 3800 parts of 8501. For example, 850.1 px gives 70, 400 and 380 px.
                            double _valuewidth = ui_cdBurnProgressBar.RenderSize.Width;
                            ui_RecCD.Width = _valuewidth * (700.0 / ui_cdBurnProgressBar.Maximum);
                            ui_RecDVD.Width = _valuewidth * (4000.00 / ui_cdBurnProgressBar.Maximum);
                            ui_RecDVD_DL.Width = (_valuewidth * (3800.00) / ui_cdBurnProgressBar.Maximum);

                            SetProgressBarLarge(current, 0);
                        }

                        // Grey colours on the disc type label mark the no-medium state on every
                        // data scale.
                        ui_tbkDiskType.Background = new SolidColorBrush(Color.FromRgb(202, 203, 205));
                        ui_tbkDiskType.Foreground = new SolidColorBrush(Color.FromRgb(129, 129, 129));
                    }
                    break;
                }
                // Three decimals are always shown; for example, 2048 becomes "2048.000MB".
                ui_tbkCurrentSize.Text = string.Format("{0}MB", current.ToString("F3"));
            }
            else
            {
                // Audio mode measures length: the _totalSeconds value is read after
                // CalcTotalTotalSize2 has run on the audio tree, and it is turned into
                // milliseconds using int arithmetic, which stays exact up to 2,147,483 seconds.
                CalcTotalTotalSize2(_FileSystemForAudio);
                // 전체 시간 계산
                TimeSpan totalTS = new TimeSpan(0, 0, 0, 0, (int)_totalSeconds * 1000);

                // CD media and no medium share the minute scale. The bar's Maximum is not changed
                // here, so the comparison uses whatever Maximum is already set.
                switch (_mediumType)
                {
                case MediumType.CD_ROM:
                case MediumType.CD_R:
                case MediumType.CD_RW:
                case MediumType.NO_MEDIUM:
                    // Over capacity, the value is pinned at Maximum and the standard and over-burn
                    // marks drop to 0 and 0.1, with orange colours. For example, 95 minutes
                    // against a Maximum of 80 shows 80.
                    if (totalTS.TotalMinutes > ui_cdBurnProgressBar.Maximum)
                    {
                        ui_cdBurnProgressBar.Value = ui_cdBurnProgressBar.Maximum;
                        ui_cdBurnProgressBar.StandardValue = 0;
                        ui_cdBurnProgressBar.OverbunValue = 0.1;
                        ui_cdBurnProgressBar.LargeChange = 10;
                        ui_cdBurnProgressBar.RulerMark = Res.CDB_RULER_MINUTE;
                        ui_tbkDiskType.Background = new SolidColorBrush(Color.FromRgb(246, 213, 186));
                        ui_tbkDiskType.Foreground = new SolidColorBrush(Color.FromRgb(248, 104, 25));
                        ui_btnCDBurn.IsEnabled = true;
                    }
                    else
                    {
                        // When the audio fits, the bar shows the real minutes (for example 45.5)
                        // and both marks sit at Maximum, with blue colours. The burn button is
                        // enabled in both branches.
                        ui_cdBurnProgressBar.Value = totalTS.TotalMinutes;
                        ui_cdBurnProgressBar.StandardValue = ui_cdBurnProgressBar.Maximum;
                        ui_cdBurnProgressBar.OverbunValue = ui_cdBurnProgressBar.Maximum;
                        ui_cdBurnProgressBar.LargeChange = 10;
                        ui_cdBurnProgressBar.RulerMark = Res.CDB_RULER_MINUTE;
                        ui_tbkDiskType.Background = new SolidColorBrush(Color.FromRgb(204, 214, 229));
                        ui_tbkDiskType.Foreground = new SolidColorBrush(Color.FromRgb(70, 89, 112));
                        ui_btnCDBurn.IsEnabled = true;
                    }

                    // This runs after the colour choice above, so with no medium the grey colours
                    // replace the blue or orange ones.
                    if (MediumType.NO_MEDIUM == _mediumType)
                    {
                        ui_tbkDiskType.Background = new SolidColorBrush(Color.FromRgb(202, 203, 205));
                        ui_tbkDiskType.Foreground = new SolidColorBrush(Color.FromRgb(129, 129, 129));
                    }


                    break;

                // Any other medium in audio mode resets the gauge and turns the label red.
                default:
                    // 미디어 인식을 잘못한 경우
                    InitGageCtrl();
                    ui_tbkDiskType.Background = Brushes.Red;
                    break;
                }
                // Hours, minutes and seconds are not zero padded; for example, 3725 seconds shows
                // as "1:2:5".
                ui_tbkElaspedTime.Text = ((int)(_totalSeconds / 3600)).ToString() + ":" +
                ((int)(_totalSeconds / 60) % 60).ToString() + ":" + ((int)(_totalSeconds % 60)).ToString();
            }
            // Whether the remove button is enabled is recomputed on every gauge update, in both
            // modes.
            ui_btnRemoveFileList.IsEnabled = this.IsDeletable();
        }));
    }
    /// <summary>
    /// 항목으로 필터를 거는 메서드
    /// </summary>
    void ApplyburnModeFilter()
    {
        // The default view is shared by every binding to the same source, so the filter applies
        // wherever that collection is shown. If there is no ItemsSource, no view exists and
        // nothing is filtered.
        ICollectionView itemView = CollectionViewSource.GetDefaultView(ui_listviewFileList.ItemsSource);
        if (itemView == null)
            return;

        // Data mode shows every item, and other modes show only music items. _burnMode is read
        // when the view evaluates items, so a later mode change shows only after the view
        // refreshes or the filter is set again.
        itemView.Filter = (object item) =>
        {
            CDBurnData.FileItem fileItem = item as CDBurnData.FileItem;
            if (_burnMode == BurnMode.DATAFIXEDCD)
                return true;
            return fileItem.IsMusic;
        };
    }
    #region private method
    /// <summary>
    /// Assigns the same predicate as ApplyburnModeFilter, so calling either one has the same
    /// effect.
    /// </summary>
    void ApplyBurnmodeFilter()
    {
        ICollectionView itemView = CollectionViewSource.GetDefaultView(ui_listviewFileList.ItemsSource);
        if (itemView == null)
            return;

        itemView.Filter = (object item) =>
        {
            CDBurnData.FileItem fileItem = item as CDBurnData.FileItem;
            if (_burnMode == BurnMode.DATAFIXEDCD)
                return true;
            return fileItem.IsMusic;
        };
    }

    /// <summary> 파일(폴더) 명에서 사용할 수 없는 문자 제거 </summary>
    /// <param name="strSource"></param>
    /// <param name="isValid">사용할 수 없는 문자가 없었으면 true</param>
    public string CheckillegalCharacter(string strSource, ref bool isValid)
    {
        // Eight characters are checked and removed rather than replaced; for example, "a:b?.txt"
        // becomes "ab.txt" and isValid becomes false.
        bool valid = true;
        if (strSource.Contains(@"/") || strSource.Contains(@"\") || strSource.Contains(@"?") ||
            strSource.Contains(@":") || strSource.Contains(@"*") || strSource.Contains(@"<")
             || strSource.Contains(@">") || strSource.Contains(@"|"))
        {
            valid = false;
            strSource = strSource.Replace(@"/", "");
            strSource = strSource.Replace(@"\", "");
            strSource = strSource.Replace(@"?", "");
            strSource = strSource.Replace(@"*", "");
            strSource = strSource.Replace(@":", "");
            strSource = strSource.Replace(@">", "");
            strSource = strSource.Replace(@"<", "");
            strSource = strSource.Replace(@"|", "");
        }
        // isValid is written on every call, so a caller's earlier value never survives.
        isValid = valid;
        return strSource;
    }

    /// <summary>
    ///  폴더의 하위에 속하는 것중 체크된것이 있나?
    /// </summary>
    bool HasChoosedItem(CDBurnData.FileItem fileitem)
    {
        // Searches depth-first and returns true on the first selected descendant at any level. An
        // item with an empty FileList gives false.
        bool bval = false;

        foreach (CDBurnData.FileItem fitem in fileitem.FileList)
        {
            if (fitem.IsSelected == true)
            {
                bval = true;
                break;
            }

            // An unselected child is searched in turn, and the loop stops as soon as any subtree
            // reports a selection.
            bval = HasChoosedItem(fitem);
            if (bval)
                break;
        }

        return bval;
    }

    /// <summary> 파일과 폴더 소팅 </summary>
    string[] ExtractFileFolder(string[] filepath, bool isFile)
    {
        // Splits the paths into folders and files, keeps the input order, and returns only the
        // group that isFile asks for.
        List<string> files = new List<string>();
        List<string> folders = new List<string>();
        for (int i = 0; i < filepath.Length; ++i)
        {
            FileInfo info = new FileInfo(filepath[i]);
            // Uses a flag test, so a directory that has any other attribute as well
            // (for example, ReadOnly or Hidden) is still sorted as a folder.
            if ((info.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
            {
                folders.Add(filepath[i]);
            }
            else
            {
                files.Add(filepath[i]);
            }
        }
        // When isFile is false the folder group is returned; otherwise the file group is copied
        // out below.
        if (!isFile)
        {
            int index = 0;
            string[] folder = new string[folders.Count];
            foreach (string item in folders)
            {
                folder[index] = item;
                index++;
            }
            return folder;
        }
        int cindex = 0;
        string[] fileName = new string[files.Count];
        foreach (string item in files)
        {
            fileName[cindex] = item;
            cindex++;
        }
        return fileName;
    }
    /// <summary>
    /// 파일과 폴더 소팅
    /// </summary>
    void ExtractFileFolder(string[] strFiles, ref List<string> folders, ref List<string> files)
    {
        // Appends to the caller's lists after any entries they already hold, so both lists must
        // exist before the call.
        foreach (string item in strFiles)
        {
            FileInfo info = new FileInfo(item);
            // This is the same flag test as above, with the same handling of
            // directories that carry extra attributes.
            if ((info.Attributes & FileAttributes.Directory) == FileAttributes.Directory)
            {
                folders.Add(item);
            }
            else
            {
                files.Add(item);
            }
        }
    }
    /// <summary>
    /// 리스트를 배열로 바꿔줌
    /// </summary>
    void MakeArray(List<string> list, ref string[] array)
    {
        // Fills from index 0, so the array must already be at least as long as the list. Slots
        // past list.Count keep their old values.
        int cindex = 0;
        foreach (string item in list)
        {
            array[cindex] = item;
            cindex++;
        }
    }
    /// <summary>  폴더 복사 로직 </summary>   
    void GetRenameFileList(CDBurnData.FileItem sourceFile, string dest)
    {
        // Replays a tree into the burner helper and skips ".." entries. Each folder is created
        // before the recursion adds its contents, so a child never precedes its parent in the
        // helper.
        for (int i = 0; i < sourceFile.FileList.Count; i++)
        {
            if (sourceFile.FileList[i].Name.Equals(".."))
            {
                continue;
            }
            if (sourceFile.FileList[i].IsDirectory == false)
            {
                m_dataBurnerHelper.AddFile(sourceFile, sourceFile.FileList[i]);
                continue;
            }
            m_dataBurnerHelper.CreateFolder(sourceFile, sourceFile.FileList[i]);
            GetRenameFileList(sourceFile.FileList[i], dest + "\\" + sourceFile.FileList[i].Name);
        }
    }

    /// <summary> 하위 폴더까지 가져오기(음악CD빼고 무조건 다가져옴) </summary>
    void GetSubFileList(CDBurnData.FileItem sourcefile, string dest, bool isAddFile, bool gal)
    {
        // Marks the folder selected, links a new FileItem for each file and subfolder under it,
        // and descends into each subfolder. Reparse points are skipped, and so are folders that
        // fail the access check.
        sourcefile.IsSelected = true;
        string[] files = Directory.GetFiles(sourcefile.CurrentDir);

        foreach (string item in files)
        {
            FileInfo info = new FileInfo(item);
            CDBurnData.FileItem fileItem = new CDBurnData.FileItem(info);
            // The trailing separator is added at most once, because the test is true on every
            // later pass.
            if (!dest.EndsWith("\\"))
            {
                dest += "\\";
            }

            sourcefile.FileList.Add(fileItem);
            fileItem.SetParent(sourcefile);
        }

        string[] directorys = Directory.GetDirectories(sourcefile.CurrentDir);

        foreach (string item in directorys)
        {
            // 심볼릭 링크 제외
            if ((File.GetAttributes(item) & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
            { continue; }

            // 액세스 권한 체크
            if (!IsAuthorizedAccess(item))
            {
                // One popup is shown for each denied folder, and the scan carries on with its
                // siblings.
                MessageBoxPopupSayOk(TypedMessagePanel.MessageType.Error, string.Format("'{0}'" + Res.CDB_ERR_UNAUTHORITY, item));
                continue;
            }

            DirectoryInfo info = new DirectoryInfo(item);
            CDBurnData.FileItem fileItem = new CDBurnData.FileItem(info);
            sourcefile.FileList.Add(fileItem);
            fileItem.SetParent(sourcefile);
            // The size returned by GetSubFolderSize is cast and then divided with integer
            // division; for example, 5000 becomes 4.
            fileItem.ByteSize = (ulong)GetSubFolderSize(fileItem.FullSourcePath) / 1024;

            // The child is linked and sized before its own contents are read, so recursion always
            // goes to the deepest level.
            GetSubFileList(fileItem, dest + "\\" + fileItem.Name, true, true);
        }
    }
    /// <summary> 하위 폴더까지 가져오기(음악CD빼고 무조건 다가져옴) </summary>
    void GetSubFileList(CDBurnData.FileItem sourcefile, string dest, bool isAddFile)
    {
        // Same walk as the overload above, but files go through AddFileItem and folders through
        // AddFolderItem instead of being built here.
        sourcefile.IsSelected = true;
        string[] files = Directory.GetFiles(sourcefile.CurrentDir);

        foreach (string item in files)
        {
            if (!dest.EndsWith("\\"))
            {
                dest += "\\";
            }

            // item값 변경(파일명 중복시 변경됨)
            AddFileItem(sourcefile, item, dest, true, isAddFile);
        }
        string[] directorys = Directory.GetDirectories(sourcefile.CurrentDir);

        foreach (string item in directorys)
        {
            // 심볼릭 링크 제외
            if ((File.GetAttributes(item) & FileAttributes.ReparsePoint) == FileAttributes.ReparsePoint)
            { continue; }

            // 액세스 권한 체크
            if (!IsAuthorizedAccess(item))
            {
                MessageBoxPopupSayOk(TypedMessagePanel.MessageType.Error, string.Format("'{0}'" + Res.CDB_ERR_UNAUTHORITY, item));
                continue;
            }
            // Folders that pass the reparse-point and access checks go to AddFolderItem with the
            // same destination and flag.
            AddFolderItem(sourcefile, item, dest, isAddFile);
        }
    }

    private bool CanBeChoicedItem()
    {
        // Returns true only in audio mode with a medium present; either condition alone clears it.
        bool result = true;

        if (this._burnMode != BurnMode.AUDIOCD)
        {
            result = false;
        }

        // 미디어가 없으면
        if (this._mediumType == MediumType.NO_MEDIUM)
        {
            result = false;
        }

        return result;
    }

    /// <summary> 트랙 번호 정리 </summary>
    private void SortTrackNumber()
    {
        // Numbers the tracks from 1 in the order the list currently shows them; other modes leave
        // the numbers unchanged.
        if (_burnMode == BurnMode.AUDIOCD)
        {
            int _itemCount = ui_listviewFileList.Items.Count;
            for (int i = 0; i < _itemCount; i++)
            {
                CDBurnData.FileItem item = ui_listviewFileList.Items[i] as CDBurnData.FileItem;

                item.TrackNum = i + 1;
            }
        }
    }

    /// <summary> 경로에서 폴더명만 추려냄 </summary>
    private String GetLastFolderName(String strPath)
    {
        // Returns the text after the last backslash: "C:\Music\Album" gives "Album", a trailing
        // backslash gives "", and a path with no backslash is returned whole.
        String strDst = "";

        String[] strArr = strPath.Split('\\');

        int index = strArr.Length;

        strDst = strArr[index - 1];

        return strDst;
    }

    private void PrintFileItems(CDBurnData.FileItem files)
    {
        // Logs every descendant in depth-first pre-order; the item passed in is not logged itself.
        foreach (CDBurnData.FileItem item in files.FileList)
        {
            WriteLog(item.FullSourcePath);
            PrintFileItems(item);
        }
    }

    /// <summary> 하위 항목 체크, 체크 해체</summary>
    private void SetCheckSubFolderItem(CDBurnData.FileItem item, bool bval)
    {
        // Does nothing for null or in audio mode. A file is added or removed in the helper. A
        // folder with children is created first when checking, then its subtree is walked, and an
        // empty folder is left alone.
        if (item == null || _burnMode == BurnMode.AUDIOCD)
            return;

        if (!item.IsDirectory && bval)
        {
            m_dataBurnerHelper.AddFile(item.Parent, item);
        }
        else if (!item.IsDirectory && !bval)
        {
            m_dataBurnerHelper.RemoveFile(item);
        }
        else if (item.FileList.Count > 0)
        {

            if (bval)
            {
                m_dataBurnerHelper.CreateFolder(item.Parent, item);
            }

            foreach (CDBurnData.FileItem fitem in item.FileList)
            {
                // ".." and unnamed entries are skipped. A subfolder's subtree is handled before
                // the subfolder's own flag is set.
                if (fitem.Name.Equals("..") || fitem.Name.Equals(""))
                    continue;

                if (fitem.IsDirectory)
                {
                    SetCheckSubFolderItem(fitem, bval);
                }
                fitem.IsSelected = bval;
            }
        }
    }

    /// <summary> 체크, 체크 해체</summary>
    private void SetChecked(CDBurnData.FileItem item, bool bVal)
    {
        // lock(this) serialises calls on the same instance. Checking a folder registers its parent
        // chain and the folder, then the children. Unchecking removes the folder, clears its
        // subtree, updates the parents and returns early.
        lock (this)
        {
            bool bul = false;
            try
            {
                //하위 파일들도 체크 상태로 변경
                if (item.IsDirectory || item.CurrentDir == "" || item.CurrentDir == null)
                {
                    if (bVal && item.CurrentDir != null)
                    {
                        m_dataBurnerHelper.CreateParent(item.Parent);
                        m_dataBurnerHelper.CreateFolder(item.Parent, item);
                    }
                    else if (!bVal && item.CurrentDir != null)
                    {
                        bul = RemoveFolderItem(item);
                        if (item.FileList.Count > 0)
                        {
                            SetCheckSubFolderItem(item, bVal);

                        }
                        item.IsSelected = false;

                        CheckParentDir(item, bVal);

                        return;
                    }

                    // Per child in data mode: subfolders are added and flagged only when
                    // AddFolderItem succeeds, and then their subtree follows. File children are
                    // flagged whatever the add or remove returns.
                    foreach (CDBurnData.FileItem citem in item.FileList)
                    {
                        if (citem.Name.Equals(".."))
                            continue;

                        if (this._burnMode == BurnMode.DATAFIXEDCD)
                        {
                            if (citem.IsDirectory)
                            {
                                if (bVal)
                                {
                                    bul = AddFolderItem(citem.Parent, citem, false);
                                    if (bul)
                                        citem.IsSelected = bVal;
                                    SetCheckSubFolderItem(citem, bVal);
                                }
                                else
                                {
                                    // Clears the subfolder's contents bottom-up before the folder
                                    // itself is removed.
                                    if (SetCheckSubItem(citem, bVal))
                                    {
                                        bul = RemoveFolderItem(citem);
                                        if (bul)
                                            citem.IsSelected = bVal;
                                    }
                                }
                            }
                            else
                            {
                                bul = bVal ? AddFileItem(citem.Parent, citem, false) : RemoveFileItem(citem);
                                citem.IsSelected = bVal;
                            }
                        }
                        else
                        {
                            if (bul)
                                citem.IsSelected = bVal;
                        }
                    }
                }
                else if (this._burnMode == BurnMode.DATAFIXEDCD)
                {
                    // A plain file only gets its flag changed here; the helper is not called for
                    // it.
                    item.IsSelected = bVal;
                }
                else
                {
                    item.IsSelected = bVal;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the layout refresh and the parent update
                // below still run.
                WriteError(ex);
            }

            this.Dispatcher.Invoke(new Action(delegate()
            {
                ui_listviewFileList.UpdateLayout();
            }));
        }
        // Runs after the lock is released and recomputes every ancestor's check mark.
        CheckParentDir(item, bVal);

    }

    /// <summary> 부모폴더 체크 풀릴시 부모폴더도 체크해체 </summary>
    private void CheckParentDir(CDBurnData.FileItem item, bool bVal)
    {
        // Unchecking clears every ancestor up to the root. Checking marks the parent only when all
        // its non-".." children are selected, then moves up. For example, checking a while its
        // sibling b is clear leaves the parent clear, and checking b afterwards selects it.
        CDBurnData.FileItem parentItem = item.Parent;
        if (parentItem == null)
            return;

        if (!bVal)
        {
            parentItem.IsSelected = bVal;
            CheckParentDir(parentItem, bVal);
            return;
        }
        else
        {
            foreach (CDBurnData.FileItem pitem in parentItem.FileList)
            {
                if (!pitem.IsSelected && !pitem.Name.Equals(".."))
                {
                    return;
                }
            }
        }
        parentItem.IsSelected = bVal;
        CheckParentDir(parentItem, bVal);
    }



    /// <summary> 하위폴더 전부 선택됐나 확인 </summary>
    private bool CheckSubItem(CDBurnData.FileItem item)
    {

        // Checks only the direct children, compared by TargetName; an empty FileList gives true.
        foreach (CDBurnData.FileItem citem in item.FileList)
        {

            if (!citem.TargetName.Equals("..") && !citem.IsSelected)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary> 하위 항목까지 체크, 체크 해체 </summary>
    private bool SetCheckSubItem(CDBurnData.FileItem item, bool bVal)
    {
        // Works like SetChecked without the lock or parent update. Data mode adds or removes
        // folders and files, other modes add or remove tracks, and a flag changes only when the
        // operation returned true. The result is true on every path, including after a caught
        // exception.
        bool bul = false;
        try
        {

            //하위 파일들도 체크 상태로 변경
            if (item.IsDirectory || item.CurrentDir == "" || item.CurrentDir == null)
            {
                // When checking, the folder itself is registered before its children, so
                // registration runs top-down; unchecking clears children before their folder, so
                // it runs bottom-up.
                if (bVal) AddFolderItem(item.Parent, item, false);
                foreach (CDBurnData.FileItem citem in item.FileList)
                {
                    if (citem.Name.Equals(".."))
                        continue;

                    if (this._burnMode == BurnMode.DATAFIXEDCD)
                    {
                        if (citem.IsDirectory)
                        {
                            if (bVal)
                            {
                                bul = AddFolderItem(citem.Parent, citem, false);
                                if (bul) citem.IsSelected = bVal;
                                SetCheckSubItem(citem, bVal);
                            }
                            else
                            {
                                SetCheckSubItem(citem, bVal);
                                bul = RemoveFolderItem(citem);
                                if (bul) citem.IsSelected = bVal;
                            }

                        }
                        else
                        {
                            bul = bVal ? AddFileItem(citem.Parent, citem, false) : RemoveFileItem(citem);
                            if (bul) citem.IsSelected = bVal;
                        }
                    }
                    else if (this._burnMode != BurnMode.DATAFIXEDCD)
                    {
                        bul = bVal ? AddTrack(citem) : RemoveTrack(citem);
                        if (bul) citem.IsSelected = bVal;
                    }
                }
            }
            else if (this._burnMode == BurnMode.DATAFIXEDCD)
            {
                bul = bVal ? AddFileItem(item.Parent, item, false) : RemoveFileItem(item);
                if (bul) item.IsSelected = bVal;
            }
            else
            {
                bul = bVal ? AddTrack(item) : RemoveTrack(item);
                if (bul) item.IsSelected = bVal;
            }
        }
        catch (Exception ex)
        {
            WriteError(ex);
        }

        this.Dispatcher.Invoke(new Action(delegate()
        {
            ui_listviewFileList.UpdateLayout();
        }));

        return true;
    }



    /// <summary> 부모로 못가게함 </summary>
    private bool CanCut(CDBurnData.FileItem srcItem, string dest)
    {
        // The comparison ignores case through ToUpper, and a null destination is refused. Folder
        // paths use plain substring tests, so C:\A\BC against C:\A\B also counts as nested.
        bool bul = true;

        if (dest == null)
            return false;
        string src = srcItem.FullSourcePath.ToUpper();
        if (srcItem.IsDirectory)  // 폴더 처리
        {
            dest = dest.ToUpper();
            if (dest.Equals(src))
            {
                bul = false;
                return bul;
            }
            // If the destination is an ancestor of the source, the move is refused. If the
            // destination is inside the source, the move is refused as well.
            if (src.Contains(dest) || dest.Contains(src))
            {
                bul = false;
            }
        }
        else  // 파일 처리
        {
            // A file is judged by its folder. For C:\A\B\f.txt, dest C:\A\B is refused, C:\A is
            // refused because the source contains it, and C:\A\B\C is allowed because the last
            // test overrides.
            FileInfo finfo = new FileInfo(src);

            src = finfo.DirectoryName.ToString().ToUpper();
            dest = dest.ToUpper();
            if (dest.Equals(src))
            {
                bul = false;
                return bul;
            }
            if (src.Contains(dest))
            {
                bul = false;
            }
            if (dest.Contains(src))
            {
                bul = true;
            }
        }
        return bul;
    }

    private bool CanCopy(string src, string dest)
    {
        // A null source is refused and a null destination is allowed. Equal paths are refused, and
        // a destination inside the source (C:\A into C:\A\B) is refused; anything else is allowed.
        bool bul = true;
        if (src == null)
            return false;

        src = src.ToUpper();

        if (dest == null)
            return true;
        dest = dest.ToUpper();
        if (dest.Equals(src))
        {
            bul = false;
            return bul;
        }
        if (src.Contains(dest))
        {
            bul = true;
        }
        if (dest.Contains(src))
        {
            bul = false;
        }
        return bul;
    }

    private void PopupMyComputer(String strPath)
    {

        // Asks the window, through the widget event agent, to open the computer browser at the
        // given path.
        MyComputerEventArgs arg = new MyComputerEventArgs();
        arg.EventName = WidgetEventName.PopupMyComputer;
        arg.Destination = WidgetEventDestination.Window;

        arg.InitPath = strPath;
        WidgetEventAgent.CallEvent(this, arg);

    }

    /// <summary>
    /// Searches depth-first, testing each child before descending into it, and returns the first
    /// match or null.
    /// </summary>
    public childItem FindVisualChild<childItem>(DependencyObject obj) where childItem : DependencyObject
    {
        try
        {
            if (obj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child != null && child is childItem)
                    {
                        return (childItem)child;
                    }

                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                    {
                        return childOfChild;
                    }
                }
            }


            return default(childItem);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    /// <param name="path">찾아야하는 항목의 경로</param>
    /// <returns>리스트 항목을 리턴</returns>
    /// 경로로 해당 항목을 찾아야하는 상황에서
    /// 해당 함수를 이용함.
    private CDBurnData.FileItem GetListItem(string path)
    {
        // Searches the bound collection depth-first by exact, case-sensitive FullSourcePath and
        // returns the first match or null. ".." entries and their subtrees are skipped.
        ObservableCollection<CDBurnData.FileItem> list = ui_listviewFileList.ItemsSource as ObservableCollection<CDBurnData.FileItem>;
        CDBurnData.FileItem items = null;

        foreach (CDBurnData.FileItem fileItem in list)
        {
            if (fileItem.Name.Equals("..")) continue;

            if (fileItem.FullSourcePath.Equals(path))
            {
                items = fileItem;
                break;
            }

            if (fileItem.FileList != null && fileItem.FileList.Count > 0)
                items = GetSubListItem(fileItem, path);

            if (items != null)
                break;
        }

        return items;
    }
    /// <summary>
    /// The same search run over one item's FileList, called for each item that has children.
    /// </summary>
    private CDBurnData.FileItem GetSubListItem(CDBurnData.FileItem list, string path)
    {
        CDBurnData.FileItem items = null;

        foreach (CDBurnData.FileItem fileItem in list.FileList)
        {
            if (fileItem.Name.Equals("..")) continue;

            if (fileItem.FullSourcePath.Equals(path))
            {
                items = fileItem;
                break;
            }

            if (fileItem.FileList != null && fileItem.FileList.Count > 0)
                items = GetSubListItem(fileItem, path);

            if (items != null)
                break;
        }

        return items;
    }

    #endregion
    /// <summary>
    /// Waits one second, fills both drive lists, then at idle priority selects the first drive and
    /// re-enables the control. On failure it only logs and re-enables, so the control is not left
    /// disabled.
    /// </summary>
    private void SelectThread()
    {
        try
        {
            System.Threading.Thread.Sleep(1000);
            InitDriveList();
            InitialDriveList();

            this.Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(delegate()
            {
                if (ui_cbDriveList.Items.Count > 0)
                    ui_cbDriveList.SelectedIndex = 0;
                this.IsEnabled = true;
            }));
        }
        catch (Exception ex)
        {
            WriteError(ex);
            this.Dispatcher.BeginInvoke(new Action(delegate()
            {
                this.IsEnabled = true;
            }));
        }

    }

}
}
