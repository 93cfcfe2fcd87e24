/*
 * Manages the sub-frames (floating windows) of the current stage and the main frame's lifetime.
 * _LoadedSubFrameList[_currStageIndex] holds the current stage's frames in stacking order, and
 * moving a frame to the end of that list is how it is brought to the front. SelectSubFrame
 * reorders that list so a frame's modal owner chain and owned frames stay grouped, then moves
 * keyboard focus. The close, minimize, maximize and select event handlers route into these
 * methods. OnLoaded wires events and reopens saved widgets. MainWindow_Closing saves the stage's
 * widget list, asks every popup and the device list whether they can close, and then tears
 * services down.
 */
namespace CalleVex.MainStage {
    using System;
    using System.Collections;
	using System.Collections.Generic;
    using System.IO;
    using System.Runtime.Remoting;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    using System.ComponentModel;

    using CalleVex.Common;
    using CalleVex.Common.Data;
    using CalleVex.Common.Interfaces;
    using CalleVex.Common.Interfaces.DeviceManagement;
    using CalleVex.Common.Resources;
    using CalleVex.Common.Util;
    using CalleVex.MainStage.DeviceBrowser;
    using CalleVex.Network;
    using CalleVex.UI.Common;
    using CalleVex.UI.Controls;
    using CalleVex.UI.Dialogs;
    using CalleVex.UI.Events;
    using CalleVex.FirmwareUpdate.Common;

    /// <summary>
    /// MainFrame.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainFrame : System.Windows.Controls.UserControl, IWidgetManager, IManageSubFrame {

        /// <summary>
        /// Brings a frame to the front of the current stage and gives it focus. If the frame is
        /// disabled or already selected, selection passes to the first popup frame it owns instead.
        /// </summary>
        public void SelectSubFrame(SubFrame selectedSubFrame) {
            // A frame not loaded in the current stage cannot be selected, so the selection is
            // cleared and focus is parked on ui_tbkTempFocus, which OnLoaded leaves as the one
            // focusable element.
            if (!_LoadedSubFrameList[_currStageIndex].Contains(selectedSubFrame)) //모달창의해당 화면은 화면에 표시되지않은 상태
            {
                SelectedSubFrame = null;
                ui_tbkTempFocus.Focus();
                return;
            } 

            // Runs after this method returns, so SelectedSubFrame is read as it is then. The frame
            // that contains the focused element remembers it in LastFocusedElement, for use on its
            // next selection.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
            {
                if (SelectedSubFrame != null &&
                    Keyboard.FocusedElement != null &&
                    VisualTreeSearch.FindByParentType(Keyboard.FocusedElement as DependencyObject, typeof(SubFrame)) == SelectedSubFrame)
                {
                    SelectedSubFrame.LastFocusedElement = Keyboard.FocusedElement;
                }
            }));

            // A frame disabled by an open modal child lands in the else branch, which redirects
            // the selection to a child frame.
            if (selectedSubFrame.IsEnabled && (SelectedSubFrame != selectedSubFrame)) {
               
                Stack<SubFrame> ownerFrameStack = new Stack<SubFrame>();
                Stack<SubFrame> childFrameStack = new Stack<SubFrame>();

                // Walks up from the selection while the current frame is modal. Example: C modal
                // owned by B, B modal owned by A. The two stacks then hold the pairs (B, C) and
                // (A, B), and the outer pair (A, B) is popped first.
                SubFrame ownerFrame = selectedSubFrame.OwnerFrame;
                SubFrame childFrame = selectedSubFrame;

                //Make Modal Stack
                while (childFrame.IsModal && ownerFrame != null) {
                    // Both stacks receive the walked childFrame/ownerFrame pair on every pass,
                    // so after the loop they hold one pair per modal level above the selection.
                    childFrameStack.Push(ownerFrame);
                    ownerFrameStack.Push(childFrame);

                    childFrame = ownerFrame;
                    ownerFrame = ownerFrame.OwnerFrame;
                }

                // Both locals are reset so the bring-to-front loop does nothing when the selection
                // is not modal and the stacks are empty.
                ownerFrame = null; childFrame = null;

                //Get Reverse Order
                if (ownerFrameStack.Count > 0 && childFrameStack.Count > 0) {
                    ownerFrame = childFrameStack.Pop(); childFrame = ownerFrameStack.Pop();
                }

                //  Bring To Front For Modal
                while (childFrame != null && childFrame.IsModal && ownerFrame != null) {
                    // Handles one pair per pass, from the outermost owner inward. The owner goes
                    // to the end of the list, then each of its owned frames except the one on the
                    // path to the selection goes after it. That keeps a modal chain stacked as
                    // owner, siblings, child.
                    _LoadedSubFrameList[_currStageIndex].Remove(ownerFrame);
                    _LoadedSubFrameList[_currStageIndex].Add(ownerFrame);

                    //  TopMost Handling
                    SubFrame[] childFrames = _LoadedSubFrameList[_currStageIndex].ToArray();
                    for (int i = 0; i < childFrames.Length; i++) {
                        // Owned frames inherit TopMost from a TopMost owner; the flag is only set
                        // here, never cleared.
                        if (ownerFrame.TopMost && childFrames[i].OwnerFrame == ownerFrame)
                            childFrames[i].TopMost = true;
                        // The loop iterates over an array snapshot because the list itself is
                        // reordered inside the loop.
                        if (childFrames[i] != childFrame && childFrames[i].OwnerFrame == ownerFrame) {
                            _LoadedSubFrameList[_currStageIndex].Remove(childFrames[i]);
                            _LoadedSubFrameList[_currStageIndex].Add(childFrames[i]);
                        }
                    }

                    ownerFrame = null; childFrame = null;
                    // Pops the next inner pair. The loop ends when the stacks run out or the
                    // popped child is not modal.
                    if (ownerFrameStack.Count > 0 && childFrameStack.Count > 0) {
                        ownerFrame = childFrameStack.Pop(); childFrame = ownerFrameStack.Pop();
                    }
                }


                // After the owner chain is arranged, the selection itself goes to the end of the
                // list. Any frames it owns, such as its own modal dialogs, are then moved above
                // it.
                _LoadedSubFrameList[_currStageIndex].Remove(selectedSubFrame);
                _LoadedSubFrameList[_currStageIndex].Add(selectedSubFrame);

                // 부모 창 아래로 포함
                // BackToFront
                SubFrame[] childFramesArray = _LoadedSubFrameList[_currStageIndex].ToArray();
                for (int i = 0; i < childFramesArray.Length; i++) {
                    if (childFramesArray[i] != selectedSubFrame && childFramesArray[i].OwnerFrame == selectedSubFrame) {
                        _LoadedSubFrameList[_currStageIndex].Remove(childFramesArray[i]);
                        _LoadedSubFrameList[_currStageIndex].Add(childFramesArray[i]);
                    }
                }
                
                
				TopMostChange cTopMostChange = new TopMostChange();
				cTopMostChange.topMostCount = 0;

				// Marks exactly one loaded frame as selected, the one equal to selectedSubFrame.
				// Every other frame in the stage gets IsSelected false.
				for(int index = 0; index < _LoadedSubFrameList[_currStageIndex].Count; index++)
				{
					// int index를 for문 acc, delegate내부에서 argument로 사용하지 말것

                    _LoadedSubFrameList[_currStageIndex][index].IsSelected = _LoadedSubFrameList[_currStageIndex][index].Equals(selectedSubFrame);

                    SubFrame eachSubFrame = _LoadedSubFrameList[_currStageIndex][index];
                    int zIndex = index + 1;
					if (eachSubFrame.TopMost) {

                        this.Dispatcher.BeginInvoke(_LoadedSubFrameList[_currStageIndex][index].IsSelected ? DispatcherPriority.Render : DispatcherPriority.ContextIdle, new Action(delegate {
						}));
                    }

					if(!eachSubFrame.TopMost) {
                        this.Dispatcher.BeginInvoke(_LoadedSubFrameList[_currStageIndex][index].IsSelected ? DispatcherPriority.Render : DispatcherPriority.ContextIdle, new Action(delegate {
						}));
                    }
                }

                // 모달 윈도우 열릴때 관리가 잘 되지 않아 비활성화 방지코드 추가
                // 만약 콤보박스에 해당아이템이 포커스를 가지고 있는상태에서 드롭다운창을 닫을시 서브프레임이 보이지 않고 블락이걸림..
                selectedSubFrame.Focus();

                // selectedSubFrame.Focus() above may not move keyboard focus into the frame. If
                // focus ended up outside it, the frame is made focusable so Keyboard.Focus below
                // can land on it.
                if (Keyboard.FocusedElement is Visual)
                {
                    if (!selectedSubFrame.IsAncestorOf((Visual)Keyboard.FocusedElement))
                        selectedSubFrame.Focusable = true;
                }

                // Focus returns to the element recorded by the deferred callback above, or to the
                // frame itself when none was recorded.
                if (selectedSubFrame.LastFocusedElement == null)
                    Keyboard.Focus(selectedSubFrame);
                else
                    Keyboard.Focus(selectedSubFrame.LastFocusedElement);
                    
                // Set last, so the deferred LastFocusedElement capture runs against the new
                // selection.
                SelectedSubFrame = selectedSubFrame;
            } else 
            {
                // Only the first owned popup is chosen; SelectSubFrame recurses on it, so a chain
                // of owned frames resolves to the innermost one that is enabled and not already
                // selected.
                foreach (SubFrame eachSubFrame in this.PopupSubFrameCollection) 
                {
                    if (eachSubFrame.OwnerFrame == selectedSubFrame) 
                    {
                        SelectSubFrame(eachSubFrame);
                        break;
                    }
                }
            }

            // 디바이스 리스트 위젯을 모든 앱위로 올리지 않도록 주의.
            // 앱 리스트에서 지워지면 더 이상 기기 리스트를 볼수 없어서 2차 연결이 불가 하므로, 
            // 반드시 디바이스 리스트 창을 버튼 UI로 만들어서 뒤로 숨기던가 아니면 안쪽으로 집어 넣던가...
            // 특히 메인 윈도우를 생각해야 한다.
            Border deviceList = VisualTreeSearch.GetDescendantByName(this, "ui_grdDeviceList") as Border;

            // After any selection the device list border is pushed back to z-index 0, undoing a
            // raise from the mouse or drag handlers.
            if (deviceList != null && Panel.GetZIndex(deviceList) != 0)
                Panel.SetZIndex(deviceList, 0);

            return;
        }

        /// <summary>
        /// rollback false hides the frame, and rollback true restores and reselects it.
        /// InMinimizeProcess is true only while one call runs, so a nested call during the hide or
        /// show animation returns at once.
        /// </summary>
        public void MinimizeSubFrame(SubFrame subFrame, bool rollback) {

            //TCLS_DOUBLEMINIMUM
            if (subFrame.InMinimizeProcess)
                return;

            if (rollback == false) {
                subFrame.InMinimizeProcess = true;

                // Developer mode only collapses the frame; otherwise the 3D hide runs and the
                // widget dock icon with the same title is notified.
                if (ModeManager.IsDevelperMode) {
                    subFrame.Visibility = Visibility.Collapsed;
                }

                else {
                    subFrame.Hide3D();
                    ui_WidgetDock.SetMinimizedScrollPos(subFrame.Title);
                    // GetWidgetIndex returns -1 when no dock icon has this title, and then no
                    // minimized event is raised.
                    int subFrameIndex = ui_WidgetDock.GetWidgetIndex(subFrame.Title);
                    if (subFrameIndex != -1) {
                        RoutedEventArgs arg = new RoutedEventArgs(WidgetIconCtrl.SubFrameMinimizedEvent);
                        WidgetDock.listIcon[subFrameIndex].RaiseEvent(arg);
                    }
                }

                subFrame.InMinimizeProcess = false;
            }

            else {
                subFrame.InMinimizeProcess = true;
                if (ModeManager.IsDevelperMode) {
                    subFrame.Visibility = Visibility.Visible;
                }

                else {
                    subFrame.Show3D();
                }

                // Reselection is deferred to ContextIdle so it runs after the show has been
                // processed.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                    subFrame.Select();
                }));
                
                subFrame.InMinimizeProcess = false;

            }

            return;
        }

        /// <summary>
        /// rollback false fits the frame to ui_grdWidgetMaximize, and rollback true puts back the
        /// rectangle saved before maximizing.
        /// </summary>
        public void MaximizeSubFrame(SubFrame subFrame, bool rollback) {
            if (rollback == false) {
                // The normal rectangle is saved only while not maximized, so maximizing twice does
                // not overwrite it with the maximized size.
                if (subFrame.IsMaximized == false) {
                    subFrame.NormalModeFrameRect = new Rect(Canvas.GetLeft(subFrame), Canvas.GetTop(subFrame), subFrame.Width, subFrame.Height);
                }

                // The maximize grid's margin gives the top-left corner, so the frame sits where
                // that grid's area starts.
                Canvas.SetLeft(subFrame, ui_grdWidgetMaximize.Margin.Left);
                Canvas.SetTop(subFrame, ui_grdWidgetMaximize.Margin.Top);

                // Width and height are bound to the grid's ActualWidth and ActualHeight, so a
                // maximized frame follows later resizes of that grid.
                Binding binding_Width = new Binding();
                binding_Width.Source = ui_grdWidgetMaximize;
                binding_Width.Path = new PropertyPath(FrameworkElement.ActualWidthProperty);
                subFrame.SetBinding(SubFrame.WidthProperty, binding_Width);

                Binding binding_Height = new Binding();
                binding_Height.Source = ui_grdWidgetMaximize;
                binding_Height.Path = new PropertyPath(FrameworkElement.ActualHeightProperty);
                subFrame.SetBinding(SubFrame.HeightProperty, binding_Height);
            }

            else {
                // Assigning local Width and Height replaces the one-way bindings set when
                // maximizing, so the frame stops following the grid.
                subFrame.Left = subFrame.NormalModeFrameRect.Location.X;
                subFrame.Top = subFrame.NormalModeFrameRect.Location.Y;
                subFrame.Width = subFrame.NormalModeFrameRect.Width;
                subFrame.Height = subFrame.NormalModeFrameRect.Height;
            }
            return;
        }


        #region IWidgetManager Methods
        //  for PanoControlView
        public void DeviceDropCompleted(Object sender, System.Collections.Generic.List<string> list, string dragItemType, string contentType, string downloadLocation, string saveboxType, int albumTotalSongCount) {
            // Packs the drop details into a download request addressed to widgets. The arguments
            // are copied through unchanged, apart from the fixed DeviceID and the direct-drag
            // marker.
            DownloadMsgEventArgs eventArgs = new DownloadMsgEventArgs();
            eventArgs.Destination = WidgetEventDestination.ToWidget;
            eventArgs.EventName = WidgetEventName.DownloadContent;
            eventArgs.ContentID_List = list;
            eventArgs.DeviceID = -10;
            eventArgs.DragItemType = dragItemType;
            eventArgs.ContentType = contentType;
            eventArgs.DownloadLocation = downloadLocation;
            eventArgs.SaveboxType = saveboxType;
            eventArgs.AlbumTotalSongCount = albumTotalSongCount;

            //DRM인지 판단 해주기 위한 정보
            eventArgs.MyComputerDirectDragDownload = "NoDirectDrag";

            // The request goes through WidgetEventAgent, so any widget listening for
            // DownloadContent handles it.
            WidgetEventAgent.CallEvent(this, eventArgs);
        }

        #endregion

        #region IManageSubFrame Methods

        /// <summary>
        /// When one tip guide is about to pop up, every other tip guide in _mainFrameTipGuideList
        /// is closed so only one shows. A sender that is not a TipGuide changes nothing.
        /// </summary>
        public void MainFrameToolTip_MousePrePopup(object sender, System.EventArgs args) {
            TipGuide tipGuide = sender as TipGuide;

            if (tipGuide != null) 
            {
                foreach (TipGuide item in _mainFrameTipGuideList) 
                {
                    if (tipGuide != item)
                        item.Close();
                }
            }
        }

        /// <summary>
        /// Decides whether the main window may close and, if so, shuts services down.
        /// _isSuccessToClose ends true only when the close is not cancelled.
        /// </summary>
        public void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs args) {
            _isSuccessToClose = false;

            // A forced close, set by OnCloseTimer once no popups remain, skips saving and the
            // popup checks.
            if (_forcedMainWindowClose) {
                args.Cancel = false;
            }
            else {
                // The close is allowed by default and is cancelled below only if the device list
                // or a popup refuses.
                args.Cancel = false;
                _isCloseProcess = true;


                // The close timer is stopped so it does not force a second close while this one is
                // checked.
                if (_closeTimer != null)
                    _closeTimer.Stop();


                #region Window Close Form
                if (!_forcedMainWindowClose) {
                    // Save the Current Application Stage Setting
                    RegistryManager.RemoveStartupWidgetNamespacesofStage(_currStageIndex);
                    // The stage's startup list is first cleared, then rebuilt with the namespace
                    // of each open widget. OnLoaded reopens those widgets on the next start.
                    foreach (WidgetBase widgetBase in _widgetBaseDictionary.Values) {
                        Type curType = widgetBase.GetType();

                        // Keeps the part of the full type name before its last dot, e.g.
                        // "Alpha.Beta.MusicWidget" gives "Alpha.Beta".
                        RegistryManager.AddStartupWidgetNamespacesofStage(_currStageIndex, curType.FullName.Substring(0, curType.FullName.LastIndexOf('.')));
                    }
                }
                #endregion
                #region SubFrame Close Form
                bool result = true;

                if (_deviceListStack != null) {
                    if (!_deviceListStack.CanClose()) {
                        result = false;
                    }
                }

                if (result) {
                    // Iterates over a copy because closing a frame removes it, and the frames it
                    // owns, from PopupSubFrameCollection. Frames already removed that way are
                    // skipped.
                    SubFrame[] _arraySubFrame = new SubFrame[PopupSubFrameCollection.Count];
                    PopupSubFrameCollection.CopyTo(_arraySubFrame, 0);

                    foreach (SubFrame popupSubFrame in _arraySubFrame) {
                        if (PopupSubFrameCollection.IndexOf(popupSubFrame) < 0)
                            continue;

                        // The first popup that refuses to close stops the loop, and the window
                        // close is cancelled.
                        if (!popupSubFrame.Close(true)) {
                            result = false;
                            break;
                        }
                    }
                }

                // _isCloseProcess is true only while the popups are being asked to close.
                _isCloseProcess = false;
                #endregion
                if (!result)
                    args.Cancel = true;
            }


            // Teardown order: device service, then the database manager, then the firmware update
            // process if one is still running.
            if (!args.Cancel) {
                OBRARENLogger.Log("DeviceService Deinitialize Start");
                DeInitializeService();
                OBRARENLogger.Log("DeviceService Deinitialize End");

                OBRARENLogger.Log("DBManager Dispose Start");
                DBManager.Instance.Dispose();
                OBRARENLogger.Log("DBManager Dispose End");

				// Errors from killing the firmware process are ignored, so shutdown still
				// completes.
				try {
					if (_firmwareUpdateProcess != null && !_firmwareUpdateProcess.HasExited) {
						_firmwareUpdateProcess.Kill();
					}
				} 
				catch (Exception) {
				}

				_isSuccessToClose = true;
            }
            
			return;
        }

        /// <summary>
        /// Timer tick that closes the main window once no popup frames remain and the device list
        /// allows closing. It sets _forcedMainWindowClose first so MainWindow_Closing skips its
        /// checks.
        /// </summary>
        void OnCloseTimer(object sender, EventArgs args) {
            IPreviewClose previewClose = _deviceListStack as IPreviewClose;

            if (PopupSubFrameCollection.Count == 0 && previewClose.CanClose()) {
                _closeTimer.Stop();

                _forcedMainWindowClose = true;
                ((MainWindow)Application.Current.MainWindow).Close();
            }
        }

        /// <summary>
        /// Builds a context menu only when the right click lands directly on a Canvas, the bare
        /// stage area. A hit on any other element clears the menu, and a hit on nothing leaves it
        /// as it was.
        /// </summary>
        public void OnPreviewMouseRightButtonUp(object obj, MouseButtonEventArgs args) {
            HitTestResult hitTestResult = VisualTreeHelper.HitTest(this, args.GetPosition(this));
            UIElement hitTestVisual = null;

            if (hitTestResult != null) {
                hitTestVisual = hitTestResult.VisualHit as UIElement;

                if (hitTestVisual == null || !(hitTestVisual is Canvas)) {
                    this.ContextMenu = null;
                    return;
                }

                // A new menu is built on each qualifying click. Only the arrange item gets a click
                // handler here.
                ContextMenu menu = new ContextMenu();

                MenuItem miWindowSwitch = new MenuItem();
                miWindowSwitch.Header = CalleVex.Common.Resources.Res.CMN_WindowSwitch;
                
                MenuItem miArrange = new MenuItem();
                miArrange.Header = CalleVex.Common.Resources.Res.CMN_AllWindowArrange;
                miArrange.Click += new RoutedEventHandler(OnCascadeArrange_Click);

                menu.Items.Add(miWindowSwitch);
                menu.Items.Add(miArrange);
                
                this.ContextMenu = menu;
            }

            return;
        }

        /// <summary>
        /// Cleans up after a frame closes: owned frames, collections, owner enablement, selection
        /// and finally the frame's own links.
        /// </summary>
        public void OnSubFrameClose(object obj, SubFrameEventArgs args) {
            // Works over a copy because ForcedClose on an owned frame re-enters this handler and
            // changes the collection. The IndexOf check skips frames already gone.
            SubFrame[] _arraySubFrame = new SubFrame[this.PopupSubFrameCollection.Count];
            this.PopupSubFrameCollection.CopyTo(_arraySubFrame, 0);

            foreach (SubFrame popupSubFrame in _arraySubFrame) {
                // Modal 처리
                if (popupSubFrame != null && popupSubFrame != obj && popupSubFrame.OwnerFrame == obj) {
                    if (this.PopupSubFrameCollection.IndexOf(popupSubFrame) >= 0) {
                        popupSubFrame.ForcedClose(true);
                    }
                }
            }

            this.PopupSubFrameCollection.Remove((SubFrame)obj);
            SkewedWidgetManager.RemoveWidget(obj as SubFrame);

            SubFrame ownerFrame = (obj as SubFrame).OwnerFrame;

            // The owner of a closing modal frame is re-enabled only when no other modal frame with
            // the same owner is still loaded. Example: two modal dialogs over one owner, closing
            // the first leaves the owner disabled.
            if ((obj as SubFrame).IsModal && ownerFrame != null) {
                bool unCheckFlag = true;
                for (int i = 0; i < _LoadedSubFrameList[_currStageIndex].Count; i++) {
                    if (_LoadedSubFrameList[_currStageIndex][i] != (obj as SubFrame) && _LoadedSubFrameList[_currStageIndex][i].OwnerFrame == ownerFrame && _LoadedSubFrameList[_currStageIndex][i].IsModal) {
                        unCheckFlag = false;
                        break;
                    }
                }
                if (unCheckFlag == true) {
                    ownerFrame.IsEnabled = true;
                }
            }
                       
            // The owner is selected on the dispatcher after this handler returns. A frame without
            // an owner is unselected at once.
            if(ownerFrame != null)
            {
                
                // 마지막으로 포커스를 잡은 서브프레임이 변경되어야 한다.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(() =>
                {
                    ownerFrame.Select();
                }));
                               
            }
            else
            {
                (obj as SubFrame).UnSelect();              
            }

            // A closed root frame with no owner triggers a full collection, deferred to Background
            // priority.
            if (ownerFrame == null && ((SubFrame)obj).IsRootFrame) {
                this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }));
            }

			// GC가 SubFrame em을 GC 해주지 않아서 OwnerFrame을 NULL Setting.
			((SubFrame)obj).OwnerFrame = null;
			// SubFrame을 LoadedSubFrameList 에서 지워주지 않아서 manual하게 삭제.
			_LoadedSubFrameList[_currStageIndex].Remove((SubFrame)obj);

			// The owner was kept in a local before OwnerFrame is cleared, so the deferred owner
			// selection above still has it.
			return;
        }

        public void OnSubFrameSelect(object obj, SubFrameEventArgs args) {
            SelectSubFrame((SubFrame)obj);

            return;
        }

        public void OnSubFrameUnSelect(object obj, SubFrameEventArgs args) {
            UnSelectSubFrame((SubFrame)obj);

            return;
        }

        /// <summary>
        /// Only the exact option "Minimize" minimizes; any other value restores.
        /// </summary>
        public void OnSubFrameMinimize(object obj, SubFrameEventArgs args) {
            if (args.EventOption == "Minimize")
                MinimizeSubFrame((SubFrame)obj, false);
            else
                MinimizeSubFrame((SubFrame)obj, true);
            return;
        }

        /// <summary>
        /// Only the exact option "Maximize" maximizes; any other value restores the saved size.
        /// </summary>
        public void OnSubFrameMaximize(object obj, SubFrameEventArgs args) {
            if (args.EventOption == "Maximize") {
                MaximizeSubFrame((SubFrame)obj, false);
            }
            else
                MaximizeSubFrame((SubFrame)obj, true);
            return;
        }

        
        /// <summary>
        /// Pushes the new main canvas size to the drag canvas, every popup and the skewed widgets,
        /// then reapplies the background image fill.
        /// </summary>
        public void OnSizeChanged(object obj, SizeChangedEventArgs args) {
            
            if (SubFrameDragCanvas._subFrameDragCanvas != null) {
                SubFrameDragCanvas._subFrameDragCanvas.UpdateSizeChanged();
            }

            foreach (SubFrame eachSubFrame in PopupSubFrameCollection) {
                eachSubFrame.MainCanvasSize = new Size(ui_cvsMain.ActualWidth, ui_cvsMain.ActualHeight);
            }

            // redo skewed widget picture arrange
            SkewedWidgetManager.ReArrangeSkewedWidgets();

            string imagePath;
            RegistryManager.SettingImageFillType imageFillType;
            // The early returns below (missing file, background not a VisualBrush, or brush visual
            // not an Image) also skip UpdateDeviceListPosition at the end.
            if (RegistryManager.GetSelectedBackImagePath(out imagePath, out imageFillType)) {
                if (System.IO.File.Exists(imagePath) == false) {
                    return;
                }
                
                VisualBrush mainbackgroundVisualBrush = ui_bdtBackground.Background as VisualBrush;
                if (mainbackgroundVisualBrush == null)
                    return;

                Image sourceImage = mainbackgroundVisualBrush.Visual as Image;
                if (sourceImage == null)
                    return;

                if (imageFillType == RegistryManager.SettingImageFillType.Fill) {
                    mainbackgroundVisualBrush.Stretch = Stretch.Fill;
                }

                if (imageFillType == RegistryManager.SettingImageFillType.Tile) {
                    mainbackgroundVisualBrush.Stretch = Stretch.Fill;
                    mainbackgroundVisualBrush.TileMode = TileMode.Tile;
                    // The tile size is the image size relative to the window. Example: a 200×100
                    // image in a 1000×500 window gives a 0.2×0.2 viewport, so 5 tiles across and 5
                    // down.
                    mainbackgroundVisualBrush.Viewport = new Rect(0, 0, ((Image)sourceImage).Width / Application.Current.MainWindow.Width, ((Image)sourceImage).Height / Application.Current.MainWindow.Height);
                }

                if (imageFillType == RegistryManager.SettingImageFillType.Uniform) {
                    mainbackgroundVisualBrush.Stretch = Stretch.Uniform;
                }

                if (imageFillType == RegistryManager.SettingImageFillType.Uniform_To_Fill) {
                    // Uniform_To_Fill uses Stretch.UniformToFill, so the image fills the window keeping its aspect ratio.
                    mainbackgroundVisualBrush.Stretch = Stretch.UniformToFill;
                }
            }

            UpdateDeviceListPosition();
        }

        private void UpdateDeviceListPosition() {
        }

        // do first jobs
        public void OnLoaded(object obj, RoutedEventArgs args) {
            // Every child is made non-focusable, then ui_tbkTempFocus is turned back on as the
            // place SelectSubFrame parks focus.
            VisualTreePropertyHelper.SetPropertyToAllChild(this, FocusableProperty, false);

            ui_tbkTempFocus.Focusable = true;

            WidgetEventAgent.WidgetEventCalled += OnWidgetEventCalled;

            if (_fileServiceModule != null) {
                IFileServiceModule fileServiceModule = _fileServiceModule as IFileServiceModule;
                fileServiceModule.RegisterEventWindow(this);
            }

            // Device list events are wired here, so they fire only after the frame has loaded.
            _deviceListStack.ConnectionAniStart += OnDeviceConnectionStartAni;
            _deviceListStack.ConnectionAniStop += OnDeviceConnectionStopAni;
            _deviceListStack.DeviceConnected += OnDeviceConnected;
            _deviceListStack.DeviceDisconnected += OnDeviceDisConnected;

            _deviceListStack.DragEnter += _deviceListStack_DragEnter;
            _deviceListStack.MouseEnter += _deviceListStack_MouseEnter;
            _deviceListStack.MouseLeave += _deviceListStack_MouseLeave;

            // The connection guide is shown at ContextIdle, and only if no device progress entries
            // exist by then. Its Closed handler clears IsConnectGuidePopup again.
            if (RegistryManager.IsDeviceConectionInfoPopupDoNotShow == false) 
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                    if (_deviceListStack._deviceProgressList.Count <= 0)
                    {
                        this._deviceListStack.IsConnectGuidePopup = true;
                        CalleVex.UI.Dialogs.DeviceConnectInformation connectInformation = new CalleVex.UI.Dialogs.DeviceConnectInformation();
                        ConnectionInfoSubFrame = new MessageBoxFrame(connectInformation, CalleVex.Common.Resources.Res.DSW_DeivceConnectGuide);
                        ConnectionInfoSubFrame.Closed += new SubFrameCloseEventHandler(ConnectionInfoSubFrame_Closed);
                        WidgetEventAgent.PopupSubFrame(null, ConnectionInfoSubFrame, false);
                    }
                }));
            }

            // POPUP USER GUIDE.

            if (RegistryManager.MainFrameTooltipDisabled == false)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                {
                    // WARNING WARNING!!
                    // Have To Use Dispatcher For Display User Guide.
                    PopupUseGuide();
                }));
            }


            #region FIRMWARE_EMERGENCY_UPDATE

            // When a firmware recovery is pending, an emergency notification event is sent to
            // widgets at load.
            if (FirmwareUpdateInfo.NeedFirmwareUpdateRecovery() == true)
            {
                FirmwareUpdateInfo.WriteTrace("NeedFirmwareUpdateRecovery true");
                FirmwareUpdateArgs firmArgs = new FirmwareUpdateArgs();
                firmArgs.EventName = WidgetEventName.ShowFirmEmergencyNotify;
                firmArgs.Destination = WidgetEventDestination.ToWidget;
                firmArgs.Device = null;
                firmArgs.Description = Res.FWU_Emergency_Notification;
                firmArgs.DeviceSequence = 0;
                WidgetEventAgent.CallEvent(this, firmArgs);
                FirmwareUpdateInfo.WriteTrace(firmArgs.Description);
            }

            #endregion

            // The background load thread starts, then every widget saved for this stage by
            // MainWindow_Closing is reopened. The saved list is removed once read.
            this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => {
                Thread thread = new Thread(new ThreadStart(BackgroundLoadThread));
                thread.Start();

                string[] namespaces = RegistryManager.GetStartupWidgetNamespacesofStage(_currStageIndex);
                foreach (string each in namespaces) {
                    PopupWidget(each);
                }

                RegistryManager.RemoveStartupWidgetNamespacesofStage(_currStageIndex);

                InitTowebDialog();
            }));

            // Setting Topmost true and then false, around Activate, brings the main window in
            // front of other windows without leaving it always on top.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => {
                Application.Current.MainWindow.Topmost = true;
                Application.Current.MainWindow.Activate();
                Application.Current.MainWindow.Topmost = false;

            }));

            // change stage backgound to default theme, 2013.12.09
            ChangeStageBackground(0);

            // The original values are saved before both popup settings are disabled.
            RegistryManager.SaveActiveSyncWindowOriginalValue();
            RegistryManager.SetActiveSyncSettingPopupEnable(false);
            RegistryManager.SetActiveSyncWindowPopupEnable(false);
        }

        private void ConnectionInfoSubFrame_Closed(object obj, SubFrameCloseEventArgs args)
        {
            _deviceListStack.IsConnectGuidePopup = false;
            ConnectionInfoSubFrame = null;
        }

        /// <summary>
        /// Opens the usage guide only when GuidePage.PopupCount is zero; this method itself does
        /// not change the count.
        /// </summary>
        public void PopupUseGuide() {
            if (GuidePage.PopupCount == 0) {
                GuidePage kiesUseGuide = new GuidePage();
                SubFrame subFrame = new MessageBoxFrame(kiesUseGuide, CalleVex.Common.Resources.Res.MST_KiesUseGuide);
                WidgetEventAgent.PopupSubFrame(null, subFrame, false);
            }
        }

        /// <summary>
        /// The count is raised before opening and lowered in ProgramInfoSubFrame_Closed, so this
        /// method opens at most one program info frame at a time.
        /// </summary>
        public void PopupProgramInfo() {
            if (ProgramInformation.PopupCount == 0) {
                ProgramInformation.PopupCount++;

                ProgramInformation programInfo = new ProgramInformation();
                ProgramInfoSubFrame = new MessageBoxFrame(programInfo, CalleVex.Common.Resources.Res.CMN_ProgramInfo);
                ProgramInfoSubFrame.Closed += new SubFrameCloseEventHandler(ProgramInfoSubFrame_Closed);
                WidgetEventAgent.PopupSubFrame(null, ProgramInfoSubFrame, false);
            }
        }

        private void ProgramInfoSubFrame_Closed(object obj, SubFrameCloseEventArgs args) {
            ProgramInformation.PopupCount--;
            ProgramInfoSubFrame = null;
        }

        /// <summary>
        /// Hovering raises the device list above frames with z-index up to 999; leaving drops it
        /// back to 0.
        /// </summary>
        private void _deviceListStack_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
            Panel.SetZIndex(_deviceListStack, 1000);
        }

        private void _deviceListStack_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            Panel.SetZIndex(_deviceListStack, 0);
        }

        /// <summary>
        /// Each drag entering the device list raises its z-index by one, e.g. 0 to 1. A mouse leave
        /// or the next frame selection resets it to 0.
        /// </summary>
        private void _deviceListStack_DragEnter(object sender, DragEventArgs e) {
            int zIndex = Panel.GetZIndex(_deviceListStack);
            Panel.SetZIndex(_deviceListStack, zIndex + 1);
        }

        #endregion

    }
}
