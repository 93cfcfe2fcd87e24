/*
 * Lets the user mark a section of a timeline by dragging two handle buttons across the canvas
 * canSplit, with rectMark stretched between them. Each handle drag turns its pixel position into a
 * percentage of the canvas width and passes it to the parent control as a start or end time. The
 * parent's trimming state is switched on while a handle's left button is held and off when it is
 * released. m_dLeft_right and m_dRight_left hold the inner edges of the two handles and keep them
 * from crossing. ParentCtrl must be set before the UI-ready handler runs, because ClearSection
 * writes to it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Input;

using CalleVex.Common.Resources;

namespace SectionControl
{
    /// <summary>
    /// SplitCanvas.xaml 的交互逻辑
    /// </summary>
    public partial class SplitCanvas : System.Windows.Controls.Canvas
    {
        /// <summary>
        /// Every handle drag and ClearSection call this parent, so it must be assigned before
        /// either runs.
        /// </summary>
        public UserControl1 parentctrl;
        
        /// <summary>
        /// Right edge of the left handle; the right handle may not move inside it.
        /// </summary>
        private Double m_dLeft_right;
        /// <summary>
        /// Left edge of the right handle; the left handle may not move past it.
        /// </summary>
        private Double m_dRight_left;
        

        /// <summary>
        /// Set while a drag of the marked section is in progress, so that mouse moves do not start
        /// a second drag.
        /// </summary>
        public Boolean bDragDrop;
        
        public SplitCanvas()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The tooltips must be created before ClearSection, which casts each handle's ToolTip and
        /// writes to its Content.
        /// </summary>
        private void On_UIReady(object sender, System.EventArgs e)
        {
            ToolTip tp = new ToolTip();
            tp.Content = Res.VEW_TOOLTIP_INSERT;
            btnSplitLeft.ToolTip = tp;

            ToolTip tp1 = new ToolTip();
            tp1.Content = Res.VEW_TOOLTIP_INSERT;
            btnSplitRight.ToolTip = tp1;

            ClearSection();
        }

        /// <summary>
        /// Write-only property that sets the public parentctrl field.
        /// </summary>
        public UserControl1 ParentCtrl
        {
            set { parentctrl = value; }
        }

        private void btnSplitLeft_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Point p = Mouse.GetPosition(canSplit);

                Point p1 = Mouse.GetPosition(btnSplitLeft);

                Double dMarkLeft = p.X;

                Double dMarkRight = Canvas.GetLeft(btnSplitRight);

                // The left handle moves only if its right edge stays left of the right handle and
                // its left edge stays at or above zero; otherwise it stays where it is.
                if (dMarkLeft + btnSplitLeft.Width < m_dRight_left)
                {
                    if (dMarkLeft >= 0)
                    {
                        Canvas.SetLeft(btnSplitLeft, dMarkLeft);
                        m_dLeft_right = dMarkLeft + btnSplitLeft.Width;

                        // Percentage of the canvas width: a 400-wide canvas with the handle at 100
                        // gives 25.
                        double dPos = dMarkLeft * 100 / canSplit.Width;
                        parentctrl.SetStartTime(dPos);

                        SetRectMark();

                    }
                    

                } 
            }
        }

        private void btnSplitRight_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Point p = Mouse.GetPosition(canSplit);

                Point p1 = Mouse.GetPosition(btnSplitRight);
                // The right handle is tracked by its right edge, so the end time covers the whole
                // marked span.
                Double dMarkRight = p.X + btnSplitRight.Width;

                Double dMarkLeft = Canvas.GetRight(btnSplitLeft);

                Double dWidth = canSplit.Width;

                // The right edge must stay past the left handle plus one handle width and must not
                // go beyond the canvas width.
                if (dMarkRight > m_dLeft_right + btnSplitRight.Width)
                {
                    if (dMarkRight <= dWidth)
                    {
                        Canvas.SetLeft(btnSplitRight, dMarkRight - btnSplitRight.Width);
                        m_dRight_left = dMarkRight - btnSplitRight.Width;


                        double dPos = dMarkRight * 100 / canSplit.Width;
                        parentctrl.SetEndTime(dPos);
                        SetRectMark();
                    }
                    
                }
            }
        }


        public void ClearSection()
        {
            // Puts the two handles at the two ends of the canvas and resets their stored inner
            // edges to match.
            m_dLeft_right = 0 + btnSplitLeft.Width;
            Canvas.SetLeft(btnSplitLeft, 0);
            parentctrl.StartTime = 0;

            m_dRight_left = canSplit.Width - btnSplitRight.Width;
            Canvas.SetLeft(btnSplitRight, m_dRight_left);
            parentctrl.EndTime = canSplit.Width;



            ToolTip tpLeft = (ToolTip)btnSplitLeft.ToolTip;

            ToolTip tpRight = (ToolTip)btnSplitRight.ToolTip;


            tpLeft.Content = Res.VEW_TOOLTIP_INSERT;
            tpRight.Content = Res.VEW_TOOLTIP_INSERT;
        }

        public void SetRectMark()
        {
            Double dLeft = Canvas.GetLeft(btnSplitLeft);

            Double dRight = Canvas.GetLeft(btnSplitRight);

            // The width runs from the left handle's left edge to the right handle's right edge:
            // with the left handle at 0, the right handle at 380 and a width of 20, it is 400.
            Double dMarkWidth = dRight + this.btnSplitRight.Width - dLeft;

            rectMark.Width= dMarkWidth;

            Canvas.SetLeft(rectMark,dLeft);

        }

        private void btnSplitLeft_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ToolTip tp=(ToolTip)btnSplitLeft.ToolTip;
            // Tells the parent that a trim is in progress until the matching button-up handler
            // clears it.
            parentctrl.SetTrimming(true);
        }

        private void btnSplitLeft_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            parentctrl.SetTrimming(false);
        }

        private void btnSplitRight_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            parentctrl.SetTrimming(true);
        }

        private void btnSplitRight_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            parentctrl.SetTrimming(false);
        }


        public void SetLeftTooltipContent(string strLeft)
        {
            ToolTip tp = (ToolTip)btnSplitLeft.ToolTip;
            tp.Content = strLeft;
        }



        public void SetRightTooltipContent(string strRight)
        {
            ToolTip tp = (ToolTip)btnSplitRight.ToolTip;
            tp.Content = strRight;
        }

        private void Border_MouseMove(object sender, MouseEventArgs e)
        {
            // DoDragDrop does not return until the drag ends, so the next move after a drag only
            // clears the flag and a new drag needs one more move.
            if (bDragDrop==false)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    bDragDrop = true;

                    // Starts a drag of the marked rectangle, with a fixed string as its data and
                    // all drop effects allowed.
                    DragDrop.DoDragDrop(rectMark, "Hellow", DragDropEffects.All);
                }
            }
            else
            { 
                bDragDrop=false;
            }
           
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button also clears the flag, so the next press can start a drag at
            // once.
            if (bDragDrop)
            {
                bDragDrop = false;
            }
        }
    }
}
