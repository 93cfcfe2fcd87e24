/*
 * Shows a bound collection as a row of covers: the selected cover sits in the centre, and up to
 * two neighbours on each side are placed, scaled and layered from five slot settings. init wraps
 * each item in a ContentControl with a scale-then-translate transform and adds it to
 * RootDirectPanel and ItemList. Each SelectedIndex change runs SetSelectionItem, which builds a
 * 300 ms storyboard moving every cover within three places of the selection. The PositionIndex and
 * ScaleSize properties copy their values into the arrays that storyboard reads. The isLoad flag
 * holds back rebuilding and animation until loading or init has finished.
 */
using Kies.Interface.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Kies.Plugin.StoreLib.Controls
{
    public partial class CoverFlow02 : UserControl
    {
        /// <summary>
        /// Covers in ItemsSource order, reached through the lazily created ItemList property.
        /// </summary>
        List<ContentControl> item_list;
        /// <summary>
        /// Written at the end of SetSelectionItem with the SelectedIndex just animated to.
        /// </summary>
        int preCount = 0;
        /// <summary>
        /// Number of covers built by the last init; reset to 0 while a rebuild runs.
        /// </summary>
        int total_Count = 0;
        /// <summary>
        /// False from the start of init until its covers are built; while false,
        /// SetSelectionItemByIndex does nothing and ItemsSource changes do not rebuild.
        /// </summary>
        bool isLoad = false;
        /// <summary>
        /// Per-slot scale, where slot 2 is the selected cover, slots 0 and 1 are two and one places
        /// to its left, and slots 3 and 4 are one and two places to its right; ScaleSizeS fills
        /// slots 0 and 4, ScaleSizeM fills 1 and 3, ScaleSizeL fills 2.
        /// </summary>
        double[] _scaleSize = new double[5];
        /// <summary>
        /// Per-slot layer order: the selected cover on top at 3, its direct neighbours at 2, the
        /// outer pair at 1; covers three places away are set to 0 in SetSelectionItem.
        /// </summary>
        int[] zindexSize = new int[] { 1, 2, 3, 2, 1 };
        /// <summary>
        /// Per-slot X offsets, filled from PositionIndexA to PositionIndexE for slots 0 to 4.
        /// </summary>
        int[] _positionSize = new int[5];

        public CoverFlow02()
        {
            InitializeComponent();
            // The first build happens here, because an ItemsSource set before loading is ignored
            // while isLoad is false.
            this.Loaded += new RoutedEventHandler(MainControl_Loaded);
        }

        /// <summary>
        /// Discards every cover and rebuilds them from ItemsSource, placing them directly for
        /// selection 0 and then animating to it. Covers 0, 1 and 2 start at the centre, first-right
        /// and second-right positions; every later cover starts hidden at the second-right
        /// position. If ItemsSource is null the control ends up empty with isLoad false.
        /// </summary>
        public void init()
        {
            ItemList.Clear();
            RootDirectPanel.Children.Clear();

            int i = 0;
            // Cleared before building, so selection changes that arrive during the rebuild are
            // ignored instead of animating half-built lists.
            isLoad = false;
            total_Count = 0;
            preCount = 0;
            if (ItemsSource != null)
            {
                foreach (var item in ItemsSource)
                {
                    ContentControl cc = new ContentControl() { Content = item };
                    cc.ContentTemplate = ItemTemplate;
                    //使用动画必须设置，否则没动画效果。效果为从左到右
                    cc.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                    //RenderTransform是UI的一个相关属性，例如Rotate
                    //使用了TransformGroup是为了可以使用两种变换效果（Scale和X的变化）
                    TransformGroup tfg = new TransformGroup();
                    // The scale transform must stay child 0 and the translate transform child 1,
                    // because the property paths in SetSelectionItem address them by these
                    // positions.
                    ScaleTransform scaleTransform = new ScaleTransform();
                    TranslateTransform translationTransform = new TranslateTransform();
                    tfg.Children.Add(scaleTransform);
                    tfg.Children.Add(translationTransform);
                    // Scales about the point at half the width and 0.745 of the height, so covers
                    // grow and shrink around that point rather than the top-left corner.
                    cc.RenderTransformOrigin = new Point(0.5, 0.745);
                    cc.RenderTransform = tfg;

                    ItemList.Add(cc);
                    // Copied per iteration so each click handler keeps its own cover's index
                    // rather than the final value of i.
                    int nowindex = i;
                    if (i == 0)
                    {
                        // The first cover keeps the ScaleTransform default of 1 here; the
                        // storyboard started at the end of init then animates it to ScaleSize[2].
                        translationTransform.X = this.PositionIndexC;
                        Panel.SetZIndex(cc, 3);
                    }
                    else if (i == 1)
                    {
                        scaleTransform.ScaleX = this.ScaleSizeM;
                        scaleTransform.ScaleY = this.ScaleSizeM;
                        translationTransform.X = this.PositionIndexD;
                        Panel.SetZIndex(cc, 2);
                    }
                    else if (i == 2)
                    {
                        scaleTransform.ScaleX = this.ScaleSizeS;
                        scaleTransform.ScaleY = this.ScaleSizeS;
                        translationTransform.X = this.PositionIndexE;
                        Panel.SetZIndex(cc, 1);
                    }
                    else
                    {
                        // Scale and opacity 0 make these covers invisible until a storyboard
                        // brings them within two places of the selection and grows them in.
                        scaleTransform.ScaleX = 0;
                        scaleTransform.ScaleY = 0;
                        translationTransform.X = this.PositionIndexE;
                        cc.Opacity = 0;

                    }
                    // A click on a cover more than one place away first selects the neighbour next
                    // to it, waits 250 ms, then selects the clicked cover. For example, with
                    // SelectedIndex 2 and cover 5 clicked, 2 - 5 = -3 is below -1, so
                    // SelectedIndex becomes 4 and then 5. A cover one place away is selected
                    // directly, and clicking the selected cover changes nothing.
                    cc.MouseLeftButtonDown += (d, e) =>
                    {
                        if (this.SelectedIndex - nowindex < -1)
                        {
                            this.SelectedIndex = nowindex - 1;
                            Thread.Sleep(250);
                            this.SelectedIndex = nowindex;
                            return;
                        }
                        // Mirror case for covers more than one place to the left: SelectedIndex 5
                        // with cover 1 clicked gives 4, above 1, so the index goes to 2 and then
                        // 1.
                        if (this.SelectedIndex - nowindex > 1)
                        {
                            this.SelectedIndex = nowindex + 1;
                            Thread.Sleep(250);
                            this.SelectedIndex = nowindex;
                            return;
                        }
                        this.SelectedIndex = nowindex;
                    };

                    RootDirectPanel.Children.Add(cc);
                    i++;
                }
                // Only reached when ItemsSource is not null, so total_Count stays 0 for a null
                // source.
                total_Count = i;
                isLoad = true;
                // This must come after isLoad = true, because SetSelectionItemByIndex ignores
                // changes while isLoad is false. It is a change only if SelectedIndex was not
                // already 0. If it was, the selection is applied directly to the new covers.
                if (SelectedIndex == 0)
                {
                    SetSelectionItemByIndex(0);
                }
                else
                {
                    SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// isLoad is set again after init so that an ItemsSource assigned later still rebuilds,
        /// even when init found a null source and left isLoad false.
        /// </summary>
        private void MainControl_Loaded(object sender, RoutedEventArgs e)
        {
            init();
            isLoad = true;
        }

        /// <summary>
        /// Stepping left from 0 first sets SelectedIndex to -1. OnSelectedIndexChanged skips the
        /// animation for -1 but still raises SelectedIndexChanged. The clamp then sets 0 again,
        /// which animates and raises the event a second time.
        /// </summary>
        private void MoveLeftClick(object sender, RoutedEventArgs e)
        {
            this.SelectedIndex = this.SelectedIndex - 1;
            if (this.SelectedIndex < 0)
            {
                this.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Stepping right from the last cover sets SelectedIndex to ItemList.Count, which
        /// SetSelectionItemByIndex rejects as out of range; the clamp then sets Count - 1, which
        /// animates again.
        /// </summary>
        private void MoveRightClick(object sender, RoutedEventArgs e)
        {
            this.SelectedIndex = this.SelectedIndex + 1;
            if (this.SelectedIndex >= ItemList.Count)
            {
                this.SelectedIndex = ItemList.Count - 1;
            }
        }

        /// <summary>
        /// Changing the source rebuilds every cover and resets the selection to 0.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
           DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(CoverFlow02),
               new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnItemsSourceChanged)));

        /// <summary>
        /// Rebuilds only after the first load; before that, the Loaded handler builds from whatever
        /// value is current at that moment.
        /// </summary>
        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (((CoverFlow02)d).isLoad)
            {
                ((CoverFlow02)d).init();
            }
        }



        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }



        /// <summary>
        /// Becomes the storyboard SpeedRatio, so 2.0 makes the 300 ms key frames finish in 150 ms.
        /// It is read each time a storyboard is built, so a change takes effect at the next
        /// selection; the change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty SpeedProperty =
            DependencyProperty.Register("Speed", typeof(Double),
                typeof(CoverFlow02), new FrameworkPropertyMetadata(1.0, OnSpeedChanged));

        private static void OnSpeedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        public Double Speed
        {
            get { return (Double)GetValue(SpeedProperty); }
            set { SetValue(SpeedProperty, value); }
        }



        /// <summary>
        /// Read only by init, so changing it restyles covers only at the next rebuild.
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public static readonly DependencyProperty ItemTemplateProperty =
            DependencyProperty.Register("ItemTemplate",
            typeof(DataTemplate), typeof(CoverFlow02),
            new FrameworkPropertyMetadata((DataTemplate)null,
                 new PropertyChangedCallback(OnItemTemplateChanged)));


        private static void OnItemTemplateChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {

            ((CoverFlow02)d).OnItemTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue);
        }
        /// <summary>
        /// Called with the old and new templates on every change; it does nothing in this class, so
        /// any reaction must come from an override.
        /// </summary>
        protected virtual void OnItemTemplateChanged(DataTemplate oldItemTemplate, DataTemplate newItemTemplate)
        {
        }



        /// <summary>
        /// Set by SetSelectionItem to the Content of the selected cover, which is the ItemsSource
        /// item itself.
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem",
                typeof(object), typeof(CoverFlow02),
                new FrameworkPropertyMetadata((object)null,
                    new PropertyChangedCallback(OnSelectedItemChanged)));

        /// <summary>
        /// Raises SelectItemChanged with the old and new items, but only when the new item is not
        /// null, so clearing the selection raises nothing.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            CoverFlow02 control = (CoverFlow02)obj;
            RoutedPropertyChangedEventArgs<object> e =
                new RoutedPropertyChangedEventArgs<object>(
                    args.OldValue, args.NewValue, CoverFlow02.SelectItemChangeEvent);

            if (e.NewValue != null)
            {
                control.OnSelectItemChanged(e);
            }


        }

        private static void OnSelectItemChanged(DependencyObject obj,
            DependencyPropertyChangedEventArgs args)
        {
            CoverFlow02 control = (CoverFlow02)obj;
            RoutedPropertyChangedEventArgs<object> e =
                new RoutedPropertyChangedEventArgs<object>(
                    args.OldValue, args.NewValue, CoverFlow02.SelectItemChangeEvent);

            if (e.NewValue != null)
            {
                control.OnSelectItemChanged(e);
            }


        }

        /// <summary>
        /// Bubbling event raised through the instance OnSelectItemChanged whenever SelectedItem
        /// changes to a non-null value.
        /// </summary>
        public static readonly RoutedEvent SelectItemChangeEvent = EventManager.RegisterRoutedEvent(
               "SelectItemChanged",
               RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(CoverFlow02));

        public event RoutedPropertyChangedEventHandler<object> SelectItemChanged
        {
            add { AddHandler(SelectItemChangeEvent, value); }
            remove { RemoveHandler(SelectItemChangeEvent, value); }
        }

        void OnSelectItemChanged(RoutedPropertyChangedEventArgs<object> args)
        {
            RaiseEvent(args);
        }

        #region ScaleSize Property Area



        /// <summary>
        /// The default 0.0 matches the array's initial zero, so if this is left unset, covers in
        /// the outer slots shrink to nothing.
        /// </summary>
        public static readonly DependencyProperty ScaleSizeSProperty =
          DependencyProperty.Register("ScaleSizeS", typeof(Double),
          typeof(CoverFlow02), new FrameworkPropertyMetadata((Double)0.0, OnScaleSizeSChanged));

        /// <summary>
        /// Writes both outer slots, so the layout stays symmetric around the selection.
        /// </summary>
        private static void OnScaleSizeSChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var coverFlow02 = (d as CoverFlow02);
            if (coverFlow02 != null)
            {
                coverFlow02.ScaleSize[0] = (Double)e.NewValue;
                coverFlow02.ScaleSize[4] = (Double)e.NewValue;
            }
            else
            {
                KiesLogger.Log("[StoreLib][CoverFlow02][OnScaleSizeSChanged] coverFlow02 is null.");
            }
        }

        public Double ScaleSizeS
        {
            get { return (Double)GetValue(ScaleSizeSProperty); }
            set { SetValue(ScaleSizeSProperty, value); }
        }




        /// <summary>
        /// Scale of the two covers directly beside the selection; it also sets the starting scale
        /// of cover 1 in init.
        /// </summary>
        public static readonly DependencyProperty ScaleSizeMProperty =
        DependencyProperty.Register("ScaleSizeM", typeof(Double),
        typeof(CoverFlow02), new FrameworkPropertyMetadata((Double)0.0, OnScaleSizeMChanged));

        /// <summary>
        /// Writes slots 1 and 3, the direct neighbours on each side.
        /// </summary>
        private static void OnScaleSizeMChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var coverFlow02 = (d as CoverFlow02);
            if (coverFlow02 != null)
            {
                (d as CoverFlow02).ScaleSize[1] = (Double)e.NewValue;
                (d as CoverFlow02).ScaleSize[3] = (Double)e.NewValue;
            }
            else
            {
                KiesLogger.Log("[StoreLib][CoverFlow02][OnScaleSizeMChanged] coverFlow02 is null");
            }
        }

        public Double ScaleSizeM
        {
            get { return (Double)GetValue(ScaleSizeMProperty); }
            set { SetValue(ScaleSizeMProperty, value); }
        }




        /// <summary>
        /// Scale of the selected cover; init does not read it, so the first cover reaches it only
        /// through the storyboard.
        /// </summary>
        public static readonly DependencyProperty ScaleSizeLProperty =
        DependencyProperty.Register("ScaleSizeL", typeof(Double),
        typeof(CoverFlow02), new FrameworkPropertyMetadata((Double)0.0, OnScaleSizeLChanged));

        private static void OnScaleSizeLChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var coverFlow02 = (d as CoverFlow02);
            if (coverFlow02 != null)
            {
                (d as CoverFlow02).ScaleSize[2] = (Double)e.NewValue;
            }
            else
            {
                KiesLogger.Log("[StoreLib][CoverFlow02][OnScaleSizeLChanged] coverFlow02 is null");
            }
        }

        public Double ScaleSizeL
        {
            get { return (Double)GetValue(ScaleSizeLProperty); }
            set { SetValue(ScaleSizeLProperty, value); }
        }

        /// <summary>
        /// SetSelectionItem reads this array directly, so assigning a new array here replaces
        /// whatever the ScaleSize properties wrote.
        /// </summary>
        public double[] ScaleSize
        {
            get
            {
                return _scaleSize;
            }
            set
            {
                _scaleSize = value;
            }
        }

        #endregion

        #region PositionSize Property Area




        /// <summary>
        /// The default is -1, but change callbacks run only when a value differs from the previous
        /// one, so PositionSize[0] stays 0 until PositionIndexA is set to something other than -1.
        /// Slot 0's X is also where the cover three places left is parked while hidden.
        /// </summary>
        public static readonly DependencyProperty PositionIndexAProperty =
            DependencyProperty.Register("PositionIndexA", typeof(int),
            typeof(CoverFlow02), new FrameworkPropertyMetadata((int)-1, OnPositionIndexAChanged));

        private static void OnPositionIndexAChanged(DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var coverFlow02 = (d as CoverFlow02);
            if (coverFlow02 != null)
            {
                (d as CoverFlow02).PositionSize[0] = (int)e.NewValue;
            }
            else
            {
                KiesLogger.Log("[StoreLib][CoverFlow02] coverFlow02 is null");
            }
        }

        public int PositionIndexA
        {
            get { return (int)GetValue(PositionIndexAProperty); }
            set { SetValue(PositionIndexAProperty, value); }
        }



        /// <summary>
        /// X of the cover directly left of the selection.
        /// </summary>
        public static readonly DependencyProperty PositionIndexBProperty =
            DependencyProperty.Register("PositionIndexB", typeof(int),
            typeof(CoverFlow02), new FrameworkPropertyMetadata((int)0, OnPositionIndexBChanged));

        private static void OnPositionIndexBChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CoverFlow02)
            {
                (d as CoverFlow02).PositionSize[1] = (int)e.NewValue;
            }
        }

        public int PositionIndexB
        {
            get { return (int)GetValue(PositionIndexBProperty); }
            set { SetValue(PositionIndexBProperty, value); }
        }




        /// <summary>
        /// X of the selected cover; init places the first cover at this value directly, without
        /// going through PositionSize.
        /// </summary>
        public static readonly DependencyProperty PositionIndexCProperty =
            DependencyProperty.Register("PositionIndexC", typeof(int),
            typeof(CoverFlow02), new FrameworkPropertyMetadata((int)0, OnPositionIndexCChanged));

        private static void OnPositionIndexCChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CoverFlow02)
            {
                (d as CoverFlow02).PositionSize[2] = (int)e.NewValue;
            }
        }

        public int PositionIndexC
        {
            get { return (int)GetValue(PositionIndexCProperty); }
            set { SetValue(PositionIndexCProperty, value); }
        }



        /// <summary>
        /// X of the cover directly right of the selection; init places cover 1 here.
        /// </summary>
        public static readonly DependencyProperty PositionIndexDProperty =
            DependencyProperty.Register("PositionIndexD", typeof(int),
            typeof(CoverFlow02), new FrameworkPropertyMetadata((int)0, OnPositionIndexDChanged));

        private static void OnPositionIndexDChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CoverFlow02)
            {
                (d as CoverFlow02).PositionSize[3] = (int)e.NewValue;
            }
        }

        public int PositionIndexD
        {
            get { return (int)GetValue(PositionIndexDProperty); }
            set { SetValue(PositionIndexDProperty, value); }
        }





        /// <summary>
        /// X of the second cover to the right. init also parks every hidden cover here, and
        /// SetSelectionItem parks the cover three places right here.
        /// </summary>
        public static readonly DependencyProperty PositionIndexEProperty =
           DependencyProperty.Register("PositionIndexE", typeof(int),
           typeof(CoverFlow02), new FrameworkPropertyMetadata((int)0, OnPositionIndexEChanged));

        private static void OnPositionIndexEChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is CoverFlow02)
            {
                (d as CoverFlow02).PositionSize[4] = (int)e.NewValue;
            }
        }

        public int PositionIndexE
        {
            get { return (int)GetValue(PositionIndexEProperty); }
            set { SetValue(PositionIndexEProperty, value); }
        }

        /// <summary>
        /// SetSelectionItem reads this array directly; assigning a new array bypasses the
        /// PositionIndex properties.
        /// </summary>
        public int[] PositionSize
        {
            get
            {
                return _positionSize;
            }
            set
            {
                _positionSize = value;
            }
        }
        #endregion

        #region Selection
        /// <summary>
        /// The default of -1 means no selection. Every change goes through OnSelectedIndexChanged,
        /// and setting it may re-enter that callback when SetSelectionItem clamps the value.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return (int)GetValue(SelectedIndexProperty);
            }
            set { SetValue(SelectedIndexProperty, value); }
        }


        public static readonly RoutedEvent SelectedIndexChangedEvent = EventManager.RegisterRoutedEvent(
               "SelectedIndexChanged",
               RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<int>), typeof(CoverFlow02));


        public static readonly DependencyProperty SelectedIndexProperty =
             DependencyProperty.Register("SelectedIndex", typeof(int),
                 typeof(CoverFlow02), new FrameworkPropertyMetadata((int)-1,
                     new PropertyChangedCallback(OnSelectedIndexChanged)));

        /// <summary>
        /// Animates for any new value other than -1, but raises SelectedIndexChanged for every
        /// change, including -1 and out-of-range values that SetSelectionItemByIndex then rejects.
        /// </summary>
        private static void OnSelectedIndexChanged(DependencyObject obj,
           DependencyPropertyChangedEventArgs args)
        {
            CoverFlow02 control = (CoverFlow02)obj;
            if ((int)args.NewValue != (int)args.OldValue && (int)args.NewValue != -1)
            {
                control.SetSelectionItemByIndex((int)args.NewValue);
            }
            control.OnSelectedIndexChanged(new RoutedPropertyChangedEventArgs<int>(
                (int)args.OldValue, (int)args.NewValue, CoverFlow02.SelectedIndexChangedEvent));

        }

        /// <summary>
        /// Starts the layout animation for the current SelectedIndex only when isLoad is true and
        /// the index lies within ItemList; otherwise the call does nothing.
        /// </summary>
        void SetSelectionItemByIndex(int index)
        {
            if (isLoad && SelectedIndex >= 0 && SelectedIndex < ItemList.Count)
            {
                SetSelectionItem(ItemList[SelectedIndex]);
            }
        }

        public event RoutedPropertyChangedEventHandler<int> SelectedIndexChanged
        {
            add { AddHandler(SelectedIndexChangedEvent, value); }
            remove { RemoveHandler(SelectedIndexChangedEvent, value); }
        }

        void OnSelectedIndexChanged(RoutedPropertyChangedEventArgs<int> args)
        {
            RaiseEvent(args);
        }


        /// <summary>
        /// Created on first access; init clears and refills it so that each index matches the same
        /// cover in RootDirectPanel.
        /// </summary>
        public List<ContentControl> ItemList
        {
            get
            {
                if (item_list == null)
                {
                    item_list = new List<ContentControl>();
                }
                return item_list;
            }
        }

        /// <summary>
        /// Clamps SelectedIndex into range, which re-enters OnSelectedIndexChanged when the value
        /// changes. It then updates the arrow buttons and SelectedItem and builds one storyboard
        /// for the covers from SelectedIndex - 3 to SelectedIndex + 3. Covers further away are not
        /// touched and keep the values an earlier storyboard held.
        /// </summary>
        void SetSelectionItem(ContentControl ci)
        {
            if (SelectedIndex < 0) { SelectedIndex = 0; }
            if (SelectedIndex >= ItemList.Count) { SelectedIndex = ItemList.Count - 1; }

            // With a single cover, both buttons keep their existing state. The last-cover test
            // uses RootDirectPanel.Children.Count, which init keeps equal to ItemList.Count.
            if (ItemList.Count > 1)
            {
                if (SelectedIndex == 0)
                {
                    btn_Left.IsEnabled = false;
                    btn_Right.IsEnabled = true;
                }
                else if (SelectedIndex == RootDirectPanel.Children.Count - 1)
                {
                    btn_Right.IsEnabled = false;
                    btn_Left.IsEnabled = true;
                }
                else
                {
                    btn_Left.IsEnabled = true;
                    btn_Right.IsEnabled = true;
                }
            }

            // Last cover index to place in a slot. For example, SelectedIndex 8 with 10 covers
            // gives 10, clamped to 9, so only slots 0 to 3 receive covers.
            int neer = SelectedIndex + 2;
            if (neer >= ItemList.Count) { neer = ItemList.Count - 1; }
            // Setting this raises SelectItemChanged through OnSelectedItemChanged when the content
            // is not null.
            SelectedItem = ItemList.ElementAt<ContentControl>(SelectedIndex).Content;

            Storyboard storyBoard = new Storyboard();
            // HoldEnd keeps each cover at its final values after the 300 ms, and the next
            // storyboard starts from those held values.
            storyBoard.FillBehavior = System.Windows.Media.Animation.FillBehavior.HoldEnd;
            storyBoard.SpeedRatio = Speed;


            // The cover three places left is folded to scale and opacity 0 at slot 0's X, so it
            // can grow back into slot 0 when the selection moves one place left.
            if (SelectedIndex - 3 >= 0)
            {
                DoubleAnimationUsingKeyFrames translationAnimation = new DoubleAnimationUsingKeyFrames();
                // Children[1] is the TranslateTransform and Children[0] the ScaleTransform, as
                // built in init.
                Storyboard.SetTargetProperty(translationAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
                SplineDoubleKeyFrame translationAnimationSKeyFrame = new SplineDoubleKeyFrame();
                translationAnimationSKeyFrame.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                translationAnimationSKeyFrame.Value = this.PositionSize[0];
                translationAnimation.KeyFrames.Add(translationAnimationSKeyFrame);
                storyBoard.Children.Add(translationAnimation);
                Storyboard.SetTarget(translationAnimation, ItemList.ElementAt<ContentControl>(SelectedIndex - 3));

                DoubleAnimationUsingKeyFrames translationxAnimation = new DoubleAnimationUsingKeyFrames();
                Storyboard.SetTargetProperty(translationxAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
                SplineDoubleKeyFrame translationxAnimationSKeyFrame = new SplineDoubleKeyFrame();
                translationxAnimationSKeyFrame.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                translationxAnimationSKeyFrame.Value = 0;
                translationxAnimation.KeyFrames.Add(translationxAnimationSKeyFrame);
                storyBoard.Children.Add(translationxAnimation);
                Storyboard.SetTarget(translationxAnimation, ItemList.ElementAt<ContentControl>(SelectedIndex - 3));

                DoubleAnimationUsingKeyFrames translationyAnimation = new DoubleAnimationUsingKeyFrames();
                Storyboard.SetTargetProperty(translationyAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
                SplineDoubleKeyFrame translationyAnimationSkeyframe = new SplineDoubleKeyFrame();
                translationyAnimationSkeyframe.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                translationyAnimationSkeyframe.Value = 0;
                translationyAnimation.KeyFrames.Add(translationyAnimationSkeyframe);
                storyBoard.Children.Add(translationyAnimation);
                Storyboard.SetTarget(translationyAnimation, ItemList.ElementAt<ContentControl>(SelectedIndex - 3));

                DoubleAnimationUsingKeyFrames translationOAnimation = new DoubleAnimationUsingKeyFrames();
                Storyboard.SetTargetProperty(translationOAnimation, new PropertyPath("(UIElement.Opacity)"));
                SplineDoubleKeyFrame translationOAnimationSkeyframe = new SplineDoubleKeyFrame();
                translationOAnimationSkeyframe.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                translationOAnimationSkeyframe.Value = 0;
                translationOAnimation.KeyFrames.Add(translationOAnimationSkeyframe);
                storyBoard.Children.Add(translationOAnimation);
                Storyboard.SetTarget(translationOAnimation, ItemList.ElementAt<ContentControl>(SelectedIndex - 3));

                // Z-index is set directly rather than animated, so the layer order changes at once
                // while positions take 300 ms.
                Panel.SetZIndex(ItemList.ElementAt<ContentControl>(SelectedIndex - 3), 0);

            }

            // Walks cover indices from SelectedIndex - 2 to neer while nowper counts slots from 0.
            // nowper also advances when a cover index is negative, which keeps slots aligned: with
            // SelectedIndex 1 and 10 covers, index -1 uses up slot 0, then covers 0 to 3 go to
            // slots 1 to 4.
            int nowindex = SelectedIndex - 2;
            int nowper = 0;
            while (nowindex <= neer)
            {
                if (nowindex >= 0)
                {
                    DoubleAnimationUsingKeyFrames translationAnimation = new DoubleAnimationUsingKeyFrames();
                    Storyboard.SetTargetProperty(translationAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
                    SplineDoubleKeyFrame translationAnimationSKeyFrame = new SplineDoubleKeyFrame();
                    translationAnimationSKeyFrame.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                    translationAnimationSKeyFrame.Value = PositionSize[nowper];
                    translationAnimation.KeyFrames.Add(translationAnimationSKeyFrame);
                    storyBoard.Children.Add(translationAnimation);
                    Storyboard.SetTarget(translationAnimation, ItemList.ElementAt<ContentControl>(nowindex));

                    DoubleAnimationUsingKeyFrames translationxAnimation = new DoubleAnimationUsingKeyFrames();
                    Storyboard.SetTargetProperty(translationxAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
                    SplineDoubleKeyFrame translationxAnimationSKeyFrame = new SplineDoubleKeyFrame();
                    translationxAnimationSKeyFrame.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                    translationxAnimationSKeyFrame.Value = ScaleSize[nowper];
                    translationxAnimation.KeyFrames.Add(translationxAnimationSKeyFrame);
                    storyBoard.Children.Add(translationxAnimation);
                    Storyboard.SetTarget(translationxAnimation, ItemList.ElementAt<ContentControl>(nowindex));

                    DoubleAnimationUsingKeyFrames translationyAnimation = new DoubleAnimationUsingKeyFrames();
                    Storyboard.SetTargetProperty(translationyAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
                    SplineDoubleKeyFrame translationyAnimationSkeyframe = new SplineDoubleKeyFrame();
                    translationyAnimationSkeyframe.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                    translationyAnimationSkeyframe.Value = ScaleSize[nowper];
                    translationyAnimation.KeyFrames.Add(translationyAnimationSkeyframe);
                    storyBoard.Children.Add(translationyAnimation);
                    Storyboard.SetTarget(translationyAnimation, ItemList.ElementAt<ContentControl>(nowindex));

                    DoubleAnimationUsingKeyFrames translationOAnimation = new DoubleAnimationUsingKeyFrames();
                    Storyboard.SetTargetProperty(translationOAnimation, new PropertyPath("(UIElement.Opacity)"));
                    SplineDoubleKeyFrame translationOAnimationSkeyframe = new SplineDoubleKeyFrame();
                    translationOAnimationSkeyframe.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                    // Opacity 1 brings back covers that init or an earlier storyboard hid.
                    translationOAnimationSkeyframe.Value = 1;
                    translationOAnimation.KeyFrames.Add(translationOAnimationSkeyframe);
                    storyBoard.Children.Add(translationOAnimation);
                    Storyboard.SetTarget(translationOAnimation, ItemList.ElementAt<ContentControl>(nowindex));

                    Panel.SetZIndex(ItemList.ElementAt<ContentControl>(nowindex), zindexSize[nowper]);
                }
                nowindex++;
                nowper++;
            }

            // Mirror of the left-hand case: the cover three places right is folded away at slot
            // 4's X so it can grow back in when the selection moves right.
            if (SelectedIndex + 3 < ItemList.Count)
            {
                DoubleAnimationUsingKeyFrames translationAnimation = new DoubleAnimationUsingKeyFrames();
                Storyboard.SetTargetProperty(translationAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[1].(TranslateTransform.X)"));
                SplineDoubleKeyFrame translationAnimationSKeyFrame = new SplineDoubleKeyFrame();
                translationAnimationSKeyFrame.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                translationAnimationSKeyFrame.Value = this.PositionSize[4];
                translationAnimation.KeyFrames.Add(translationAnimationSKeyFrame);
                storyBoard.Children.Add(translationAnimation);
                Storyboard.SetTarget(translationAnimation, ItemList.ElementAt<ContentControl>(SelectedIndex + 3));

                DoubleAnimationUsingKeyFrames translationxAnimation = new DoubleAnimationUsingKeyFrames();
                Storyboard.SetTargetProperty(translationxAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleX)"));
                SplineDoubleKeyFrame translationxAnimationSKeyFrame = new SplineDoubleKeyFrame();
                translationxAnimationSKeyFrame.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                translationxAnimationSKeyFrame.Value = 0;
                translationxAnimation.KeyFrames.Add(translationxAnimationSKeyFrame);
                storyBoard.Children.Add(translationxAnimation);
                Storyboard.SetTarget(translationxAnimation, ItemList.ElementAt<ContentControl>(SelectedIndex + 3));

                DoubleAnimationUsingKeyFrames translationyAnimation = new DoubleAnimationUsingKeyFrames();
                Storyboard.SetTargetProperty(translationyAnimation, new PropertyPath("(UIElement.RenderTransform).(TransformGroup.Children)[0].(ScaleTransform.ScaleY)"));
                SplineDoubleKeyFrame translationyAnimationSkeyframe = new SplineDoubleKeyFrame();
                translationyAnimationSkeyframe.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                translationyAnimationSkeyframe.Value = 0;
                translationyAnimation.KeyFrames.Add(translationyAnimationSkeyframe);
                storyBoard.Children.Add(translationyAnimation);
                Storyboard.SetTarget(translationyAnimation, ItemList.ElementAt<ContentControl>(SelectedIndex + 3));

                DoubleAnimationUsingKeyFrames translationOAnimation = new DoubleAnimationUsingKeyFrames();
                Storyboard.SetTargetProperty(translationOAnimation, new PropertyPath("(UIElement.Opacity)"));
                SplineDoubleKeyFrame translationOAnimationSkeyframe = new SplineDoubleKeyFrame();
                translationOAnimationSkeyframe.KeyTime = new TimeSpan(0, 0, 0, 0, 300);
                translationOAnimationSkeyframe.Value = 0;
                translationOAnimation.KeyFrames.Add(translationOAnimationSkeyframe);
                storyBoard.Children.Add(translationOAnimation);
                Storyboard.SetTarget(translationOAnimation, ItemList.ElementAt<ContentControl>(SelectedIndex + 3));

                Panel.SetZIndex(ItemList.ElementAt<ContentControl>(SelectedIndex + 3), 0);

            }

            // Each animation already has its own cover as target, so the storyboard needs no
            // explicit container here.
            storyBoard.Begin();
            // Recorded only after the storyboard has started.
            this.preCount = SelectedIndex;
        }
        #endregion
    }
}
