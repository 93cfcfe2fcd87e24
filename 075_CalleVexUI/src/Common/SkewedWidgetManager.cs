/*
 * Keeps three static lists of widgets, one per stage, that have been shrunk into a skewed stack,
 * and animates their frames into and out of that state. Setting IsSkewabled to true on a SubFrame
 * wraps its content in a Widget3D. For a BigSubFrame it also hooks selection and close events, so
 * selecting the frame calls RemoveWidget(Widget3D). AddWidget animates the frame down to its
 * capped minimum size, then adds it to the current stage's list on a background dispatcher
 * callback. ReturnWidget animates a listed frame back to its saved size, restores its saved
 * constraints, drops the entry and restacks the rest through ReArrangeSkewedWidgets. StageIndex
 * picks which list every list operation uses, and IsNowSkewing being true blocks AddWidget and
 * RemoveWidget(Widget3D).
 */
using CalleVex.UI.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Media;
using CalleVex.Common.Util;

namespace CalleVex.UI.Common
{
    /// <summary>
    /// Skewed 윋젯들을 좌표와 기울기를 관리합니다.
    /// </summary>
    public static class SkewedWidgetManager
    {
        /// <summary>
        /// SKEW 효과를 위한 Portal Widget Container의 계층별 Skew 된 위젯 리스트입니다.
        /// </summary>
        static readonly List<SkewedWidgetInfo>[] _skewedWidgetList;

        /// <summary>
        /// static constructor.
        /// </summary>
        static SkewedWidgetManager()
        {
            // One list per stage; StageIndex must stay within 0 to 2, otherwise SkewedWidgetList
            // throws IndexOutOfRangeException.
            _skewedWidgetList = new List<SkewedWidgetInfo>[3];

            for (int i = 0; i < _skewedWidgetList.Length; i++)
            {
                _skewedWidgetList[i] = new List<SkewedWidgetInfo>();
            }

            // The metadata gives only a change callback, so the default is false and frames are
            // wrapped only when the value is set to true.
            IsSkewabledProperty = DependencyProperty.RegisterAttached("IsSkewabled", typeof(bool), typeof(SkewedWidgetManager), new FrameworkPropertyMetadata(OnIsSkewabledChanged));
        }

        public enum SkewingType
        {
            SkewAndMove,
            SkewAfterMove,
        }
        
        /// <summary>
        /// Defaults to SkewAfterMove.
        /// </summary>
        static SkewingType typeOfSkew = SkewingType.SkewAfterMove;
        public static SkewingType TypeOfSkew
        {
            get
            {
                return typeOfSkew;
            }
            set
            {
                typeOfSkew = value;
            } 
        }



        /// <summary>
        /// Skew / unskew되는 애니메이션 지속시간
        /// </summary>
        public static TimeSpan WidgetSkewingLength
        {
            get
                {
                return TimeSpan.FromMilliseconds(250); 
            }
        }

        /// <summary>
        /// 위젯의 Size를 조정할 때 사용되는 widget length의 요소 입니다.
        /// </summary>
        public static double WidgetMovePerPixel
        {
            get
                {
                return 1.2; 
                }
            }


        /// <summary>
        /// 위젯 위치 정렬하는데 걸리는시간
        /// </summary>
        public static TimeSpan ListArrangTime
            {
            get
                {
                // Used as the Duration of both the top and left animations that
                // ReArrangeSkewedWidgets starts for each listed frame.
                return TimeSpan.FromMilliseconds(200);
                    }
            }

        /// <summary>
        /// 위젯 조작 상태의 최대 widget 너비
        /// </summary>
        public static double SkewingMaxWidth
        {
            // AddWidget caps the frame's MinWidth at this value, so a frame never shrinks to a
            // width above 650.
            get { return 650; }
        }

        /// <summary>
        /// 위젯 조작 상태의 최대 widget 높이
        /// </summary>
        public static double SkewingMaxHeight
        {
            get { return 600; }
        }

        /// <summary>
        /// 위젯 steps(위젯끼리의 간격)
        /// </summary>
        public static double WidgetInterval
        {
            // Added once per list position to both top and left, so the stack steps diagonally.
            get { return 45; }
        }

        /// <summary>
        /// 정렬된 위젯의 초기 left 위치
        /// </summary>
        public static double InitLeftLocation
        {
            // With InitTopLocation, puts the first listed frame at left 25, top 100.
            get { return 25; }
        }

        /// <summary>
        /// 정렬된 위젯의 초기 top 위치
        /// </summary>
        public static double InitTopLocation
        {
            get { return 100; }
        }

        #region SkewList region

        /// <summary>
        /// SKEW 효과를 위한 Portal Widget Container의 계층 Skew 된 위젯 리스트입니다.
        /// </summary>
        public static List<SkewedWidgetInfo> SkewedWidgetList
        {
            // Resolved against StageIndex on every access, so changing StageIndex switches lists,
            // and a pending AddWidget callback adds to whichever stage is current when it runs.
            get { return _skewedWidgetList[StageIndex]; }
        }

        /// <summary>
        /// 현재 계층의 인덱스입니다.
        /// </summary>
        public static int StageIndex { get; set; }

        /// <summary>
        /// rearangle중일때는 SkewWidget동작 하지 않기 위해서
        /// </summary>
        public static bool IsNowSkewing { get; set; }

        #endregion

        #region IsSkewabled dependency property
        /// <summary>
        /// Skew 여부를 위한 IsSkewabled dependency property 입니다.
        /// </summary>
        public static DependencyProperty IsSkewabledProperty;

        /// <summary>
        /// Skew 여부를 설정하기 위한 setter 입니다.
        /// </summary>
        /// <param name="depObj">dependency property 소유자입니다.</param>
        /// <param name="sizeValue">Skew 값입니다.</param>
        public static void SetIsSkewabled(DependencyObject depObj, bool sizeValue)
        {
            depObj.SetValue(IsSkewabledProperty, sizeValue);
        }

        /// <summary>
        /// Skew 여부를 가져오기 위한 getter 입니다.
        /// </summary>
        /// <param name="depObj">dependency property 소유자입니다.</param>
        /// <returns>Skew 값입니다.</returns>
        public static bool GetIsSkewabled(DependencyObject depObj)
        {
            return (bool)depObj.GetValue(IsSkewabledProperty);
        }

        /// <summary>
        /// <see cref="IsSkewabledProperty"/>의 값을 Skew 여부에 따라 변경하도록 합니다.
        /// </summary>
        /// <param name="depObj">dependency property 소유자입니다.</param>
        /// <param name="args">변경된 event arguments 입니다.</param>
        static void OnIsSkewabledChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            // Only SubFrame owners react; on any other element the property is stored without
            // effect.
            SubFrame sub = depObj as SubFrame;
            if (sub == null)
            {
                return;
            }

            // Setting the value back to false does nothing, and an existing wrapper stays in
            // place.
            if (!(bool)args.NewValue)
            {
                return;
            }

            // The frame's current content becomes the wrapper's OriginalChild and the wrapper
            // takes its place, so from here on the frame's Content is a Widget3D, which
            // SkewedWidgetManager_IsSelectedRoute checks for.
            Widget3D w3d = new Widget3D() { OriginalChild = sub.Content as UIElement, WidgetFrame = sub };
            sub.Content = w3d;

            // The template is applied before the next line so that ui_vp3DHitArea can be given the
            // frame's title as its tip guide description.
            w3d.ApplyTemplate();
            CalleVex.UI.Common.TipGuideManager.SetTipGuideDescription(w3d.ui_vp3DHitArea, sub.Title);

            // Only BigSubFrame gets the selection and close hooks; other SubFrames are wrapped but
            // never unskewed through selection.
            if (sub is BigSubFrame)
            {
                (sub as BigSubFrame).IsSelectedRoute += new RoutedEventHandler(SkewedWidgetManager_IsSelectedRoute);
                (sub as BigSubFrame).Closed += new SubFrameCloseEventHandler(SkewedWidgetManager_Closed);
            }
        }

        /// <summary>
        /// Detaches both handlers when the frame closes so the static class no longer holds the
        /// frame. A new delegate for the same static method compares equal, so -= removes the one
        /// added earlier.
        /// </summary>
        static void SkewedWidgetManager_Closed(object obj, SubFrameCloseEventArgs args)
        {
            if (obj is BigSubFrame)
            {
                (obj as BigSubFrame).IsSelectedRoute -= new RoutedEventHandler(SkewedWidgetManager_IsSelectedRoute);
                (obj as BigSubFrame).Closed -= new SubFrameCloseEventHandler(SkewedWidgetManager_Closed);
            }
        }

        /// <summary>
        /// Proceeds only for a selected BigSubFrame whose content is still a Widget3D, then hands
        /// that wrapper to the Widget3D overload of RemoveWidget.
        /// </summary>
        static void SkewedWidgetManager_IsSelectedRoute(object sender, RoutedEventArgs e)
        {
            SubFrame sub = sender as SubFrame;
            if (sub == null)
            {
                return;
            }
            if (!(sub.IsSelected))
            {
                return;
            }
            if (!(sub is BigSubFrame))
            {
                return;
            }
            if (!((sub as BigSubFrame).Content is Widget3D))
            {
                return;
            }
            SkewedWidgetManager.RemoveWidget((sub as BigSubFrame).Content as Widget3D);
        }
     

        #endregion

        /// <summary>
        /// Widget을 skew 시킵니다.
        /// </summary>
        /// <param name="widgetInfo">skew시킬 widget 정보</param>
        public static void AddWidget(SkewedWidgetInfo widgetInfo)
        {
            // A second call while one skew is in progress returns at once, without touching the
            // frame.
            if (IsNowSkewing)
            {
                return;
            }
            //스큐되는 도중 사용자가 클릭하였을때, 2개가 스큐되는 이슈발생
            widgetInfo.Widget.WidgetFrame.IsHitTestVisible = false;
            IsNowSkewing = true;

            // Max limits are lifted, and Min limits are capped at 650 by 600, because the capped
            // Min size is the animation target; for example, MinWidth 800 becomes 650.
            widgetInfo.Widget.WidgetFrame.MaxWidth = Double.PositiveInfinity;
            widgetInfo.Widget.WidgetFrame.MaxHeight = Double.PositiveInfinity;
            widgetInfo.Widget.WidgetFrame.MinWidth = widgetInfo.Widget.WidgetFrame.MinWidth > SkewingMaxWidth ? SkewingMaxWidth : widgetInfo.Widget.WidgetFrame.MinWidth;
            widgetInfo.Widget.WidgetFrame.MinHeight = widgetInfo.Widget.WidgetFrame.MinHeight > SkewingMaxHeight ? SkewingMaxHeight : widgetInfo.Widget.WidgetFrame.MinHeight;
            
            // The duration grows with the largest distance to travel: with ActualWidth 900 to
            // MinWidth 650 (250) and ActualHeight 700 to MinHeight 400 (300), diff is 301 and t is
            // 150.5 ms.
            double widthDiff = Math.Abs(widgetInfo.Widget.WidgetFrame.MinWidth - widgetInfo.Widget.ActualWidth);
            double heightDiff = Math.Abs(widgetInfo.Widget.WidgetFrame.MinHeight - widgetInfo.Widget.ActualHeight);
            double diff = Math.Max(widthDiff, heightDiff) + 1;


            Storyboard anim = new Storyboard();
            // FillBehavior.Stop drops the animated values when the storyboard ends, which is why
            // Completed writes the final Width and Height as local values.
            anim.FillBehavior = FillBehavior.Stop;
            TimeSpan t = TimeSpan.FromMilliseconds(diff * 0.5);

            DoubleAnimationUsingKeyFrames da = new DoubleAnimationUsingKeyFrames();
            da.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            Storyboard.SetTarget(da, widgetInfo.Widget.WidgetFrame); Storyboard.SetTargetProperty(da, new System.Windows.PropertyPath(SubFrame.WidthProperty));
            // Width and height both start at time zero and share the duration t, but use different
            // easing curves.
            da.KeyFrames.Add(new SplineDoubleKeyFrame(widgetInfo.Widget.WidgetFrame.MinWidth, t, new KeySpline(.4, .6, 1, 1)));

            anim.Children.Add(da);

            DoubleAnimationUsingKeyFrames da2 = new DoubleAnimationUsingKeyFrames();
            da2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
            Storyboard.SetTarget(da2, widgetInfo.Widget.WidgetFrame); Storyboard.SetTargetProperty(da2, new System.Windows.PropertyPath(SubFrame.HeightProperty));
            da2.KeyFrames.Add(new SplineDoubleKeyFrame(widgetInfo.Widget.WidgetFrame.MinHeight, t, new KeySpline(.6, .4, 1, 1)));
            anim.Children.Add(da2);

            anim.Completed += delegate
            {
                widgetInfo.Widget.WidgetFrame.Width = widgetInfo.Widget.WidgetFrame.MinWidth;
                widgetInfo.Widget.WidgetFrame.Height = widgetInfo.Widget.WidgetFrame.MinHeight;
                // The skewed flags and the list entry are set at Background priority, after
                // pending higher-priority dispatcher work such as layout and render, not inside
                // the Completed handler.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback((object o) =>
                {
                    widgetInfo.Widget.IsSkewed = true;
                    widgetInfo.Widget.WidgetFrame.IsSkewed = true;
                    // Appended to the end of the list for the stage current when the callback
                    // runs.
                    SkewedWidgetList.Add(widgetInfo);

                    
                    return null;
                }), null);
            };


            anim.Begin();
        }

        /// <summary>
        /// 선택된 Widget이 skewBoardList에서 선택되었는지 여부를 알려준다.
        /// </summary>
        /// <param name="widgetNameSpace">선택된 widget의 이름</param>
        public static bool GetIsSkewed(string widgetNameSpace)
        {
            // Scans the current stage's list and compares each frame's Tag, read as a string, with
            // the given name; the first match ends the scan, and an empty list gives false.
            bool isSkewed = false;
            for (int i = 0; i < SkewedWidgetList.Count; i++)
            {
                if (SkewedWidgetList[i].Widget.WidgetFrame != null && SkewedWidgetList[i].Widget.WidgetFrame.Tag != null)
                if ((SkewedWidgetList[i].Widget.WidgetFrame.Tag as string).Equals(widgetNameSpace))
                {
                    isSkewed = true;
                    break;
                }
            }
            return isSkewed;
        }

        /// <summary>
        /// Widget을 unskew(복원) 시킵니다.
        /// </summary>
        /// <param name="frame">복원시킬 widget의 frame</param>
        public static void RemoveWidget(SubFrame frame)
        {
            // Finds the first Widget3D below the frame in the visual tree; if none is found, the
            // list is left unchanged. Each matching entry is removed, and the remaining frames are
            // restacked after each removal.
            Widget3D widget = VisualTreeSearch.GetDescendantByType(frame, typeof(Widget3D)) as Widget3D;
            if (widget != null)
            {
                for (int i = 0; i < SkewedWidgetList.Count; i++)
                {
                    if (SkewedWidgetList[i].Widget.Equals(widget))
                    {
                        SkewedWidgetList.RemoveAt(i);
                        ReArrangeSkewedWidgets();
                    }
                }
            }
        }

        /// <summary>
        /// Widget을 unskew(복원) 시킵니다.
        /// </summary>
        /// <param name="frame">복원시킬 widget</param>
        public static void RemoveWidget(Widget3D frame)
        {
            // This overload does not edit the list: it clears the skewed flags and, when the frame
            // was flagged, calls Select on it. It returns early while IsNowSkewing is true or when
            // the wrapper has no frame.
            if (IsNowSkewing || frame.WidgetFrame == null)
            {
                return;
            }
            if (frame.WidgetFrame.IsSkewed)
            {
                frame.WidgetFrame.IsSkewed = false;
                frame.WidgetFrame.Select();
            }
            frame.IsSkewed = false;
        }

        /// <summary>
        /// Skew 된 widget 들을 정렬합니다.
        /// </summary>
        public static void ReArrangeSkewedWidgets()
        {
            // Positions follow list order: index 2 goes to top 100 + 90 = 190 and left 25 + 90 =
            // 115.
            for (int i = 0; i < SkewedWidgetList.Count; i++)
            {
                // Declared inside the loop, so each Completed closure captures its own frame and
                // not the last one.
                SubFrame arrangeFrame = SkewedWidgetList[i].Widget.WidgetFrame;
              
                {
                    DoubleAnimation arrangeTopAnim = new DoubleAnimation();
                    arrangeTopAnim.To = InitTopLocation + (i * WidgetInterval);
                    arrangeTopAnim.Duration = ListArrangTime;
                    arrangeTopAnim.FillBehavior = FillBehavior.Stop;
                    arrangeTopAnim.Completed+=
                        delegate(object a, EventArgs b)
                        {
                            // FillBehavior.Stop would let Canvas.Top fall back when the animation
                            // ends, so Completed stores the target as a local value.
                            arrangeFrame.SetValue(Canvas.TopProperty, arrangeTopAnim.To);
                        };
                    arrangeFrame.BeginAnimation(Canvas.TopProperty, arrangeTopAnim);
                }

                {
                    DoubleAnimation arrangeLeftAnim = new DoubleAnimation();
                    arrangeLeftAnim.To = InitLeftLocation + (i * WidgetInterval);
                    arrangeLeftAnim.Duration = ListArrangTime;
                    arrangeLeftAnim.FillBehavior = FillBehavior.Stop;
                    arrangeLeftAnim.Completed +=
                        delegate(object a, EventArgs b)
                        {
                            // The left position is stored the same way, so the frame stays at its
                            // stacked left offset.
                            arrangeFrame.SetValue(Canvas.LeftProperty, arrangeLeftAnim.To);
                        };
                    arrangeFrame.BeginAnimation(Canvas.LeftProperty, arrangeLeftAnim);
                }
            }
        }



        /// <summary>
        /// Matches by reference in the current stage's list and returns null when the widget is not
        /// listed.
        /// </summary>
        public static SkewedWidgetInfo GetWidgetInfo(Widget3D widget3D)
        {
            for (int i = 0; i < SkewedWidgetList.Count; i++)
            {
                Widget3D swInfo = SkewedWidgetList[i].Widget;
                if (widget3D == swInfo)
                    return SkewedWidgetList[i];
            }
            return null;
        }

        internal static void ReturnWidget(Widget3D subFrame)
        {
            for (int i = 0; i < SkewedWidgetList.Count; i++)
            {
                Widget3D swInfo = SkewedWidgetList[i].Widget;
                if (subFrame == swInfo)
                {
                    // The frame first takes the original element's current actual size, and both
                    // hosts are then bound to ui_bdrFrontWrapper's actual size.
                    subFrame.WidgetFrame.Width = subFrame.ui_OriginalUIElement.ActualWidth;
                    subFrame.WidgetFrame.Height = subFrame.ui_OriginalUIElement.ActualHeight;
                    subFrame.ui_grdFrontHost.Width = subFrame.WidgetFrame.Width;
                    subFrame.ui_grdFrontHost.Height = subFrame.WidgetFrame.Height;
                    subFrame.ui_grdFrontHost.VerticalAlignment = VerticalAlignment.Stretch;
                    subFrame.ui_grdFrontHost.HorizontalAlignment = HorizontalAlignment.Stretch;
                    // Each Binding object is used for two targets: width for both hosts, and
                    // binding2 for both heights.
                    Binding binding = new Binding();
                    binding.Source = subFrame.ui_bdrFrontWrapper;
                    binding.Path = new PropertyPath(Border.ActualWidthProperty);
                    subFrame.ui_grdRealHost.SetBinding(Grid.WidthProperty, binding);
                    Binding binding2 = new Binding();
                    binding2.Source = subFrame.ui_bdrFrontWrapper;
                    binding2.Path = new PropertyPath(Border.ActualHeightProperty);
                    subFrame.ui_grdRealHost.SetBinding(Grid.HeightProperty, binding2);
                    subFrame.ui_grdFrontHost.SetBinding(Grid.WidthProperty, binding);
                    subFrame.ui_grdFrontHost.SetBinding(Grid.HeightProperty, binding2);
                    subFrame.ui_grdRealHost.VerticalAlignment = VerticalAlignment.Stretch;
                    subFrame.ui_grdRealHost.HorizontalAlignment = HorizontalAlignment.Stretch;

                    // Duration follows the same rule as AddWidget: MinWidth 400 against an old
                    // width of 800 gives 400, and MinHeight 300 against an old height of 500 gives
                    // 200, so diff is 401 and t is 200.5 ms.
                    double widthDiff = Math.Abs(subFrame.WidgetFrame.MinWidth - SkewedWidgetList[i].WidgetOldWidth);
                    double heightDiff = Math.Abs(subFrame.WidgetFrame.MinHeight - SkewedWidgetList[i].WidgetOldHeight);
                    double diff = (Math.Max(widthDiff, heightDiff) * 1.0) + 1;

                    Storyboard anim = new Storyboard();
                    anim.FillBehavior = FillBehavior.Stop;
                    // The saved sizes are copied into locals before RemoveAt, so the Completed
                    // handler can still use them after the entry is gone.
                    double nWidth = SkewedWidgetList[i].WidgetOldWidth;
                    double nHeight = SkewedWidgetList[i].WidgetOldHeight;
                    TimeSpan t = TimeSpan.FromMilliseconds(diff * 0.5);

                    DoubleAnimationUsingKeyFrames da = new DoubleAnimationUsingKeyFrames();
                    da.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                    Storyboard.SetTarget(da, subFrame.WidgetFrame); Storyboard.SetTargetProperty(da, new System.Windows.PropertyPath(SubFrame.WidthProperty));
                    da.KeyFrames.Add(new SplineDoubleKeyFrame(nWidth, t, new KeySpline(1, 0, .7, 1)));
                    anim.Children.Add(da);

                    DoubleAnimationUsingKeyFrames da2 = new DoubleAnimationUsingKeyFrames();
                    da2.BeginTime = new TimeSpan(0, 0, 0, 0, 0);
                    Storyboard.SetTarget(da2, subFrame.WidgetFrame); Storyboard.SetTargetProperty(da2, new System.Windows.PropertyPath(SubFrame.HeightProperty));
                    da2.KeyFrames.Add(new SplineDoubleKeyFrame(nHeight, t, new KeySpline(1, 0, .7, 1)));
                    anim.Children.Add(da2);

                    anim.Completed += delegate
                    {
                        // Because of FillBehavior.Stop, Completed stores the old size as local
                        // values so the frame keeps it.
                        subFrame.WidgetFrame.SetValue(SubFrame.WidthProperty, nWidth);
                        subFrame.WidgetFrame.SetValue(SubFrame.HeightProperty, nHeight);
                    };

                    anim.Begin();
                    // The saved Min and Max limits are restored right after Begin, while the size
                    // animation is still running.
                    subFrame.WidgetFrame.MaxWidth = SkewedWidgetList[i].WidgetMaxWidth;
                    subFrame.WidgetFrame.MaxHeight = SkewedWidgetList[i].WidgetMaxHeight;
                    subFrame.WidgetFrame.MinWidth = SkewedWidgetList[i].WidgetMinWidth;
                    subFrame.WidgetFrame.MinHeight = SkewedWidgetList[i].WidgetMinHeight;
                    // Only the first matching entry is handled; the remaining frames then move up
                    // into the freed positions.
                    SkewedWidgetList.RemoveAt(i);
                    ReArrangeSkewedWidgets();
                    break;
                }
            }
        }
    }
}
