/*
 * Runs a rotating carousel over the items of LstNewAlbum, which sit on a canvas and move by
 * animating their position, size and z-order. On the first data-context change each item's
 * starting slot is recorded. The middle item is then selected and every item snaps back to its
 * slot. A dispatcher timer, the previous and next buttons, or a direct click change the selection.
 * The selection handler counts how many slots the ring must turn to bring the chosen item to the
 * middle, then plays keyframe animations one slot per step. A busy flag blocks input until the
 * transition completes, and hovering pauses the timer.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;

namespace StoreUI_ko_KR.Common
{
    public partial class MainPromotion : UserControl
    {
        public MainPromotion()
        {
            InitializeComponent();
            // Subscribing here, before Loaded, means a data context set early still triggers the
            // slot capture.
            LstNewAlbum.DataContextChanged += new DependencyPropertyChangedEventHandler(LstNewAlbum_DataContextChanged);
        }

        // LifeCycle Event
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Stops and drops the timer when the list leaves the tree, so ticks do not keep
            // changing the selection of an unloaded list.
            LstNewAlbum.Unloaded += delegate { UnloadTimer(); };
            // Removing before adding keeps a single subscription, since the constructor already
            // attached the same handler and Loaded can run more than once.
            LstNewAlbum.DataContextChanged -= new DependencyPropertyChangedEventHandler(LstNewAlbum_DataContextChanged);
            LstNewAlbum.DataContextChanged += new DependencyPropertyChangedEventHandler(LstNewAlbum_DataContextChanged);
            // On a reload after the slots were already captured, only the timer needs restarting;
            // the first start comes from the data-context handler instead.
            if (_Timer == null && _ArrangeInfo != null) LoadTimer();

            LstNewAlbum.SelectionChanged += new SelectionChangedEventHandler(LstNewAlbum_SelectionChanged);
            // Hovering over the carousel pauses automatic rotation, and leaving resumes it.
            LstNewAlbum.MouseEnter += delegate { if (_Timer != null) _Timer.Stop(); };
            LstNewAlbum.MouseLeave += delegate { if (_Timer != null) _Timer.Start(); };
            // Any mouse capture the list takes is released at once.
            LstNewAlbum.IsMouseCapturedChanged += delegate { Mouse.Capture(null); };
            BtnPrev.Click += new RoutedEventHandler(BtnPrev_Click);
            BtnNext.Click += new RoutedEventHandler(BtnNext_Click);
        }

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            LstNewAlbum.DataContextChanged -= new DependencyPropertyChangedEventHandler(LstNewAlbum_DataContextChanged);
            LstNewAlbum.SelectionChanged -= new SelectionChangedEventHandler(LstNewAlbum_SelectionChanged);
            BtnPrev.Click -= new RoutedEventHandler(BtnPrev_Click);
            BtnNext.Click -= new RoutedEventHandler(BtnNext_Click);
        }

        // 프로퍼티 설정
        public static readonly DependencyProperty MoveDirectionProperty = DependencyProperty.Register("MoveDirection", typeof(FlowDirection), typeof(MainPromotion), new PropertyMetadata(FlowDirection.LeftToRight));
        /// <summary>
        /// Time in milliseconds between automatic advances; the timer picks up a new value on its
        /// next tick.
        /// </summary>
        public static readonly DependencyProperty MoveTermProperty = DependencyProperty.Register("MoveTerm", typeof(double), typeof(MainPromotion), new PropertyMetadata(2000.0));
        /// <summary>
        /// Total time in milliseconds of one transition, shared equally among the slot steps it
        /// covers.
        /// </summary>
        public static readonly DependencyProperty MoveDurationProperty = DependencyProperty.Register("MoveDuration", typeof(double), typeof(MainPromotion), new PropertyMetadata(300.0));
        /// <summary>
        /// Acceleration and deceleration ratios are read only when the keyframe animations are
        /// first built, so later changes to them have no effect. WPF timelines require each ratio
        /// to lie between 0 and 1, with a sum no greater than 1.
        /// </summary>
        public static readonly DependencyProperty MoveAccelerationProperty = DependencyProperty.Register("MoveAcceleration", typeof(double), typeof(MainPromotion), new PropertyMetadata(0.0));
        public static readonly DependencyProperty MoveDecelerationProperty = DependencyProperty.Register("MoveDeceleration", typeof(double), typeof(MainPromotion), new PropertyMetadata(0.0));
        public System.Windows.FlowDirection MoveDirection
        {
            get { return (FlowDirection)GetValue(MoveDirectionProperty); }
            set { SetValue(MoveDirectionProperty, value); }
        }
        public double MoveTerm
        {
            get { return (double)GetValue(MoveTermProperty); }
            set { SetValue(MoveTermProperty, value); }
        }
        public double MoveDuration
        {
            get { return (double)GetValue(MoveDurationProperty); }
            set { SetValue(MoveDurationProperty, value); }
        }
        public double MoveAcceleration
        {
            get { return (double)GetValue(MoveAccelerationProperty); }
            set { SetValue(MoveAccelerationProperty, value); }
        }
        public double MoveDeceleration
        {
            get { return (double)GetValue(MoveDecelerationProperty); }
            set { SetValue(MoveDecelerationProperty, value); }
        }

        // Data Setting Event
        protected class ArrangeInfo { public double Top { get; set; } public double Left { get; set; } public double Width { get; set; } public double Height { get; set; } public int ZIndex { get; set; } }
        /// <summary>
        /// Builds ArrangeInfo records, one layout slot per item, only on the first call. Later
        /// calls reuse those slots, so the arrays stay sized to the first item count. Each item
        /// must itself be a ListBoxItem, or the cast gives null.
        /// </summary>
        private void LstNewAlbum_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_ArrangeInfo == null)
            {
                _ArrangeInfo = new ArrangeInfo[LstNewAlbum.Items.Count];
                for (int i = 0; i < LstNewAlbum.Items.Count; i++)
                {
                    ListBoxItem l_i = LstNewAlbum.Items[i] as ListBoxItem;
                    _ArrangeInfo[i] = new ArrangeInfo();
                    _ArrangeInfo[i].ZIndex = Panel.GetZIndex(l_i);
                    _ArrangeInfo[i].Top = Canvas.GetTop(l_i);
                    _ArrangeInfo[i].Left = Canvas.GetLeft(l_i);
                    _ArrangeInfo[i].Width = l_i.Width;
                    _ArrangeInfo[i].Height = l_i.Height;
                }
            }

            // _OldInfo maps each item index to the slot it currently occupies. DoAnimate rotates
            // this copy, while _ArrangeInfo keeps the original order for resets.
            _OldInfo = (ArrangeInfo[])_ArrangeInfo.Clone();
            // The middle item becomes selected, for example index 2 for 5 items and also index 2
            // for 4 items, matching the slot it was captured in.
            LstNewAlbum.SelectedIndex = _OldIndex = LstNewAlbum.Items.Count / 2;
            for (int i = 0; i < LstNewAlbum.Items.Count; i++)
            {
                ListBoxItem l_i = LstNewAlbum.Items[i] as ListBoxItem;
                // Zero-duration animations are used because a plain property assignment would be
                // masked by a value still held from an earlier transition's animation.
                l_i.BeginAnimation(Panel.ZIndexProperty, new Int32Animation(_OldInfo[i].ZIndex, TimeSpan.Zero));
                l_i.BeginAnimation(Canvas.TopProperty, new DoubleAnimation(_OldInfo[i].Top, TimeSpan.Zero));
                l_i.BeginAnimation(Canvas.LeftProperty, new DoubleAnimation(_OldInfo[i].Left, TimeSpan.Zero));
                l_i.BeginAnimation(FrameworkElement.WidthProperty, new DoubleAnimation(_OldInfo[i].Width, TimeSpan.Zero));
                l_i.BeginAnimation(FrameworkElement.HeightProperty, new DoubleAnimation(_OldInfo[i].Height, TimeSpan.Zero));
                l_i.Style = this.TryFindResource((i == _OldIndex) ? "SelectedStyle" : "DefaultStyle") as Style;
            }

            LoadTimer();
        }

        /// <summary>
        /// While a transition runs, the press is marked handled so a click cannot change the
        /// selection mid-animation.
        /// </summary>
        private void ListBoxItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (_Flag) e.Handled = true;
        }

        private void LstNewAlbum_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The timer pauses while a transition is set up and restarts at the end, unless the
            // mouse is over the list.
            if (_Timer != null) _Timer.Stop();
            if (LstNewAlbum.SelectedIndex > -1 && LstNewAlbum.SelectedIndex != _OldIndex)
            {
                // l_iHelpIndex[slot] gives the item index shown in that slot. The walk starts by
                // placing _OldIndex in the middle slot and steps both indices with wraparound. For
                // 5 items with _OldIndex 4, the result is [2,3,4,0,1].
                int[] l_iHelpIndex = new int[LstNewAlbum.Items.Count];
                int l_iTempOld = _OldIndex;
                int l_iTempNew = LstNewAlbum.Items.Count / 2;
                for (int i = 0; i < l_iHelpIndex.Length; i++)
                {
                    l_iHelpIndex[l_iTempNew] = l_iTempOld;
                    if (++l_iTempOld >= l_iHelpIndex.Length) l_iTempOld = 0;
                    if (++l_iTempNew >= l_iHelpIndex.Length) l_iTempNew = 0;
                }

                for (int i = 0; i < l_iHelpIndex.Length; i++)
                {
                    if (l_iHelpIndex[i] == LstNewAlbum.SelectedIndex)
                    {
                        // The slot distance from the middle gives the number and direction of
                        // steps. With [2,3,4,0,1] and item 0 selected, the item is found in slot
                        // 3, so cnt = 2 - 3 = -1. A positive value means the item is left of the
                        // middle.
                        DoAnimate(Math.Abs(l_iHelpIndex.Length / 2) - i);
                        break;
                    }
                }
            }
            if (_Timer != null && !LstNewAlbum.IsMouseOver) _Timer.Start();
        }

        private void BtnPrev_Click(object sender, RoutedEventArgs e)
        {
            if (LstNewAlbum.Items != null && LstNewAlbum.Items.Count > 0 && !_Flag)
            {
                // Wraps around, so stepping back from index 0 selects the last item.
                LstNewAlbum.SelectedIndex = (LstNewAlbum.SelectedIndex - 1 >= 0) ? LstNewAlbum.SelectedIndex - 1 : LstNewAlbum.Items.Count - 1;
            }
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            if (LstNewAlbum.Items != null && LstNewAlbum.Items.Count > 0 && !_Flag)
            {
                LstNewAlbum.SelectedIndex = (LstNewAlbum.SelectedIndex + 1 < LstNewAlbum.Items.Count) ? LstNewAlbum.SelectedIndex + 1 : 0;
            }
        }

        private ArrangeInfo[] _ArrangeInfo = null;
        private ArrangeInfo[] _OldInfo = null;
        private int _OldIndex = 0;
        private DispatcherTimer _Timer = null;
        private Int32AnimationUsingKeyFrames[] _AniZ = null;
        private DoubleAnimationUsingKeyFrames[] _AniT = null;
        private DoubleAnimationUsingKeyFrames[] _AniL = null;
        private DoubleAnimationUsingKeyFrames[] _AniW = null;
        private DoubleAnimationUsingKeyFrames[] _AniH = null;
        private bool _Flag = false;

        private void _Timer_Tick(object sender, EventArgs e)
        {
            if (LstNewAlbum.Items != null && LstNewAlbum.Items.Count > 0)
            {
                // LeftToRight advances to the next index, and any other direction steps back, both
                // with wraparound.
                if (MoveDirection == System.Windows.FlowDirection.LeftToRight)
                {
                    LstNewAlbum.SelectedIndex = (LstNewAlbum.SelectedIndex + 1 < LstNewAlbum.Items.Count) ? LstNewAlbum.SelectedIndex + 1 : 0;
                }
                else
                {
                    LstNewAlbum.SelectedIndex = (LstNewAlbum.SelectedIndex - 1 >= 0) ? LstNewAlbum.SelectedIndex - 1 : LstNewAlbum.Items.Count - 1;
                }
            }
            // The first tick arrives after the 100 ms startup interval, and from then on ticks
            // follow MoveTerm.
            if (_Timer.Interval != TimeSpan.FromMilliseconds(MoveTerm))
                _Timer.Interval = TimeSpan.FromMilliseconds(MoveTerm);
        }

        private void DoAnimate(int cnt)
        {
            // _Flag stays set until the completed handler below clears it, so the buttons and item
            // clicks are ignored in the meantime.
            _Flag = true;
            // The animation objects are created once and reused, so only one Completed handler is
            // ever attached.
            if (_AniZ == null)
            {
                _AniZ = new Int32AnimationUsingKeyFrames[LstNewAlbum.Items.Count];
                _AniT = new DoubleAnimationUsingKeyFrames[LstNewAlbum.Items.Count];
                _AniL = new DoubleAnimationUsingKeyFrames[LstNewAlbum.Items.Count];
                _AniW = new DoubleAnimationUsingKeyFrames[LstNewAlbum.Items.Count];
                _AniH = new DoubleAnimationUsingKeyFrames[LstNewAlbum.Items.Count];
                for (int i = 0; i < LstNewAlbum.Items.Count; i++)
                {
                    _AniZ[i] = new Int32AnimationUsingKeyFrames();   _AniZ[i].AccelerationRatio = MoveAcceleration;   _AniZ[i].DecelerationRatio = MoveDeceleration;
                    _AniT[i] = new DoubleAnimationUsingKeyFrames();  _AniT[i].AccelerationRatio = MoveAcceleration;  _AniT[i].DecelerationRatio = MoveDeceleration;
                    _AniL[i] = new DoubleAnimationUsingKeyFrames();  _AniL[i].AccelerationRatio = MoveAcceleration;  _AniL[i].DecelerationRatio = MoveDeceleration;
                    _AniW[i] = new DoubleAnimationUsingKeyFrames();  _AniW[i].AccelerationRatio = MoveAcceleration;  _AniW[i].DecelerationRatio = MoveDeceleration;
                    _AniH[i] = new DoubleAnimationUsingKeyFrames();  _AniH[i].AccelerationRatio = MoveAcceleration;  _AniH[i].DecelerationRatio = MoveDeceleration;
                }

                // Only the last item's z-order animation signals the end of a transition. All the
                // animations share the same final key time.
                _AniZ[LstNewAlbum.Items.Count - 1].Completed += (e, x) =>
                {
                    (LstNewAlbum.Items[LstNewAlbum.SelectedIndex] as ListBoxItem).Style = this.TryFindResource("SelectedStyle") as Style;
                    _Flag = false;
                };
            }
            for (int i = 0; i < LstNewAlbum.Items.Count; i++)
            {
                // Keyframes from the previous transition must be cleared, or each new transition
                // would replay the old steps first.
                _AniZ[i].KeyFrames.Clear();
                _AniT[i].KeyFrames.Clear();
                _AniL[i].KeyFrames.Clear();
                _AniW[i].KeyFrames.Clear();
                _AniH[i].KeyFrames.Clear();
            }

            for (int i = 0; i < Math.Abs(cnt); i++)
            {
                // Each step ends at an equal share of MoveDuration. With 300 ms and cnt = -2, the
                // keyframes fall at 150 ms and 300 ms.
                double duration = MoveDuration / Math.Abs(cnt) * (i + 1);
                // Rotating by one slot per step moves every item along the ring one position. With
                // cnt = 1, item j takes the slot that item j+1 held.
                SortArrayByIndex(_OldInfo, (cnt > 0) ? 1 : -1);
                for (int j = 0; j < LstNewAlbum.Items.Count; j++)
                {
                    _AniZ[j].KeyFrames.Add(new LinearInt32KeyFrame(_OldInfo[j].ZIndex, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(duration))));
                    _AniT[j].KeyFrames.Add(new LinearDoubleKeyFrame(_OldInfo[j].Top, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(duration))));
                    _AniL[j].KeyFrames.Add(new LinearDoubleKeyFrame(_OldInfo[j].Left, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(duration))));
                    _AniW[j].KeyFrames.Add(new LinearDoubleKeyFrame(_OldInfo[j].Width, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(duration))));
                    _AniH[j].KeyFrames.Add(new LinearDoubleKeyFrame(_OldInfo[j].Height, KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(duration))));
                }
            }

            for (int i = 0; i < LstNewAlbum.Items.Count; i++)
            {
                ListBoxItem l_i = LstNewAlbum.Items[i] as ListBoxItem;
                l_i.BeginAnimation(Panel.ZIndexProperty, _AniZ[i]);
                l_i.BeginAnimation(Canvas.TopProperty, _AniT[i]);
                l_i.BeginAnimation(Canvas.LeftProperty, _AniL[i]);
                l_i.BeginAnimation(FrameworkElement.WidthProperty, _AniW[i]);
                l_i.BeginAnimation(FrameworkElement.HeightProperty, _AniH[i]);
                // All items show the default style during motion, and the completed handler
                // restores the selected style afterwards.
                l_i.Style = this.TryFindResource("DefaultStyle") as Style;
            }
            // The newly selected item now occupies the middle slot, which the next selection
            // change relies on.
            _OldIndex = LstNewAlbum.SelectedIndex;
        }

        private void LoadTimer()
        {
            // Disposing of any earlier timer first ensures only one timer ever ticks.
            UnloadTimer();
            _Timer = new System.Windows.Threading.DispatcherTimer();
            _Timer.Interval = TimeSpan.FromMilliseconds(System.Convert.ToDouble(100));
            _Timer.Tick += new EventHandler(_Timer_Tick);
            _Timer.Start();
        }
        private void UnloadTimer()
        {
            if (_Timer != null)
            {
                _Timer.Stop();
                _Timer.Tick -= new EventHandler(_Timer_Tick);
            }
            _Timer = null;
        }
        /// <summary>
        /// Rotates the array left in place by idx positions, so the new element i is the old
        /// element i+idx, wrapping around. With length 5 and idx -1, normalized to 4, [a,b,c,d,e]
        /// becomes [e,a,b,c,d]. Nothing changes when idx is 0 or its magnitude is not smaller than
        /// the length.
        /// </summary>
        private void SortArrayByIndex(Array obj, int idx)
        {
            if (idx != 0 && Math.Abs(idx) < obj.Length)
            {
                // A copy is read from, because writing into obj while reading it would overwrite
                // elements that are still needed.
                Array objCopy = (Array)obj.Clone();

                if (idx < 0) idx += obj.Length;
                for (int i = 0; i < obj.Length; i++)
                {
                    obj.SetValue(objCopy.GetValue(idx), i);
                    if (++idx >= obj.Length) idx = 0;
                }
            }
        }
    }
}
