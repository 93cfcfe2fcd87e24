/*
 * Provides the settings and preview panel for a transition. It holds a duration slider, an
 * alignment combo and an animation checkbox, whose values are saved to and read back from a
 * per-user registry key. ShowWindow receives a transition ID and an image resource name, shows the
 * animated image and, when the checkbox is on, plays a preview built from the thumbnails of the
 * storyboard items on either side of the selected transition. Apply pushes the control values into
 * the picker's highlighted entry through main.Trans.SetProcess, saves them, updates main's default
 * duration and passes that entry to main.SetTrans.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using CalleVex.UI.Events;

#endregion

namespace CalleVex.Widget.VideoEditor.Pannels
{
    public partial class TransitionSetting : UserControl
    {
        private static bool _bTriggerExternalFileInUse;
        public bool bLbuttonDown;
        public Point CanvasPoint;
        private TransitionCtrl parent;

        /// <summary>
        /// ID last passed to ShowWindow, -1 until then; ShowWindow and the slider handler start
        /// previews only when it is set.
        /// </summary>
        private int m_nTransID = -1;
        private MovieBase main;

        public TransitionSetting ()
        {
            this.InitializeComponent ();
            CanvasPoint = new Point ();
        }

        public TransitionCtrl ParentCtrl
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// Setting Main also links ParentCtrl to main.Trans, so main must already hold its
        /// transition picker.
        /// </summary>
        public MovieBase Main
        {
            set
            {
                main = value;
                this.ParentCtrl = value.Trans;
            }
        }

        #region Buttons Events

        /// <summary>
        /// Apply is disabled before closing, so it stays disabled when the panel next appears until
        /// ShowWindow or a slider drag enables it.
        /// </summary>
        private void Button_Click_Close (object sender, RoutedEventArgs e)
        {
            ui_btnApply.IsEnabled = false;

            main.Close_Trans ();
            main.ShowFileBin ();
        }

        /// <summary>
        /// Returns early when the selected storyboard transition is the last one. SetProcess must
        /// run before GetCurrentKategoriData so that SetTrans receives the entry with the new
        /// alignment, time and show values.
        /// </summary>
        private void Button_Click_Apply (object sender, RoutedEventArgs e)
        {
            if (main.gridStroyBoard.m_CurrentSelectedTrans.IsLast)
            {
                return;
            }

            int time = (int) Trans_Time.Value;
            // An unselected combo (-1) is treated as alignment 0.
            int Alignment = AlignmentCombo.SelectedIndex == -1 ? 0 : AlignmentCombo.SelectedIndex;
            bool bApply = false;
            bool bShow = AniCheck.IsChecked.Value;

            main.Trans.SetProcess (Alignment, time, bShow, bApply);

            // The key is opened writable; if it is missing, the values still apply in memory but
            // are not saved.
            RegistryKey rk = Registry.CurrentUser.OpenSubKey ("SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget", true);
            if (rk != null)
            {
                rk.SetValue ("Transifion_Alignment", Alignment);
                rk.SetValue ("Setting_TransitionDuration", time);
                rk.SetValue ("Transifion_Show", bShow);
            }
            main.m_Setting.lTransitionDuration = time;

            string strMsg = CalleVex.Common.Resources.Res.VEW_APPLY_COMPLETE;
            WidgetEventAgent.MessageBoxPopup (this, strMsg);

            if (main.gridStroyBoard.m_CurrentSelectedTrans != null)
            {
                if (main.Trans.GetCurrentKategoriData () != null)
                {
                    main.SetTrans (main.gridStroyBoard.m_CurrentSelectedTrans, main.Trans.GetCurrentKategoriData ());
                }
            }
        }

        /// <summary>
        /// Pushes the current control values into the highlighted entry without saving or applying
        /// them.
        /// </summary>
        public void GetTransitionSetting ()
        {
            int time = (int) Trans_Time.Value;
            int Alignment = AlignmentCombo.SelectedIndex == -1 ? 0 : AlignmentCombo.SelectedIndex;
            bool bApply = false;
            bool bShow = AniCheck.IsChecked.Value;

            main.Trans.SetProcess (Alignment, time, bShow, bApply);
        }

        #endregion

        #region UIEvents

        /// <summary>
        /// Loads the saved values, then places the time label at 15 px per second, capped at 140;
        /// e.g. 4 s gives 60 and 10 s gives 140.
        /// </summary>
        private void On_UIReady (object sender, RoutedEventArgs e)
        {
            SetData ();
            string strTime = string.Format ("{0} sec", Trans_Time.Value);
            Text_Time.Text = strTime;
            double posTime = Trans_Time.Value * 15d;
            if (posTime > 140d)
            {
                posTime = 140d;
            }
            Canvas.SetLeft(Grid_Time, posTime);
            TransitionPreview.m_bRootine = true;
        }

        /// <summary>
        /// Defaults are alignment 0, 1 second and no animation, and each stored value replaces its
        /// default only when present. Reading the slider back after setting it shows the value as
        /// the slider holds it.
        /// </summary>
        public void SetData ()
        {
            int Alignment = 0;
            int time = 1;
            bool aniShow = false;

            RegistryKey rk = Registry.CurrentUser.OpenSubKey ("SOFTWARE\\Quavilor\\Kies\\Widgets\\CalleVex.Widget.VideoEditor.VideoEditorWidget");
            if (rk != null)
            {
                object obj;
                obj = rk.GetValue ("Transifion_Alignment");
                if (obj != null)
                {
                    Alignment = Convert.ToInt32 (obj);
                }

                obj = rk.GetValue ("Setting_TransitionDuration");
                if (obj != null)
                {
                    time = Convert.ToInt32 (obj);
                }

                obj = rk.GetValue ("Transifion_Show");
                if (obj != null)
                {
                    aniShow = Convert.ToBoolean (obj);
                }
            }
            AlignmentCombo.SelectedIndex = Alignment;
            AniCheck.IsChecked = aniShow;
            Trans_Time.Value = time;

            int sliderTime = (int) Trans_Time.Value;
            string strTime = string.Format ("{0} sec", sliderTime);
            Text_Time.Text = strTime;
            Text_Time.Text = strTime;
            double posTime = Trans_Time.Value * 15d;
            if (posTime > 140d)
            {
                posTime = 140d;
            }
            Canvas.SetLeft(Grid_Time, posTime);
        }

        /// <summary>
        /// With bApply true, the controls are first set from the arguments; otherwise they keep
        /// their state. The path is looked up as a bitmap in the Trans resources. When the box is
        /// ticked and nID is not -1, a preview plays between the items before and after the
        /// selected transition, but only if the following item's Trans is 0. Apply is enabled when
        /// nID differs from the selected transition's current ID.
        /// </summary>
        public void ShowWindow (int nID, string path, int Alignment, int time, bool bShow, bool bApply)
        {
            m_nTransID = nID;
            if (bApply)
            {
                AlignmentCombo.SelectedIndex = Alignment;
                AniCheck.IsChecked = bShow;
                Trans_Time.Value = time;
                int sliderTime = (int) Trans_Time.Value;
                string strTime = string.Format ("{0} sec", sliderTime);
                Text_Time.Text = strTime;
                double posTime = Trans_Time.Value * 15d;
                if (posTime > 140d)
                {
                    posTime = 140d;
                }
                Canvas.SetLeft(Grid_Time, posTime);
            }

            System.Drawing.Bitmap bmp = Trans.ResourceManager.GetObject (path) as System.Drawing.Bitmap;

            _bTriggerExternalFileInUse = !_bTriggerExternalFileInUse;

            animg.AnimatedBitmap = bmp;

            if (AniCheck.IsChecked == true)
            {
                if (m_nTransID != -1)
                {
                    ClipData curclip = main.gridStroyBoard.m_CurrentSelectedTrans;
                    int idx = main.gridStroyBoard.ThumbList2.Items.IndexOf (curclip);

                    // Requires the selected transition to have items at idx - 1 and idx + 1 in
                    // ThumbList2.
                    ClipData firstclip = main.gridStroyBoard.ThumbList2.Items[idx - 1] as ClipData;
                    ClipData nextclip = main.gridStroyBoard.ThumbList2.Items[idx + 1] as ClipData;
                    int nTime = (int) Trans_Time.Value;
                    if (nextclip.Trans == 0)
                    {
                        TransitionPreview.ShowTransitionPreview (firstclip.ThumbPath, nextclip.ThumbPath, m_nTransID, true, nTime);
                    }
                }
                else
                {
                    animg.Visibility = Visibility.Visible;
                    TransitionPreview.Visibility = Visibility.Hidden;
                }
            }

            // Runs after either branch, so the animated image is visible even when a preview was
            // started.
            animg.Visibility = Visibility.Visible;
            this.Visibility = Visibility.Visible;

            if (main.gridStroyBoard.m_CurrentSelectedTrans.nTransID != nID)
            {
                ui_btnApply.IsEnabled = true;
            }
        }

        /// <summary>
        /// Stops and collapses the animated image; ShowWindow makes it visible again.
        /// </summary>
        public void Clear ()
        {
            animg.StopAnimate ();
            animg.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stores the press offset from this control's Canvas position, in main's coordinates, for
        /// dragging the panel.
        /// </summary>
        private void StackPanel_PreviewMouseLeftButtonDown (object sender, MouseButtonEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                Point tmp = e.GetPosition (main);
                CanvasPoint.X = tmp.X - Canvas.GetLeft (this);
                CanvasPoint.Y = tmp.Y - Canvas.GetTop (this);
                bLbuttonDown = true;
            }
        }

        private void StackPanel_PreviewMouseLeftButtonUp (object sender, MouseButtonEventArgs e)
        {
            bLbuttonDown = false;
        }

        private void aimg_AnimatedBitmapChanged (object sender, RoutedPropertyChangedEventArgs<System.Drawing.Bitmap> e)
        {
        }

        /// <summary>
        /// Ticking the box plays the preview for the current neighbours and swaps the animated
        /// image for the preview; unticking swaps them back. This handler does not check
        /// m_nTransID.
        /// </summary>
        private void AniCheckBox_Click (object sender, RoutedEventArgs e)
        {
            CheckBox box = sender as CheckBox;

            if (box.IsChecked == true)
            {
                ClipData curclip = main.gridStroyBoard.m_CurrentSelectedTrans;
                int idx = main.gridStroyBoard.ThumbList2.Items.IndexOf (curclip);

                ClipData firstclip = main.gridStroyBoard.ThumbList2.Items[idx - 1] as ClipData;
                ClipData nextclip = main.gridStroyBoard.ThumbList2.Items[idx + 1] as ClipData;
                int nTime = (int) Trans_Time.Value;
                if (nextclip.Trans == 0)
                {
                    TransitionPreview.ShowTransitionPreview (firstclip.ThumbPath, nextclip.ThumbPath, m_nTransID, true, nTime);
                }

                TransitionPreview.Visibility = Visibility.Visible;
                animg.Visibility = Visibility.Hidden;
            }
            else
            {
                animg.Visibility = Visibility.Visible;
                TransitionPreview.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// The label and preview use the truncated whole-second value, e.g. 2.7 becomes 2. AniCheck
        /// is null-checked because the slider can raise this before every named element is
        /// assigned.
        /// </summary>
        private void TransTime_ValueChanged (object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            int nTime = (int) Trans_Time.Value;
            string strTime = string.Format ("{0} sec", nTime);
            Text_Time.Text = strTime;
            if (AniCheck != null)
            {
                if (AniCheck.IsChecked == true && m_nTransID != -1)
                {
                    ClipData curclip = main.gridStroyBoard.m_CurrentSelectedTrans;
                    int idx = main.gridStroyBoard.ThumbList2.Items.IndexOf (curclip);

                    ClipData firstclip = main.gridStroyBoard.ThumbList2.Items[idx - 1] as ClipData;
                    ClipData nextclip = main.gridStroyBoard.ThumbList2.Items[idx + 1] as ClipData;
                    if (nextclip.Trans == 0)
                    {
                        TransitionPreview.ShowTransitionPreview (firstclip.ThumbPath, nextclip.ThumbPath, m_nTransID, true, nTime);
                    }
                }
            }
        }

        /// <summary>
        /// While dragging, the label moves 13 px per second, capped at 130; e.g. 5 s gives 65 and
        /// 10 s gives 130. Any drag also enables Apply.
        /// </summary>
        private void TransTime_DragDelta (object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            double posTime = Trans_Time.Value * 13d;
            if (posTime > 130d)
            {
                posTime = 130d;
            }
            Canvas.SetLeft(Grid_Time, posTime);
            if (!ui_btnApply.IsEnabled)
            {
                ui_btnApply.IsEnabled = true;
            }

        }

        #endregion UIEvents
    }
}
