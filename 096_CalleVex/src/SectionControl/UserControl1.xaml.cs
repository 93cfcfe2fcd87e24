/*
 * A playback bar that joins a time slider with a trim-section canvas and forwards trimming and
 * seeking to ParentWindow. CurTime, StartTime and EndTime each raise a bubbling routed event on
 * every assignment, even when the value does not change. SetStartTime and SetEndTime store the
 * time first, so the event fires before the parent is told. Slider drags record the value at drag
 * start, then turn the pixel offset into a new position that either goes to the main window or is
 * written straight to the video. ParentWindow must be assigned before any of these forwarding
 * methods or drag handlers run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System;
using System.Windows.Input;

namespace SectionControl
{
    /// <summary>
    /// UserControl1.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        /// <summary>
        /// Holds the last flag passed to ShowSection and is only written there.
        /// </summary>
        private bool bShow;

        // 부모 윈도우 까지 연결하도록
        public CalleVex.Widget.VideoEditor.Pannels.PlayerControl ParentWindow;

        //이곗값의 지정 방법
        private double curtime;
        /// <summary>
        /// Backing fields for the trim times; write through the properties so the change events
        /// fire.
        /// </summary>
        private double starttime;
        private double endtime;

        //마우스 드래그로 이동할때 이전 값 저장용
        private double m_dOld;

        //현재 시간
        public double CurTime
        {
            get
            {
                return curtime;
            }
            set
            {
                // The value is stored before the event is raised, so handlers that read CurTime
                // get the new value.
                curtime = value;
                //변경되면 이벤트 발생시킴
                RoutedEventArgs newArgs = new RoutedEventArgs(CurTimeChangedEvent);
                this.RaiseEvent(newArgs);
            }
        }

        //시작 트림의 시간
        public double StartTime
        {
            get
            {
                return starttime;
            }
            set
            {
                starttime = value;
                //변경되면 이벤트 발생시킴
                RoutedEventArgs newArgs = new RoutedEventArgs(StartTimeChangedEvent);
                this.RaiseEvent(newArgs);
            }
        }

        //끝나는 시간
        public double EndTime
        {
            get
            {
                return endtime;
            }
            set
            {
                endtime = value;
                //변경되면 이벤트 발생시킴
                RoutedEventArgs newArgs = new RoutedEventArgs(EndTimeChangedEvent);
                this.RaiseEvent(newArgs);
            }
        }


        //현재 시간 이벤트 ID
        public static readonly RoutedEvent CurTimeChangedEvent =
            EventManager.RegisterRoutedEvent("CurTimeChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UserControl1));

        //현재 시간 핸들러
        public event RoutedEventHandler CurTimeChanged
        {
            // Goes through AddHandler, so handlers on ancestor elements also receive the bubbled
            // event.
            add { this.AddHandler(CurTimeChangedEvent, value); }
            remove { this.RemoveHandler(CurTimeChangedEvent, value); }
        }


        //시작 시간 이벤트 ID
        public static readonly RoutedEvent StartTimeChangedEvent =
            EventManager.RegisterRoutedEvent("StartTimeChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UserControl1));

        //시작 시간 핸들러
        public event RoutedEventHandler StartTimeChanged
        {
            add { this.AddHandler(StartTimeChangedEvent, value); }
            remove { this.RemoveHandler(StartTimeChangedEvent, value); }
        }


        //끝 시간 이벤트 ID
        public static readonly RoutedEvent EndTimeChangedEvent =
            EventManager.RegisterRoutedEvent("EndTimeChanged",
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(UserControl1));

        //끝 시간 핸들러
        public event RoutedEventHandler EndTimeChanged
        {
            add { this.AddHandler(EndTimeChangedEvent, value); }
            remove { this.RemoveHandler(EndTimeChangedEvent, value); }
        }

        public UserControl1()
        {
            // The XAML-created sectioncanvas field exists only after this call, so linking it back
            // to this control must follow.
            InitializeComponent();

            //섹션 캔버스 설정
            sectioncanvas.ParentCtrl = this;
        }


        //섹션 표시 상태 설정
        public void ShowSection(bool bSectionShow)
        {
            bShow = bSectionShow;
            // Marks are redrawn only when shown; hiding uses Collapsed, which also frees the
            // layout space.
            if(bShow)
            {
                //트림의 표시
                sectioncanvas.Visibility = Visibility.Visible;
                //사각형 다시 그리기
                sectioncanvas.SetRectMark();
            }
            else
            {
                //트림 표시 없애기
                sectioncanvas.Visibility = Visibility.Collapsed;
            }
        }


        //트릭바의 슬라이딩 처리
        private void TimeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Runs on any slider value change, including ones made in code, so CurTimeChanged
            // fires for those too.
            CurTime = sliderPlay.Value;
        }


        //시작점을 지정한 경우의 처리
        public void SetStartTime(double dNewStartTime)
        {
            StartTime = dNewStartTime;
            // The true flag marks the start point; SetEndTime passes false for the end point.
            ParentWindow.SetTrimmingPosition(StartTime, true);
        }


        //끝점 지정한 경우의 처리
        public void SetEndTime(double dNewEndTime)
        {
            EndTime = dNewEndTime;
            ParentWindow.SetTrimmingPosition(EndTime, false);
        }

        //트리밍 계산 시작 하기
        public void SetTrimming(bool bSet)
        {
            // Just forwards the flag to ParentWindow.
            ParentWindow.SetTrimming(bSet);
        }


        //자투리 표시 지우기
        public void ClearSection()
        {
            //섹션 표시를 지운다
            sectioncanvas.ClearSection();
        }

        //섹션 표시의 설명문 설정
        public void SetTooltipText(string strTip, bool bLeft)
        {
            // True routes the text to the left section's tooltip, false to the right one.
            if (bLeft)
            {
                sectioncanvas.SetLeftTooltipContent(strTip);
            }
            else
            {
                sectioncanvas.SetRightTooltipContent(strTip);
            }
        }

        /// <summary>
        /// 트림바 드래그 처리
        /// </summary>
        private void TimeSlider_DragStarted(object sender, DragStartedEventArgs e)
        {
           
             // Base value that DragCompleted adds the dragged distance to.
             m_dOld = sliderPlay.Value;
           
            ParentWindow.MainWindow.SetThumbDragStart();
            
          
        }
        private void TimeSlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Chooses where the result goes: to the main window when the timeline check passes,
            // otherwise directly into the video's MediaPosition.
            if (ParentWindow.CheckTimeLineClip())
            {
                double pos = e.HorizontalChange;
                // Pixel offset scaled to slider units: with Maximum 60000, ActualWidth 600 and a
                // 50-pixel drag, newPos is 5000, and with m_dOld 12000 the result is 17000. If
                // ActualWidth is 0, the ratio is infinite or NaN and Convert.ToInt64 throws
                // OverflowException.
                double newPos = (double)(sliderPlay.Maximum) * ((double)pos / (double)sliderPlay.ActualWidth);
                long NewPos = Convert.ToInt64(newPos + m_dOld);

                ParentWindow.MainWindow.SetThumbDragCompleteByPlayControl(NewPos);
            }
            else
            {
                double pos = e.HorizontalChange;
                double newPos = (double)(sliderPlay.Maximum) * ((double)pos / (double)sliderPlay.ActualWidth);
                long NewPos = Convert.ToInt64(newPos + m_dOld);
                // The position is scaled by 10000 before it is assigned, so 17000 becomes
                // 170000000. This branch also clears the main window's drag flag itself.
                ParentWindow.MainWindow.video.MediaPosition = NewPos * 10000;
                ParentWindow.MainWindow.m_bThumbDrag = false;
            }
        }

        private void sliderPlay_MouseEnter(object sender, MouseEventArgs e)
        {
          
        }

        private void sliderPlay_MouseLeave(object sender, MouseEventArgs e)
        {
            
        }
    }
}
