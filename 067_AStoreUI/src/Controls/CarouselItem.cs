/*
 * CarouselItem is a button that holds one product's display data as dependency properties for its
 * template to bind to, and shows its front face either as a flat Border or as a 3D rectangle
 * turned about the vertical axis. OnInitialized applies the template, which makes OnApplyTemplate
 * look up the two named parts. It then gives the 3D part a rotate-plus-translate transform group
 * and paints it with a cached VisualBrush of the border's content. Later changes to Angle turn
 * that rotation in place and swap which of the two faces is visible. Changes to CurrentView
 * cross-fade two category text blocks, and SellerMedalIconString is kept mapped onto the
 * SellerMedalIcon enum.
 */
namespace AStoreUI.Controls
{
    using global::AStoreUI.Common;
    using CalleVex.UI.Controls;
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using System.Windows.Media.Media3D;

    public class CarouselItem : Button
    {
        public static readonly DependencyProperty TitleProperty;
        public static readonly DependencyProperty ImageURIStringProperty;
        public static readonly DependencyProperty RatingProperty;
        public static readonly DependencyProperty CategoryProperty;
        public static readonly DependencyProperty PriceProperty;
        public static readonly DependencyProperty NormalPriceProperty;
        public static readonly DependencyProperty ImageUriProperty;
        public static readonly DependencyProperty orange_bg2Property;
        public static readonly DependencyProperty SellerProperty;
        public static readonly DependencyProperty DescriptionProperty;

        public static readonly DependencyProperty BuyUriProperty;
        public static readonly DependencyProperty FreeTrialUriProperty;
        public static readonly DependencyProperty WishListUriProperty;
        public static readonly DependencyProperty GetUriProperty;
        public static readonly DependencyProperty FreeYNProperty;
        public static readonly DependencyProperty SellerMedalIconProperty;
        public static readonly DependencyProperty SellerMedalIconStringProperty;
        public static readonly DependencyProperty AvailableDeviceProperty;
        public static readonly DependencyProperty BuyYNProperty;
        public static readonly DependencyProperty FreeTrialYNProperty;
        public static readonly DependencyProperty ViewDetailUriProperty;
        public static readonly DependencyProperty EventIconProperty;
        public static readonly DependencyProperty MedalIconProperty;
        public static readonly DependencyProperty RankProperty;

        /// <summary>
        /// Registers most of the data properties with empty metadata, so until a value is set their
        /// defaults are the type defaults: null for strings and Uris, 0 for Rating, false for the
        /// bool flags. Of these, only SellerMedalIconString gets a change callback.
        /// </summary>
        static CarouselItem()
        {
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            ImageURIStringProperty = DependencyProperty.Register("ImageURIString", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            RatingProperty = DependencyProperty.Register("Rating", typeof(int), typeof(CarouselItem), new PropertyMetadata());
            CategoryProperty = DependencyProperty.Register("Category", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            PriceProperty = DependencyProperty.Register("Price", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            NormalPriceProperty = DependencyProperty.Register("NormalPrice", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            ImageUriProperty = DependencyProperty.Register("ImageUri", typeof(Uri), typeof(CarouselItem), new PropertyMetadata());
            orange_bg2Property = DependencyProperty.Register("orange_bg2", typeof(CarouselItem), typeof(CarouselItem), new PropertyMetadata());
            SellerProperty = DependencyProperty.Register("Seller", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            BuyUriProperty = DependencyProperty.Register("BuyUri", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            FreeTrialUriProperty = DependencyProperty.Register("FreeTrial", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            WishListUriProperty = DependencyProperty.Register("WishListUriProperty", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            GetUriProperty = DependencyProperty.Register("GetUriProperty", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            FreeYNProperty = DependencyProperty.Register("FreeYNProperty", typeof(bool), typeof(CarouselItem), new PropertyMetadata());
            SellerMedalIconProperty = DependencyProperty.Register("SellerMedalIconProperty", typeof(MedalIconType), typeof(CarouselItem), new PropertyMetadata());
            // The callback translates the string into SellerMedalIcon, so a binding can supply
            // text and the enum follows it.
            SellerMedalIconStringProperty = DependencyProperty.Register("SellerMedalIconString", typeof(string), typeof(CarouselItem), new PropertyMetadata(SellerMedalIconStringChanged));
            AvailableDeviceProperty = DependencyProperty.Register("AvailableDeviceProperty", typeof(bool), typeof(CarouselItem), new PropertyMetadata());
            BuyYNProperty = DependencyProperty.Register("BuyYNProperty", typeof(bool), typeof(CarouselItem), new PropertyMetadata());
            ViewDetailUriProperty = DependencyProperty.Register("ViewDetailUri", typeof(string), typeof(CarouselItem), new PropertyMetadata());
            FreeTrialYNProperty = DependencyProperty.Register("FreeTrialYN", typeof(bool), typeof(CarouselItem), new PropertyMetadata());
            EventIconProperty = DependencyProperty.Register("EventIcon", typeof(Uri), typeof(CarouselItem), new PropertyMetadata());
            MedalIconProperty = DependencyProperty.Register("MedalIcon", typeof(Uri), typeof(CarouselItem), new PropertyMetadata());
            RankProperty = DependencyProperty.Register("Rank", typeof(string), typeof(CarouselItem), new PropertyMetadata());
        }


        /// <summary>
        /// Backing fields for the two template parts. They are assigned in OnApplyTemplate and stay
        /// null until the template is applied, or if a part is missing or has a different type.
        /// </summary>
        private Rectangle3D _vp3Front;
        private Border _bdrFrontWrapper;

        public Rectangle3D ui_vp3Front
        {
            get { return _vp3Front; }
            private set { _vp3Front = value; }
        }
        public System.Windows.Controls.Border ui_bdrFrontWrapper
        {
            get { return _bdrFrontWrapper; }
            private set { _bdrFrontWrapper = value; }
        }



        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Rotation in degrees about the Y axis. OnAngleChanged writes it into the 3D transform and
        /// reselects the visible face.
        /// </summary>
        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        /// <summary>
        /// Changing this only re-runs ApplyTemplate through OnIsSelectedChanged.
        /// </summary>
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public string Rank
        {
            get { return (string)GetValue(RankProperty); }
            set { SetValue(RankProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        
        public string ImageURIString
        {
            get { return (string)GetValue(ImageURIStringProperty); }
            set { SetValue(ImageURIStringProperty, value); }
        }

        public int Rating
        {
            get { return (int)GetValue(RatingProperty); }
            set { SetValue(RatingProperty, value); }
        }

        public string Category
        {
            get { return (string)GetValue(CategoryProperty); }
            set { SetValue(CategoryProperty, value); }
        }

        public string NormalPrice
        {
            get { return (string)GetValue(NormalPriceProperty); }
            set { SetValue(NormalPriceProperty, value); }
        }

        public string Price
        {
            get { return (string)GetValue(PriceProperty); }
            set { SetValue(PriceProperty, value); }
        }

        public Uri ImageUri
        {
            get { return (Uri)GetValue(ImageUriProperty); }
            set { SetValue(ImageUriProperty, value); }
        }

        public Uri EventIcon
        {
            get { return (Uri)GetValue(EventIconProperty); }
            set { SetValue(EventIconProperty, value); }
        }

        public Uri MedalIcon
        {
            get { return (Uri)GetValue(MedalIconProperty); }
            set { SetValue(MedalIconProperty, value); }
        }

        public string Seller
        {
            get { return (string)GetValue(SellerProperty); }
            set { SetValue(SellerProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public static readonly DependencyProperty TranWidthProperty = DependencyProperty.Register("TranWidth", typeof(double), typeof(CarouselItem), new PropertyMetadata());
        public double TranWidth
        {
            get { return (double)GetValue(TranWidthProperty); }
            set { SetValue(TranWidthProperty, value); }
        }

        public static readonly DependencyProperty TranHeightProperty = DependencyProperty.Register("TranHeight", typeof(double), typeof(CarouselItem), new PropertyMetadata());
        public double TranHeight
        {
            get { return (double)GetValue(TranHeightProperty); }
            set { SetValue(TranHeightProperty, value); }
        }

        /// <summary>
        /// These four have no CLR wrapper here, so they are read and written only through
        /// GetValue/SetValue or bindings.
        /// </summary>
        public static readonly DependencyProperty BackgroundWidthProperty = DependencyProperty.Register("BackgroundWidth", typeof(double), typeof(CarouselItem), new PropertyMetadata());
        public static readonly DependencyProperty BackgroundHeightProperty = DependencyProperty.Register("BackgroundHeight", typeof(double), typeof(CarouselItem), new PropertyMetadata());
        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight", typeof(double), typeof(CarouselItem), new PropertyMetadata());
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth", typeof(double), typeof(CarouselItem), new PropertyMetadata());

        public string BuyUri
        {
            get { return (string)GetValue(BuyUriProperty); }
            set { SetValue(BuyUriProperty, value); }
        }

        public string FreeTrialUri
        {
            get { return (string)GetValue(FreeTrialUriProperty); }
            set { SetValue(FreeTrialUriProperty, value); }
        }

        public string WishListUri
        {
            get { return (string)GetValue(WishListUriProperty); }
            set { SetValue(WishListUriProperty, value); }
        }

        public string GetUri
        {
            get { return (string)GetValue(GetUriProperty); }
            set { SetValue(GetUriProperty, value); }
        }

        public bool FreeYN
        {
            get { return (bool)GetValue(FreeYNProperty); }
            set { SetValue(FreeYNProperty, value); }
        }

        public MedalIconType SellerMedalIcon
        {
            get { return (MedalIconType)GetValue(SellerMedalIconProperty); }
            set { SetValue(SellerMedalIconProperty, value); }
        }

        public string SellerMedalIconString
        {
            get { return (string)GetValue(SellerMedalIconStringProperty); }
            set { SetValue(SellerMedalIconStringProperty, value); }
        }

        public bool AvailableDevice
        {
            get { return (bool)GetValue(AvailableDeviceProperty); }
            set { SetValue(AvailableDeviceProperty, value); }
        }

        public bool BuyYN
        {
            get { return (bool)GetValue(BuyYNProperty); }
            set { SetValue(BuyYNProperty, value); }
        }

        public bool FreeTrialYN
        {
            get { return (bool)GetValue(FreeTrialYNProperty); }
            set { SetValue(FreeTrialYNProperty, value); }
        }

        public string ViewDetailUri
        {
            get { return (string)GetValue(ViewDetailUriProperty); }
            set { SetValue(ViewDetailUriProperty, value); }
        }

        public CoverflowViewType CurrentView
        {
            get { return (CoverflowViewType)GetValue(CurrentViewProperty); }
            set { SetValue(CurrentViewProperty, value); }
        }


        /// <summary>
        /// Defaults to None. A change to None only triggers UpdateLayout, because neither animation
        /// branch matches it.
        /// </summary>
        public static readonly DependencyProperty CurrentViewProperty = DependencyProperty.Register(
          "CurrentView",
          typeof(CoverflowViewType),
          typeof(CarouselItem),
          new PropertyMetadata(CoverflowViewType.None, OnCurrentViewChanged)
        );

        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
         "IsSelected",
         typeof(bool),
         typeof(CarouselItem),
         new PropertyMetadata(false, OnIsSelectedChanged)
       );

        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
          "Source",
          typeof(ImageSource),
          typeof(CarouselItem),
          new PropertyMetadata()
        );

        /// <summary>
        /// ApplyTemplate builds the visual tree if it does not exist yet, which also resolves the
        /// template parts through OnApplyTemplate.
        /// </summary>
        public static void OnIsSelectedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            CarouselItem instance = target as CarouselItem;
            if (instance == null)
                return;
            instance.ApplyTemplate();
        }

        /// <summary>
        /// AffectsRender requests a re-render on every change, and OnAngleChanged pushes the value
        /// into the 3D rotation.
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register(
          "Angle",
          typeof(double),
          typeof(CarouselItem),
          new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsRender, OnAngleChanged)
        );

        /// <summary>
        /// Cross-fades ui_tbkCategory (carousel view) and ui_tbkCategory2 (thumbnail view) when the
        /// view switches. UpdateLayout runs first so the template's elements exist before they are
        /// looked up by name. Every animation uses FillBehavior.Stop, so when it ends the opacity
        /// falls back to its base value. For that reason each Completed handler writes the final
        /// Opacity itself.
        /// </summary>
        public static void OnCurrentViewChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            CarouselItem item = target as CarouselItem;

            if (item == null)
                return;

            item.UpdateLayout();

            // Switching to thumbnail view. The carousel label fades out only when the previous
            // view was carousel; the thumbnail label always fades in.
            if ((CoverflowViewType)e.NewValue == CoverflowViewType.ThumbnailView)
            {
                if ((CoverflowViewType)e.OldValue == CoverflowViewType.CarouseView)
                {
                    // Fades the carousel label to 0 over 300 ms. It has no From, so it starts from
                    // the label's current opacity.
                    DoubleAnimation firstAnimation = new DoubleAnimation()
                    {
                        To = 0,
                        Duration = TimeSpan.FromMilliseconds(300),
                        FillBehavior = FillBehavior.Stop
                    };
                    // Sets the base value to 0 and collapses the label. Without this,
                    // FillBehavior.Stop would snap the label back to full opacity when the
                    // animation ends.
                    firstAnimation.Completed += (sender, args) =>
                    {
                        ((TextBlock)item.Template.FindName("ui_tbkCategory", item)).Opacity = 0;
                        ((TextBlock)item.Template.FindName("ui_tbkCategory", item)).Visibility = Visibility.Collapsed;
                    };
                    if (item.Template != null) ((TextBlock)item.Template.FindName("ui_tbkCategory", item)).BeginAnimation(OpacityProperty, firstAnimation);
                }
                // Scales the thumbnail label by 10/7 (about 1.43) and makes it visible before its
                // fade-in starts.
                if (item.Template != null)
                {
                    ((TextBlock)item.Template.FindName("ui_tbkCategory2", item)).RenderTransform = new ScaleTransform(10.0 / 7.0, 10.0 / 7.0);
                    if (item.Template != null) ((TextBlock)item.Template.FindName("ui_tbkCategory2", item)).Visibility = Visibility.Visible;
                }
                // 1000 / 5 * 3 is integer arithmetic giving 600 ms. The fade-in therefore starts
                // after the 300 ms fade-out has finished; coming from any other view it starts at
                // once. With no From, it runs from the current opacity to 1, which is 0 when an
                // earlier fade-out left the base value there.
                DoubleAnimation lastAnimation = new DoubleAnimation()
                {
                    To = 1,
                    BeginTime = (CoverflowViewType)e.OldValue == CoverflowViewType.CarouseView ?
                    TimeSpan.FromMilliseconds(1000 / 5 * 3) : TimeSpan.Zero,
                    Duration = TimeSpan.FromMilliseconds(400),
                    FillBehavior = FillBehavior.Stop
                };
                // Keeps the label at opacity 1 once the Stop fill behavior removes the animated
                // value. The type check skips this when the named element is not a TextBlock.
                lastAnimation.Completed += (sender, args) =>
                {
                    if ((item.Template.FindName("ui_tbkCategory2", item)) is TextBlock)
                    {
                        ((TextBlock)item.Template.FindName("ui_tbkCategory2", item)).Opacity = 1.0;
                    }
                };
                if (item.Template != null) ((TextBlock)item.Template.FindName("ui_tbkCategory2", item)).BeginAnimation(OpacityProperty, lastAnimation);
            }
            else if ((CoverflowViewType)e.NewValue == CoverflowViewType.CarouseView)
            {
                // Switching to carousel view. This mirrors the thumbnail branch: the thumbnail
                // label fades out over 300 ms only when coming from thumbnail view.
                if ((CoverflowViewType)e.OldValue == CoverflowViewType.ThumbnailView)
                {
                    DoubleAnimation firstAnimation = new DoubleAnimation()
                    {
                        To = 0,
                        Duration = TimeSpan.FromMilliseconds(300),
                        FillBehavior = FillBehavior.Stop
                    };
                    // Leaves the thumbnail label at opacity 0 and collapsed. That matches the
                    // starting state the thumbnail branch expects for its own fade-in later.
                    firstAnimation.Completed += (sender, args) =>
                    {
                        if (item.Template != null)
                        {
                            ((TextBlock)item.Template.FindName("ui_tbkCategory2", item)).Opacity = 0;
                            if (item.Template != null) ((TextBlock)item.Template.FindName("ui_tbkCategory2", item)).Visibility = Visibility.Collapsed;
                        }               
                    };
                    if (item.Template != null) ((TextBlock)item.Template.FindName("ui_tbkCategory2", item)).BeginAnimation(OpacityProperty, firstAnimation);
                }
                // The carousel label has to be visible before its fade-in, because a collapsed
                // element would animate unseen.
                if (item.Template != null)
                {
                    TextBlock tbkCategory = item.Template.FindName("ui_tbkCategory", item) as TextBlock;
                    if (tbkCategory != null)
                    {
                        tbkCategory.Visibility = Visibility.Visible;
                    }
                }
                // Waits the same 600 ms when coming from thumbnail view, so the two labels never
                // fade at the same time. The fade-in here lasts 300 ms, against 400 ms in the
                // thumbnail branch.
                DoubleAnimation lastAnimation = new DoubleAnimation()
                {
                    To = 1,
                    BeginTime = (CoverflowViewType)e.OldValue == CoverflowViewType.ThumbnailView ?
                    TimeSpan.FromMilliseconds(1000 / 5 * 3) : TimeSpan.Zero,
                    Duration = TimeSpan.FromMilliseconds(300),
                    FillBehavior = FillBehavior.Stop
                };
                lastAnimation.Completed += (sender, args) =>
                {
                    if ((item.Template.FindName("ui_tbkCategory", item) as TextBlock) != null)
                    {
                        ((TextBlock)item.Template.FindName("ui_tbkCategory", item)).Opacity = 1.0;
                    }
                };
                // Starts the fade-in only when the template exists and the named element is a
                // TextBlock.
                if (item.Template != null) if ((item.Template.FindName("ui_tbkCategory", item) as TextBlock) != null) ((TextBlock)item.Template.FindName("ui_tbkCategory", item)).BeginAnimation(OpacityProperty, lastAnimation);

            }
        }

        /// <summary>
        /// SellerMedalIconString Property Changed Hanlder
        /// </summary>
        private static void SellerMedalIconStringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Returns when the value is unchanged by reference or was cleared. A null value leaves
            // SellerMedalIcon unchanged.
            if (e.OldValue == e.NewValue || e.NewValue == null) return;
            var item = d as CarouselItem;
            // Uppercasing makes the match case-insensitive: "best" and "Best" both give
            // MedalIconType.Best. Unrecognised text, such as "HOT", leaves SellerMedalIcon as it
            // was.
            switch (((string)e.NewValue).ToUpper())
            {
                case "NEW":
                    if (item != null) item.SellerMedalIcon = MedalIconType.New;
                    break;
                case "BEST":
                    if (item != null) item.SellerMedalIcon = MedalIconType.Best;
                    break;
                case "DISCOUNT":
                    if (item != null) item.SellerMedalIcon = MedalIconType.Discount;
                    break;
                case "FREE":
                    if (item != null) item.SellerMedalIcon = MedalIconType.Free;
                    break;
                case "BUNDLING":
                    if (item != null) item.SellerMedalIcon = MedalIconType.Bundling;
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Sets up the 3D face once the control is initialized. ApplyTemplate is called first so
        /// OnApplyTemplate has filled ui_vp3Front and ui_bdrFrontWrapper before they are used. The
        /// whole setup is skipped when the 3D part or its material is absent.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            this.ApplyTemplate();

            if (ui_vp3Front != null && ui_vp3Front.Material != null)
            {
                // 3d Transform
                var transform = new Transform3DGroup();
                // Child 0 must stay a RotateTransform3D wrapping an AxisAngleRotation3D, because
                // AngleChanged finds it by that index and those types. The rotation is about the Y
                // axis through the centre point (-1, 0, 0) and starts at 0 degrees. Child 1 is an
                // identity translation.
                transform.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0, 1, 0), 0), -1, 0, 0));
                transform.Children.Add(new TranslateTransform3D());
                ui_vp3Front.Transform = transform;

                // build cache
                var visualBrush = new VisualBrush(ui_bdrFrontWrapper.Child);
                // The brush renders the border's child, so the 3D face shows the same content as
                // the flat face. It is assigned only when the material is a DiffuseMaterial.
                if (ui_vp3Front.Material is DiffuseMaterial)
                {
                    (ui_vp3Front.Material as DiffuseMaterial).Brush = visualBrush;
                }

                // Caches the brush's rendered content. The cache is only regenerated when the
                // on-screen scale falls below half or rises above double the cached size
                // (thresholds 0.5 and 2.0).
                RenderOptions.SetCachingHint(visualBrush, CachingHint.Cache);
                RenderOptions.SetCacheInvalidationThresholdMinimum(visualBrush, 0.5);
                RenderOptions.SetCacheInvalidationThresholdMaximum(visualBrush, 2.0);

                RenderOptions.SetEdgeMode(ui_vp3Front, EdgeMode.Unspecified);
            }

        }

        /// <summary>
        /// Forwards to the instance method, which reads Angle again and so sees the new value.
        /// </summary>
        public static void OnAngleChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var instance = target as CarouselItem;
            if (instance != null)
            {
                instance.AngleChanged(instance.Angle);
            }
        }

        /// <summary>
        /// Updates the existing rotation in place instead of replacing the transform. When the
        /// transform group does not have the structure OnInitialized built, the rotation is left
        /// alone but the visible face is still reselected.
        /// </summary>
        private void AngleChanged(double angle)
        {
            if (ui_vp3Front != null && ui_vp3Front.Transform != null && ui_vp3Front.Transform as Transform3DGroup != null)
            {
                var group = (Transform3DGroup)ui_vp3Front.Transform;

                if (group.Children[0] as RotateTransform3D != null)
                {
                    var rotateTransform = (RotateTransform3D)group.Children[0];

                    if (rotateTransform.Rotation as AxisAngleRotation3D != null)
                    {
                        var axisAngleRotation3D = (AxisAngleRotation3D)rotateTransform.Rotation;
                        axisAngleRotation3D.Angle = angle;
                    }
                }
            }

            // when the angle achives such possition, we have to hide on visual
            ChooseVisibleItem();
        }

        /// <summary>
        /// Picks which face is shown from the current Angle. Below 0.5 degrees in magnitude the 3D
        /// face is collapsed and the flat border is shown; otherwise the 3D face is shown. Example:
        /// Angle 0.3 shows the border, and Angle -30 shows the 3D face.
        /// </summary>
        private void ChooseVisibleItem()
        {
            UIElement current, other;
            if (ui_vp3Front == null || ui_bdrFrontWrapper == null) return;

            if (Math.Abs(Angle) < 0.5)
            {
                current = this.ui_vp3Front;
                other = ui_bdrFrontWrapper;
            }
            else
            {
                other = ui_vp3Front;
                current = ui_bdrFrontWrapper;
            }

            // The 3D face only takes hits beyond 20 degrees. At Angle 10 it is visible but clicks
            // pass through it; at 25 it is visible and can be clicked.
            if (Math.Abs(Angle) > 20)
            {
                ui_vp3Front.IsHitTestVisible = true;
            }
            else
            {
                ui_vp3Front.IsHitTestVisible = false;
            }

            current.Visibility = System.Windows.Visibility.Collapsed;
            other.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Looks the parts up by name with this control as the templated parent. The as-casts leave
        /// a field null when a part is missing or of another type, and the other members check for
        /// null before using them.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // these elements are GetTemplateChild only fro this._template. But after ApplyTemplate()
            // children are also in the Template.
            ui_vp3Front = this.Template.FindName("PART_vp3DFront", this) as Rectangle3D;
            ui_bdrFrontWrapper = this.Template.FindName("PART_bdrFrontWrapper", this) as Border;
        }
    }
}
