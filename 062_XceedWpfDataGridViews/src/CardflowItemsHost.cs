/*
 * Shows the grid's items as a row of 3D cards inside a single Viewport3D, with one card centered
 * and the rest angled to its left and right, each card optionally mirrored by a fading reflection
 * beneath it. Each item gets a Visual3DInfo that pairs a Viewport2DVisual3D (the card surface,
 * which hosts the item's container) with a reflection model. The current position is
 * m_firstVisibleIndex, the index of the center card. It is changed by scrolling, by the grid's
 * CurrentItem or by MakeVisible, and every change goes through SetFirstVisibleIndex, which first
 * pushes the item to the grid as CurrentItem. ActivateRenderingHandler then re-targets all cards
 * and animates them frame by frame, and restarts a timer that realizes containers near the center
 * one at a time and afterwards recycles those that are out of range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Xceed.Utils.Wpf.Media3D;
using Xceed.Wpf.DataGrid.Views.Surfaces;

namespace Xceed.Wpf.DataGrid.Views
{
  /// <summary>
  /// Horizontal IScrollInfo panel whose horizontal offset is the center card index and whose extent
  /// is the item count; item containers are kept in a plain list and rendered only through the 3D
  /// surfaces, never as direct visual children of the panel.
  /// </summary>
  public class CardflowItemsHost : DataGridItemsHost, ICustomVirtualizingPanel, IScrollInfo
  {

    #region Animation fields and properties

    /// <summary>
    /// Shared length of the card movement, camera and container fade-in animations.
    /// </summary>
    private static readonly Duration AnimationDuration = new Duration(TimeSpan.FromMilliseconds(
        1000d));

    /// <summary>
    /// Delay before the first generator tick after a scroll, so that rapid scrolling restarts the
    /// timer instead of realizing containers for every intermediate position.
    /// </summary>
    private static readonly TimeSpan AfterScrollChangedInterval = TimeSpan.FromMilliseconds(
        250d);

    /// <summary>
    /// Interval between later generator ticks; each tick does at most one realization or one
    /// cleanup.
    /// </summary>
    private static readonly TimeSpan GeneratorAndClenupInterval = TimeSpan.FromMilliseconds(
        50d);

    private const double AnimationAccelerationRatio = 0;

    private const double AnimationDecelerationRatio = 1;

    /// <summary>
    /// Grid whose PropertyChanged was subscribed in Loaded, kept so Unloaded unsubscribes from the
    /// same instance.
    /// </summary>
    private DataGridControl m_listenedDataGridControl;

    private ScrollViewer m_scrollOwner;

    private bool m_canHorizontallyScroll;

    private bool m_canVerticallyScroll;

    private double m_verticalOffset;

    /// <summary>
    /// Index of the item shown as the center card; always set through SetFirstVisibleIndex and
    /// clamped by ScrollByOffset.
    /// </summary>
    private int m_firstVisibleIndex;

    /// <summary>
    /// Square size given to every container, computed in ArrangeOverride from the available height.
    /// </summary>
    private Size m_containerSize;

    /// <summary>
    /// True while a flip animation runs, so a second flip request is ignored until it ends.
    /// </summary>
    private bool m_isFlipping;

    /// <summary>
    /// Whether the center card currently shows its back surface; reset whenever the center index
    /// changes.
    /// </summary>
    private bool m_isCenterCardFlipped;

    /// <summary>
    /// Cached delegate so that the same instance can be added to and removed from
    /// CompositionTarget.Rendering.
    /// </summary>
    private readonly EventHandler m_renderingHandler;

    private bool m_renderingHandlerActive;

    /// <summary>
    /// Time at which the current card animation began; AnimateVisual3D measures elapsed time
    /// against it.
    /// </summary>
    private DateTime m_animationStartTime;

    /// <summary>
    /// Set while this panel assigns the grid's CurrentItem, so the resulting PropertyChanged does
    /// not feed back into SetFirstVisibleIndex.
    /// </summary>
    private bool m_updatingFirstVisibleIndex;

    private DispatcherTimer m_generatorTimer;

    /// <summary>
    /// Lazily built, frozen reflection model for cards without a container; shared by every
    /// Visual3DInfo and cleared when EmptySurfaceBrush changes.
    /// </summary>
    private Model3D m_emptyReflectionModel;

    /// <summary>
    /// Theme used by GetSurfaceConfiguration when the view has no MultiSurfaceTheme; created on
    /// first need and shared by all instances.
    /// </summary>
    private static MultiSurfaceTheme DefaultTheme = null;    

    #endregion Animation fields and properties

    #region Visual3D fields and properties

    private readonly Viewport3D m_viewport3D = new Viewport3D();

    private readonly PerspectiveCamera m_camera = new PerspectiveCamera();

    /// <summary>
    /// Rotation about the Y axis; it is the second step of the camera transform built in
    /// LoadViewport3D.
    /// </summary>
    private readonly AxisAngleRotation3D m_cameraRevolutionX =
        new AxisAngleRotation3D( new Vector3D( 0, 1, 0 ), 0 );

    /// <summary>
    /// Rotation about the X axis, applied after the Y-axis revolution in the camera transform.
    /// </summary>
    private readonly AxisAngleRotation3D m_cameraRevolutionY =
        new AxisAngleRotation3D( new Vector3D( 1, 0, 0 ), 0 );

    private readonly TranslateTransform3D m_cameraTranslation = new TranslateTransform3D();

    /// <summary>
    /// One entry per item, kept in item order; GenerateContainers and CompositionTarget_Rendering
    /// index into it by item index.
    /// </summary>
    private List<Visual3DInfo> m_visual3DInfos = new List<Visual3DInfo>();

    /// <summary>
    /// Containers realized for the current window around the center card; CleanupContainers
    /// recycles every child not in this list.
    /// </summary>
    private List<UIElement> m_visibleContainers = new List<UIElement>();

    /// <summary>
    /// Center index for which m_visibleContainers was filled; -1 makes the first GenerateContainers
    /// call start from an empty list.
    /// </summary>
    private int m_lastFirstVisibleIndex = -1;

    #endregion Visual3D fields and properties

    #region Constructor

    public CardflowItemsHost()
      : base()
    {
      // Handles the flip command on this panel; CanExecute follows IsCardFlippingEnabled.
      this.CommandBindings.Add( new CommandBinding( CardflowView3D.FlipCenterCard,
          HandleFlipCenterCardExecute, HandleFlipCenterCardCanExecute ) );

      m_renderingHandler = new EventHandler( CompositionTarget_Rendering );

      // This DispatcherTimer constructor starts the timer right away, so it is stopped at once;
      // ActivateRenderingHandler starts it when there is something to realize.
      m_generatorTimer = new DispatcherTimer( AfterScrollChangedInterval,
          DispatcherPriority.Background, GeneratorTimerTick, this.Dispatcher );
      m_generatorTimer.Stop();

      this.Loaded += new RoutedEventHandler( CardflowItemsHost_Loaded );
      this.Unloaded += new RoutedEventHandler( CardflowItemsHost_Unloaded );

      LoadViewport3D();
    }

    private void CardflowItemsHost_Loaded( object sender, RoutedEventArgs e )
    {
      m_listenedDataGridControl = this.ParentDataGridControl;
      m_listenedDataGridControl.PropertyChanged +=
          new PropertyChangedEventHandler( OnParentDataGridControlPropertyChanged );

      // Lets the generator reuse containers removed by CleanupContainers instead of creating new
      // ones.
      this.CustomItemContainerGenerator.IsRecyclingEnabled = true;
    }

    private void CardflowItemsHost_Unloaded( object sender, RoutedEventArgs e )
    {
      m_listenedDataGridControl.PropertyChanged -=
          new PropertyChangedEventHandler( OnParentDataGridControlPropertyChanged );
      m_listenedDataGridControl = null;

      // Stops both the timer and the per-frame handler, so no background work runs against a panel
      // that is no longer in the tree.
      m_generatorTimer.Stop();
      DeactivateRenderingHandler();
    }

    #endregion Constructor

    #region Public properties

    #region IsCardFlippingEnabled property

    public static readonly DependencyProperty IsCardFlippingEnabledProperty =
        DependencyProperty.Register( "IsCardFlippingEnabled", typeof( bool ),
        typeof( CardflowItemsHost ), new UIPropertyMetadata( true ) );

    public bool IsCardFlippingEnabled
    {
      get
      {
        return ( bool )GetValue( CardflowItemsHost.IsCardFlippingEnabledProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.IsCardFlippingEnabledProperty, value );
      }
    }

    #endregion IsCardFlippingEnabled property

    #region ShowReflections property

    public static readonly DependencyProperty ShowReflectionsProperty =
        DependencyProperty.Register( "ShowReflections", typeof( bool ),
        typeof( CardflowItemsHost ), new UIPropertyMetadata( true,
        new PropertyChangedCallback( HandleShowReflectionsPropertyChanged ) ) );

    public bool ShowReflections
    {
      get
      {
        return ( bool )GetValue( CardflowItemsHost.ShowReflectionsProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.ShowReflectionsProperty, value );
      }
    }

    private static void HandleShowReflectionsPropertyChanged( object sender,
        DependencyPropertyChangedEventArgs e )
    {
      CardflowItemsHost panel = ( CardflowItemsHost )sender;
      panel.ShowOrHideReflections();
    }

    /// <summary>
    /// Adds or removes every existing reflection from the viewport; the Contains check keeps a
    /// reflection from being added twice.
    /// </summary>
    private void ShowOrHideReflections()
    {
      bool reflectionsVisible = this.ShowReflections;
      foreach( Visual3DInfo info in m_visual3DInfos )
      {
        Visual3D reflection3D = info.ReflectionVisual3D;
        if( reflection3D == null )
          continue;

        if( reflectionsVisible )
        {
          if( !m_viewport3D.Children.Contains( reflection3D ) )
            m_viewport3D.Children.Add( reflection3D );
        }
        else
        {
          m_viewport3D.Children.Remove( reflection3D );
        }
      }
    }

    #endregion ShowReflections property

    #region EmptySurfaceBrush property

    public static readonly DependencyProperty EmptySurfaceBrushProperty =
        DependencyProperty.Register( "EmptySurfaceBrush", typeof( Brush ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( Brushes.Gray,
        FrameworkPropertyMetadataOptions.AffectsMeasure,
        new PropertyChangedCallback( HandleEmptySurfaceBrushPropertyChanged ) ) );

    public Brush EmptySurfaceBrush
    {
      get
      {
        return ( Brush )GetValue( CardflowItemsHost.EmptySurfaceBrushProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.EmptySurfaceBrushProperty, value );
      }
    }

    /// <summary>
    /// Drops the cached empty reflection so GetEmptyReflectionModel rebuilds it with the new brush
    /// on its next call.
    /// </summary>
    private static void HandleEmptySurfaceBrushPropertyChanged( object sender,
        DependencyPropertyChangedEventArgs e )
    {
      CardflowItemsHost panel = ( CardflowItemsHost )sender;
      panel.m_emptyReflectionModel = null;
    }

    #endregion EmptySurfaceBrush property

    #region CardHeightToViewportRatio property

    /// <summary>
    /// Height of each square card as a fraction of the panel height; CalculateContainerSize uses
    /// it.
    /// </summary>
    public static readonly DependencyProperty CardHeightToViewportRatioProperty =
        DependencyProperty.Register( "CardHeightToViewportRatio", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.75d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double CardHeightToViewportRatio
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.CardHeightToViewportRatioProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CardHeightToViewportRatioProperty, value );
      }
    }

    #endregion CardHeightToViewportRatio property

    #region SideCardsCount property

    /// <summary>
    /// Number of cards realized on each side of the center card; the validation callback rejects
    /// negative values.
    /// </summary>
    public static readonly DependencyProperty SideCardsCountProperty = DependencyProperty.Register(
        "SideCardsCount", typeof( int ), typeof( CardflowItemsHost ),
        new FrameworkPropertyMetadata( 12, FrameworkPropertyMetadataOptions.AffectsMeasure ),
        new ValidateValueCallback( HandleSideCardsCountValidateValue ) );

    public int SideCardsCount
    {
      get
      {
        return ( int )GetValue( CardflowItemsHost.SideCardsCountProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.SideCardsCountProperty, value );
      }
    }

    private static bool HandleSideCardsCountValidateValue( object value )
    {
      int sideCardsCount = ( int )value;
      return ( sideCardsCount >= 0 );
    }

    #endregion SideCardsCount property

    #region SideCardsXOffset property

    /// <summary>
    /// Distance along X from the center card to the first side card; CalculateTargetLocation
    /// mirrors it for the left side.
    /// </summary>
    public static readonly DependencyProperty SideCardsXOffsetProperty =
        DependencyProperty.Register( "SideCardsXOffset", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.75d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double SideCardsXOffset
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.SideCardsXOffsetProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.SideCardsXOffsetProperty, value );
      }
    }

    #endregion SideCardsXOffset property

    #region SideCardsXSpacing property

    /// <summary>
    /// Extra X distance added for each card beyond the first side card.
    /// </summary>
    public static readonly DependencyProperty SideCardsXSpacingProperty =
        DependencyProperty.Register( "SideCardsXSpacing", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0.2d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double SideCardsXSpacing
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.SideCardsXSpacingProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.SideCardsXSpacingProperty, value );
      }
    }

    #endregion SideCardsXSpacing property

    #region SideCardsZOffset property

    /// <summary>
    /// Z position of the first side card on either side; the default of -1 places side cards behind
    /// the center card.
    /// </summary>
    public static readonly DependencyProperty SideCardsZOffsetProperty =
        DependencyProperty.Register( "SideCardsZOffset", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( -1d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double SideCardsZOffset
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.SideCardsZOffsetProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.SideCardsZOffsetProperty, value );
      }
    }

    #endregion SideCardsZOffset property

    #region SideCardsZSpacing property

    /// <summary>
    /// Z step per card beyond the first; left cards add it times their (negative) offset and right
    /// cards subtract it, so both sides step the same way in Z.
    /// </summary>
    public static readonly DependencyProperty SideCardsZSpacingProperty =
        DependencyProperty.Register( "SideCardsZSpacing", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double SideCardsZSpacing
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.SideCardsZSpacingProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.SideCardsZSpacingProperty, value );
      }
    }

    #endregion SideCardsZSpacing property

    #region SideCardsXAngle property

    public static readonly DependencyProperty SideCardsXAngleProperty =
        DependencyProperty.Register( "SideCardsXAngle", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double SideCardsXAngle
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.SideCardsXAngleProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.SideCardsXAngleProperty, value );
      }
    }

    #endregion SideCardsXAngle property

    #region SideCardsYAngle property

    /// <summary>
    /// Y-axis rotation of side cards; left cards use it as is and right cards use its negation, so
    /// both sides turn toward the center.
    /// </summary>
    public static readonly DependencyProperty SideCardsYAngleProperty =
        DependencyProperty.Register( "SideCardsYAngle", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 75d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double SideCardsYAngle
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.SideCardsYAngleProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.SideCardsYAngleProperty, value );
      }
    }

    #endregion SideCardsYAngle property

    #region CenterCardXAngle property

    public static readonly DependencyProperty CenterCardXAngleProperty =
        DependencyProperty.Register( "CenterCardXAngle", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double CenterCardXAngle
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.CenterCardXAngleProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CenterCardXAngleProperty, value );
      }
    }

    #endregion CenterCardXAngle property

    #region CenterCardYAngle property

    public static readonly DependencyProperty CenterCardYAngleProperty =
        DependencyProperty.Register( "CenterCardYAngle", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double CenterCardYAngle
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.CenterCardYAngleProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CenterCardYAngleProperty, value );
      }
    }

    #endregion CenterCardYAngle property

    #region CameraXOffset property

    public static readonly DependencyProperty CameraXOffsetProperty =
        DependencyProperty.Register( "CameraXOffset", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double CameraXOffset
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.CameraXOffsetProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CameraXOffsetProperty, value );
      }
    }

    #endregion CameraXOffset property

    #region CameraYOffset property

    public static readonly DependencyProperty CameraYOffsetProperty =
        DependencyProperty.Register( "CameraYOffset", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double CameraYOffset
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.CameraYOffsetProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CameraYOffsetProperty, value );
      }
    }

    #endregion CameraYOffset property

    #region CameraZOffset property

    public static readonly DependencyProperty CameraZOffsetProperty =
        DependencyProperty.Register( "CameraZOffset", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double CameraZOffset
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.CameraZOffsetProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CameraZOffsetProperty, value );
      }
    }

    #endregion CameraZOffset property

    #region CameraLooksAtOriginOnX property

    /// <summary>
    /// When false, the X part of the camera look direction is zeroed, so a horizontal camera offset
    /// moves the view sideways instead of aiming it at the origin.
    /// </summary>
    public static readonly DependencyProperty CameraLooksAtOriginOnXProperty =
        DependencyProperty.Register( "CameraLooksAtOriginOnX", typeof( bool ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( false,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public bool CameraLooksAtOriginOnX
    {
      get
      {
        return ( bool )GetValue( CardflowItemsHost.CameraLooksAtOriginOnXProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CameraLooksAtOriginOnXProperty, value );
      }
    }

    #endregion CameraLooksAtOriginOnX property

    #region CameraLooksAtOriginOnY property

    public static readonly DependencyProperty CameraLooksAtOriginOnYProperty =
        DependencyProperty.Register( "CameraLooksAtOriginOnY", typeof( bool ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( false,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public bool CameraLooksAtOriginOnY
    {
      get
      {
        return ( bool )GetValue( CardflowItemsHost.CameraLooksAtOriginOnYProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CameraLooksAtOriginOnYProperty, value );
      }
    }

    #endregion CameraLooksAtOriginOnY property

    #region CameraRevolutionXAngle property

    public static readonly DependencyProperty CameraRevolutionXAngleProperty =
        DependencyProperty.Register( "CameraRevolutionXAngle", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double CameraRevolutionXAngle
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.CameraRevolutionXAngleProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CameraRevolutionXAngleProperty, value );
      }
    }

    #endregion CameraRevolutionXAngle property

    #region CameraRevolutionYAngle property

    public static readonly DependencyProperty CameraRevolutionYAngleProperty =
        DependencyProperty.Register( "CameraRevolutionYAngle", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 0d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double CameraRevolutionYAngle
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.CameraRevolutionYAngleProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.CameraRevolutionYAngleProperty, value );
      }
    }

    #endregion CameraRevolutionYAngle property

    #region FieldOfView property

    public static readonly DependencyProperty FieldOfViewProperty =
        DependencyProperty.Register( "FieldOfView", typeof( double ),
        typeof( CardflowItemsHost ), new FrameworkPropertyMetadata( 45d,
        FrameworkPropertyMetadataOptions.AffectsMeasure ) );

    public double FieldOfView
    {
      get
      {
        return ( double )GetValue( CardflowItemsHost.FieldOfViewProperty );
      }
      set
      {
        SetValue( CardflowItemsHost.FieldOfViewProperty, value );
      }
    }

    #endregion FieldOfView property

    #endregion Public properties

    #region Protected properties/methods

    /// <summary>
    /// The viewport is the only visual child; item containers become visible only as the Visual of
    /// a Viewport2DVisual3D.
    /// </summary>
    protected override int VisualChildrenCount
    {
      get
      {
        return 1;
      }
    }

    protected override Visual GetVisualChild( int index )
    {
      if( index != 0 )
        throw new ArgumentOutOfRangeException( "index", index,
            "The CardViewItemsHost can only have one visual child." );

      return m_viewport3D;
    }

    /// <summary>
    /// The panel takes the whole available size, which is why unbounded sizes are refused: card
    /// size and camera distance are both derived from it.
    /// </summary>
    protected override Size MeasureOverride( Size availableSize )
    {
      if( Double.IsInfinity( availableSize.Width ) || Double.IsInfinity( availableSize.Height ) )
        throw new NotSupportedException( "The Cardflow 3D view can only be used in a "
            + "size-constrained container. For example, placing the grid in a StackPanel or "
            + "in a Grid.Row with its height set to 'Auto' will cause this exception to be "
            + "thrown. Ideally, the grid should always be given a fixed height when using the "
            + "Cardflow 3D view." );

      m_viewport3D.Measure( availableSize );
      // Makes the Visual3DInfo list match the item count, tells the ScrollViewer the extent may
      // have changed, then re-targets all cards and restarts the generator timer.
      this.GenerateVisual3DInfos();
      this.InvalidateScrollInfo();

      this.ActivateRenderingHandler();

      return availableSize;
    }

    /// <summary>
    /// Cards are square and at least 1 unit; for example a height of 400 with a ratio of 0.75 gives
    /// 300 x 300 containers.
    /// </summary>
    private void CalculateContainerSize( Size availableSize )
    {
      double height = Math.Max( availableSize.Height * this.CardHeightToViewportRatio, 1 );
      m_containerSize = new Size( height, height );
    }

    /// <summary>
    /// Container size must be known before UpdateCameraPosition, which divides the panel width by
    /// it.
    /// </summary>
    protected override Size ArrangeOverride( Size finalSize )
    {
      m_viewport3D.Arrange( new Rect( finalSize ) );

      this.CalculateContainerSize( finalSize );
      this.UpdateCameraPosition( finalSize );
      this.PerformLayout();

      return finalSize;
    }

    /// <summary>
    /// Gives every hosted container the current card size by setting Width and Height directly,
    /// since containers are never arranged as normal children.
    /// </summary>
    private void PerformLayout()
    {
      IList<UIElement> children = this.Children;
      int count = children.Count;

      for( int i = 0; i < count; i++ )
      {
        UIElement uiElement = children[ i ];
        SetContainerSize( uiElement );
      }
    }

    private void SetContainerSize( UIElement element )
    {
      FrameworkElement frameworkElement = element as FrameworkElement;
      if( frameworkElement != null )
      {
        frameworkElement.Width = m_containerSize.Width;
        frameworkElement.Height = m_containerSize.Height;
      }
    }

    /// <summary>
    /// A plain list, so adding a container to Children does not make it a visual child of the
    /// panel.
    /// </summary>
    protected override IList<UIElement> CreateChildCollection()
    {
      return new List<UIElement>();
    }

    /// <summary>
    /// Inserts one new card and reflection per added item at the same index so the list stays
    /// aligned with item indexes; work in progress is stopped and the next measure pass restarts
    /// it.
    /// </summary>
    protected override void OnItemsAdded( GeneratorPosition position, int index, int itemCount )
    {
      m_generatorTimer.Stop();
      DeactivateRenderingHandler();

      List<Visual3DInfo> newInfos = new List<Visual3DInfo>( itemCount );
      for( int i = 0; i < itemCount; ++i )
      {
        Visual3DInfo newInfo = GenerateVisual3D();
        newInfos.Add( newInfo );
        m_viewport3D.Children.Add( newInfo.Visual3D );
        if( this.ShowReflections )
          m_viewport3D.Children.Add( newInfo.ReflectionVisual3D );
      }
      m_visual3DInfos.InsertRange( index, newInfos );

      InvalidateMeasure();
    }

    /// <summary>
    /// A move changes which item each card stands for, so all containers are detached and the next
    /// measure and generation pass reassigns them.
    /// </summary>
    protected override void OnItemsMoved( GeneratorPosition position, int index,
        GeneratorPosition oldPosition, int oldIndex, int itemCount, int itemUICount,
        IList<DependencyObject> affectedContainers )
    {
      this.ResetVisual3DInfos();
      this.InvalidateMeasure();
    }

    protected override void OnItemsReplaced( GeneratorPosition position, int index,
        GeneratorPosition oldPosition, int oldIndex, int itemCount, int itemUICount,
        IList<DependencyObject> affectedContainers )
    {
      this.ResetVisual3DInfos();
      this.InvalidateMeasure();
    }

    /// <summary>
    /// Walks backward so earlier removals do not shift the indexes still to be removed; for example
    /// oldIndex 4 and itemCount 3 removes entries 6, 5 and 4.
    /// </summary>
    protected override void OnItemsRemoved( GeneratorPosition position, int index,
        GeneratorPosition oldPosition, int oldIndex, int itemCount, int itemUICount,
        IList<DependencyObject> affectedContainers )
    {
      m_generatorTimer.Stop();
      DeactivateRenderingHandler();

      for( int i = itemCount - 1; i >= 0; --i )
      {
        int cardIndex = oldIndex + i;
        Visual3DInfo info = m_visual3DInfos[ cardIndex ];
        // Detaching the container and resetting the reflection leaves the removed card without its
        // item's content before its visuals leave the viewport.
        info.Container = null;
        info.ReflectionVisual3D.Content = this.GetEmptyReflectionModel();
        m_viewport3D.Children.Remove( info.Visual3D );
        m_viewport3D.Children.Remove( info.ReflectionVisual3D );
        m_visual3DInfos.RemoveAt( cardIndex );
      }

      InvalidateMeasure();
    }

    protected override void OnItemsReset()
    {
      this.ResetVisual3DInfos();
      this.InvalidateMeasure();
    }

    /// <summary>
    /// Only drops the containers from the Children list; their Visual3DInfo entries are cleared by
    /// the generator and item callbacks.
    /// </summary>
    protected override void OnContainersRemoved( IList<DependencyObject> removedContainers )
    {
      foreach( DependencyObject cs in removedContainers )
      {
        UIElement uiElement = cs as UIElement;
        if( uiElement != null )
        {
          this.Children.Remove( uiElement );
        }
      }
    }

    #endregion Protected properties/methods

    #region Visual3D related methods

    /// <summary>
    /// Builds the fixed part of the scene: an ambient light as the first viewport child and a
    /// perspective camera looking down negative Z.
    /// </summary>
    private void LoadViewport3D()
    {
      m_viewport3D.ClipToBounds = false;
      m_viewport3D.SetValue( RenderOptions.EdgeModeProperty, EdgeMode.Aliased );

      ModelVisual3D ambientLightVisual3D = new ModelVisual3D();
      ambientLightVisual3D.Content = new AmbientLight();
      m_viewport3D.Children.Add( ambientLightVisual3D );

      // The camera transform applies the animated offset first, then the two revolutions, so the
      // revolutions turn the already offset camera around the origin.
      Transform3DGroup cameraTransform = new Transform3DGroup();
      cameraTransform.Children.Add( m_cameraTranslation );
      cameraTransform.Children.Add( new RotateTransform3D( m_cameraRevolutionX ) );
      cameraTransform.Children.Add( new RotateTransform3D( m_cameraRevolutionY ) );
      m_camera.LookDirection = new Vector3D( 0, 0, -1 );
      m_camera.Transform = cameraTransform;

      m_viewport3D.Camera = m_camera;
      this.AddVisualChild( m_viewport3D );
    }

    /// <summary>
    /// Places the camera on the Z axis so that half the panel width, measured in card widths, fits
    /// in half the field of view. For a 900-wide panel with 300-wide cards the ratio is 1.5; with a
    /// 45 degree field of view, tan(22.5 degrees) is about 0.414, giving a distance of about 3.62.
    /// </summary>
    private void UpdateCameraPosition( Size finalSize )
    {
      double fov = this.FieldOfView;

      double aspectRatio = ( finalSize.Width / m_containerSize.Width ) / 2;
      double fovHalf = fov / 2;
      double fovHalfRadians = fovHalf * Math.PI / 180;
      double cameraDistance = aspectRatio / Math.Tan( fovHalfRadians );

      m_camera.FieldOfView = fov;
      m_camera.Position = new Point3D( 0, 0, cameraDistance );

      // Look direction points from the offset camera position toward the origin, e.g. offset (0,
      // 0.5, 0) at distance 3.62 gives (0, -0.5, -3.62); the flags below can zero its X or Y part.
      Vector3D lookDirection = new Point3D() - new Point3D( CameraXOffset, CameraYOffset,
          CameraZOffset + cameraDistance );
      if( !this.CameraLooksAtOriginOnX )
      {
        lookDirection.X = 0;
      }
      if( !this.CameraLooksAtOriginOnY )
      {
        lookDirection.Y = 0;
      }

      // One animation object is reused with a new To for each property; only properties whose
      // current value differs from the target are animated.
      DoubleAnimation animation = new DoubleAnimation();
      animation.Duration = AnimationDuration;
      animation.AccelerationRatio = AnimationAccelerationRatio;
      animation.DecelerationRatio = AnimationDecelerationRatio;

      if( m_cameraTranslation.OffsetX != this.CameraXOffset )
      {
        animation.To = this.CameraXOffset;
        m_cameraTranslation.BeginAnimation( TranslateTransform3D.OffsetXProperty, animation );
      }
      if( m_cameraTranslation.OffsetY != this.CameraYOffset )
      {
        animation.To = this.CameraYOffset;
        m_cameraTranslation.BeginAnimation( TranslateTransform3D.OffsetYProperty, animation );
      }
      if( m_cameraTranslation.OffsetZ != this.CameraZOffset )
      {
        animation.To = this.CameraZOffset;
        m_cameraTranslation.BeginAnimation( TranslateTransform3D.OffsetZProperty, animation );
      }

      if( m_cameraRevolutionX.Angle != this.CameraRevolutionXAngle )
      {
        animation.To = this.CameraRevolutionXAngle;
        m_cameraRevolutionX.BeginAnimation( AxisAngleRotation3D.AngleProperty, animation );
      }
      if( m_cameraRevolutionY.Angle != this.CameraRevolutionYAngle )
      {
        animation.To = this.CameraRevolutionYAngle;
        m_cameraRevolutionY.BeginAnimation( AxisAngleRotation3D.AngleProperty, animation );
      }

      if( m_camera.LookDirection != lookDirection )
      {
        Vector3DAnimation lookDirectionAnimation = new Vector3DAnimation();
        lookDirectionAnimation.Duration = AnimationDuration;
        lookDirectionAnimation.AccelerationRatio = AnimationAccelerationRatio;
        lookDirectionAnimation.DecelerationRatio = AnimationDecelerationRatio;
        lookDirectionAnimation.To = lookDirection;
        m_camera.BeginAnimation( PerspectiveCamera.LookDirectionProperty,
            lookDirectionAnimation );
      }
    }

    /// <summary>
    /// After the first delayed tick the timer runs every 50 ms; each tick either realizes one
    /// container or, when none is left to realize, recycles one unused container, and the timer
    /// stops when neither has work.
    /// </summary>
    private void GeneratorTimerTick( object sender, EventArgs e )
    {
      m_generatorTimer.Interval = GeneratorAndClenupInterval;

      if( !this.GenerateContainers() )
      {
        if( !this.CleanupContainers() )
        {
          m_generatorTimer.Stop();
        }
      }
    }

    /// <summary>
    /// Realizes containers for items from SideCardsCount before to SideCardsCount after the center,
    /// clamped to the item list. With 12 side cards and center 5 it starts at 0 with a count of 25,
    /// cut to 10 if there are only 10 items. It returns true as soon as one container was newly
    /// realized, so each tick does a bounded amount of work.
    /// </summary>
    private bool GenerateContainers()
    {
      ICustomItemContainerGenerator generator = this.CustomItemContainerGenerator;

      // Make sure the generation starts at an index that starts the process left of all 
      // pre-calculated indexes.
      int firstGeneratedIndex = Math.Max( 0, m_firstVisibleIndex - this.SideCardsCount );
      // Generate a number of containers going to the right, but don't go past the right-hand 
      // index of all pre-calculated indexes.
      int containerGenerationCount = ( this.SideCardsCount * 2 ) + 1;
      if( firstGeneratedIndex + containerGenerationCount > generator.ItemCount )
      {
        containerGenerationCount = generator.ItemCount - firstGeneratedIndex;
      }

      // Clear cached visible containers when the first visible index has changed.
      if( m_lastFirstVisibleIndex != m_firstVisibleIndex )
      {
        m_visibleContainers.Clear();
        m_lastFirstVisibleIndex = m_firstVisibleIndex;
      }

      if( ( generator != null ) && ( containerGenerationCount > 0 ) )
      {
        GeneratorPosition newGeneratorPosition = generator.GeneratorPositionFromIndex(
            firstGeneratedIndex );
        using( generator.StartAt( newGeneratorPosition, GeneratorDirection.Forward, true ) )
        {
          for( int i = 0; i < containerGenerationCount; ++i )
          {
            int itemIndex = i + firstGeneratedIndex;
            // Position relative to the center card: negative on the left, 0 for the center,
            // positive on the right.
            int visibleIndex = itemIndex - m_firstVisibleIndex;
            Visual3DInfo info = m_visual3DInfos[ itemIndex ];

            bool newlyRealized;
            UIElement container = ( UIElement )generator.GenerateNext( out newlyRealized );
            if( container == null )
              break;

            // Surface template and size are reapplied even to already realized containers, because
            // their side relative to the center may have changed.
            this.SetSurfaceConfigurationAccordingToVisibleIndex( container, visibleIndex );
            this.SetContainerSize( container );
            if( !m_visibleContainers.Contains( container ) )
            {
              m_visibleContainers.Add( container );

              // Viewport children earlier in the list render first, so reflections of the center
              // and left cards go to the front of the list and those of right cards to the end.
              if( this.ShowReflections )
              {
                m_viewport3D.Children.Remove( info.ReflectionVisual3D );
                if( visibleIndex <= 0 )
                {
                  m_viewport3D.Children.Insert( 0, info.ReflectionVisual3D );
                }
                else
                {
                  m_viewport3D.Children.Add( info.ReflectionVisual3D );
                }
              }
            }

            // The Container setter fades the new container in and hosts it on the card; the
            // reflection is rebuilt from a brush of that container so it mirrors the live content.
            if( info.Container != container )
            {
              info.Container = container;
              info.ReflectionVisual3D.Content = this.GetReflectionModel(
                  GetOptimizedVisualBrush( container ) );
            }

            if( newlyRealized )
            {
              generator.PrepareItemContainer( container );

              if( !this.Children.Contains( container ) )
              {
                this.Children.Add( container );
                this.AddLogicalChild( container );
              }

              // Passes the center container to the grid's SetFocusHelper when it is newly
              // realized.
              if( visibleIndex == 0 )
              {
                this.ParentDataGridControl.SetFocusHelper( container, null, false, true );
              }

              return true;
            }
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Finds the first child outside the current window, removes it from the generator and clears
    /// its card so the card shows the empty surface again; returns true after one removal so each
    /// tick does a single cleanup.
    /// </summary>
    private bool CleanupContainers()
    {
      ICustomItemContainerGenerator generator = this.CustomItemContainerGenerator;
      for( int i = 0; i < this.Children.Count; ++i )
      {
        UIElement uiElement = this.Children[ i ];
        if( !m_visibleContainers.Contains( uiElement ) )
        {
          int index = generator.GetRealizedIndexForContainer( uiElement );
          if( index != -1 )
          {
            GeneratorPosition position = generator.GeneratorPositionFromIndex( index );
            int realizedIndex = generator.IndexFromGeneratorPosition( position );
            generator.Remove( position, 1 );
            if( realizedIndex != -1 )
            {
              Visual3DInfo visual3DInfo = m_visual3DInfos[ realizedIndex ];
              visual3DInfo.Container = null;
              visual3DInfo.ReflectionVisual3D.Content = this.GetEmptyReflectionModel();
            }

            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Syncs the card list to the item count only when the counts differ; all containers are
    /// detached first. Missing cards are appended, and extra cards are removed from the front, e.g.
    /// 10 cards for 7 items removes the first 3.
    /// </summary>
    private void GenerateVisual3DInfos()
    {
      int itemCount = this.CustomItemContainerGenerator.ItemCount;
      int visual3DInfoCount = m_visual3DInfos.Count;
      if( visual3DInfoCount != itemCount )
      {
        this.ResetVisual3DInfos();
        if( itemCount > visual3DInfoCount )
        {
          for( int i = 0; i < itemCount - visual3DInfoCount; ++i )
          {
            Visual3DInfo info = GenerateVisual3D();
            m_visual3DInfos.Add( info );
            m_viewport3D.Children.Add( info.Visual3D );
            if( this.ShowReflections )
              m_viewport3D.Children.Add( info.ReflectionVisual3D );
          }
        }
        else
        {
          for( int i = 0; i < visual3DInfoCount - itemCount; ++i )
          {
            Visual3DInfo info = m_visual3DInfos[ 0 ];
            m_viewport3D.Children.Remove( info.Visual3D );
            m_viewport3D.Children.Remove( info.ReflectionVisual3D );
            m_visual3DInfos.RemoveAt( 0 );
          }
        }
      }
    }

    /// <summary>
    /// Stops pending generation and animation, then detaches every container and shows the empty
    /// reflection; card transforms are kept, so cards animate from where they are on the next
    /// activation.
    /// </summary>
    private void ResetVisual3DInfos()
    {
      m_generatorTimer.Stop();
      DeactivateRenderingHandler();

      foreach( Visual3DInfo visual3DInfo in m_visual3DInfos )
      {
        visual3DInfo.Container = null;
        visual3DInfo.ReflectionVisual3D.Content = this.GetEmptyReflectionModel();
      }
    }

    /// <summary>
    /// Creates one card and its reflection; the reflection shares the card's Y rotation, flip
    /// rotation and translation objects, so it follows the card without separate updates.
    /// </summary>
    private Visual3DInfo GenerateVisual3D()
    {
      Viewport2DVisual3D visual3D = new Viewport2DVisual3D();
      ModelVisual3D reflectionVisual3D = new ModelVisual3D();
      Visual3DInfo visual3DInfo = new Visual3DInfo( this, visual3D, reflectionVisual3D );

      // Transform order is tilt, turn, flip and then move into place, so rotations happen about
      // the card's own center before it is positioned.
      Transform3DGroup visual3DTransform = new Transform3DGroup();

      visual3DInfo.RotationX.Axis = new Vector3D( 1, 0, 0 );
      visual3DInfo.RotationX.Angle = 0;
      visual3DInfo.RotationY.Axis = new Vector3D( 0, 1, 0 );
      visual3DInfo.RotationY.Angle = 0;
      visual3DInfo.ReflectionRotationX.Axis = new Vector3D( 1, 0, 0 );
      visual3DInfo.ReflectionRotationX.Angle = 0;
      visual3DInfo.FlipRotation.Axis = new Vector3D( 0, 1, 0 );
      visual3DInfo.FlipRotation.Angle = 0;

      RotateTransform3D rotationYTransform = new RotateTransform3D( visual3DInfo.RotationY );
      RotateTransform3D flipRotationTransform = new RotateTransform3D( visual3DInfo.FlipRotation );
      visual3DTransform.Children.Add( new RotateTransform3D( visual3DInfo.RotationX ) );
      visual3DTransform.Children.Add( rotationYTransform );
      visual3DTransform.Children.Add( flipRotationTransform );
      visual3DTransform.Children.Add( visual3DInfo.Translation );

      // The empty-surface brush sits under the hosted visual, so the card shows that brush where
      // no container content covers it.
      MaterialGroup materialGroup = new MaterialGroup();
      DiffuseMaterial diffuseMaterial = new DiffuseMaterial( this.EmptySurfaceBrush );
      DiffuseMaterial viewportVisualMaterial = new DiffuseMaterial();
      Viewport2DVisual3D.SetIsVisualHostMaterial( viewportVisualMaterial, true );
      materialGroup.Children.Add( diffuseMaterial );
      materialGroup.Children.Add( viewportVisualMaterial );

      visual3D.Geometry = Geometries.Plane;
      visual3D.Material = materialGroup;
      visual3D.Transform = visual3DTransform;

      reflectionVisual3D.Content = this.GetEmptyReflectionModel();

      // The reflection uses its own X rotation, kept as the negation of the card's tilt, and is
      // moved one unit down below the card.
      Transform3DGroup reflectionVisualTransform = new Transform3DGroup();
      reflectionVisualTransform.Children.Add( new RotateTransform3D(
          visual3DInfo.ReflectionRotationX ) );
      reflectionVisualTransform.Children.Add( rotationYTransform );
      reflectionVisualTransform.Children.Add( flipRotationTransform );
      reflectionVisualTransform.Children.Add( visual3DInfo.Translation );
      reflectionVisualTransform.Children.Add( new TranslateTransform3D( 0, -1, 0 ) );

      reflectionVisual3D.Transform = reflectionVisualTransform;

      return visual3DInfo;
    }

    /// <summary>
    /// Built once and frozen so every card without a container can share the same model.
    /// </summary>
    private Model3D GetEmptyReflectionModel()
    {
      if( m_emptyReflectionModel == null )
      {
        m_emptyReflectionModel = this.GetReflectionModel( this.EmptySurfaceBrush );
        if( m_emptyReflectionModel.CanFreeze )
        {
          m_emptyReflectionModel.Freeze();
        }
      }

      return m_emptyReflectionModel;
    }

    /// <summary>
    /// Builds a mirrored, fading copy of a brush. The source is painted on a 1x1 border whose mask
    /// runs from half opacity at the bottom to none at 0.9 of the way up. Flipping the result
    /// vertically puts the most opaque edge at the top, next to the bottom of the card.
    /// </summary>
    private Model3D GetReflectionModel( Brush brush )
    {
      const double reflectionSurfaceDepth = 0.9d;

      Border border = new Border();
      border.Width = 1;
      border.Height = 1;
      border.Background = brush;

      LinearGradientBrush opacityMask = new LinearGradientBrush();
      opacityMask.StartPoint = new Point( 0.5, 1 );
      opacityMask.EndPoint = new Point( 0.5, 0 );
      opacityMask.GradientStops.Add( new GradientStop( Color.FromArgb( 127, 0, 0, 0 ), 0 ) );
      opacityMask.GradientStops.Add( new GradientStop( Color.FromArgb( 0, 0, 0, 0 ),
          reflectionSurfaceDepth ) );
      border.OpacityMask = opacityMask;

      brush = GetOptimizedVisualBrush( border );
      brush.Transform = new ScaleTransform( 1, -1, 0.5, 0.5 );

      GeometryModel3D model = new GeometryModel3D( Geometries.Plane, new DiffuseMaterial( brush ) );
      return model;
    }

    /// <summary>
    /// Captures every card's current transform as its start and its new slot as its target, then
    /// restarts the clock; retargeting mid-animation therefore continues from where cards are
    /// instead of jumping.
    /// </summary>
    private void InitializeAnimationParameters()
    {
      int count = m_visual3DInfos.Count;
      for( int i = 0; i < count; ++i )
      {
        Visual3DInfo info = m_visual3DInfos[ i ];
        int visibleIndex = i - m_firstVisibleIndex;
        info.InitializeAnimationParameters( visibleIndex );
      }

      m_animationStartTime = DateTime.Now;
    }

    /// <summary>
    /// Runs every frame while active and advances all cards from the same start time; it
    /// unsubscribes itself once every card has reached its target.
    /// </summary>
    private void CompositionTarget_Rendering( object sender, EventArgs e )
    {
      double elapsedTime = ( DateTime.Now - m_animationStartTime ).TotalMilliseconds;
      double totalTime = AnimationDuration.TimeSpan.TotalMilliseconds;
      bool animationInProgress = false;

      int count = m_visual3DInfos.Count;
      for( int i = 0; i < count; ++i )
      {
        Visual3DInfo info = m_visual3DInfos[ i ];
        if( this.AnimateVisual3D( info, elapsedTime, totalTime ) )
        {
          animationInProgress = true;
        }
      }

      if( !animationInProgress )
      {
        this.DeactivateRenderingHandler();
      }
    }

    /// <summary>
    /// Returns true while time remains; on the last step it snaps each value to its target so the
    /// easing never leaves a small gap.
    /// </summary>
    private bool AnimateVisual3D( Visual3DInfo info, double elapsedTime, double totalTime )
    {
      if( elapsedTime < totalTime )
      {
        info.Translation.OffsetX = GetAnimationStep( info.TranslationAnimStart.X,
            info.TranslationAnimTarget.X, elapsedTime, totalTime );
        info.Translation.OffsetY = GetAnimationStep( info.TranslationAnimStart.Y,
            info.TranslationAnimTarget.Y, elapsedTime, totalTime );
        info.Translation.OffsetZ = GetAnimationStep( info.TranslationAnimStart.Z,
            info.TranslationAnimTarget.Z, elapsedTime, totalTime );
        info.RotationX.Angle = GetAnimationStep( info.RotationXAnimStart,
            info.RotationXAnimTarget, elapsedTime, totalTime );
        info.ReflectionRotationX.Angle = -info.RotationX.Angle;
        info.RotationY.Angle = GetAnimationStep( info.RotationYAnimStart,
            info.RotationYAnimTarget, elapsedTime, totalTime );

        return true;
      }
      else
      {
        info.Translation.OffsetX = info.TranslationAnimTarget.X;
        info.Translation.OffsetY = info.TranslationAnimTarget.Y;
        info.Translation.OffsetZ = info.TranslationAnimTarget.Z;
        info.RotationX.Angle = info.RotationXAnimTarget;
        info.ReflectionRotationX.Angle = -info.RotationX.Angle;
        info.RotationY.Angle = info.RotationYAnimTarget;

        return false;
      }
    }

    /// <summary>
    /// Ease-out curve: the fraction covered is 1 - ((total - elapsed) / total)^6. At 500 of 1000 ms
    /// that is 1 - 1/64, so about 98.4 percent of the distance is already covered.
    /// </summary>
    private static double GetAnimationStep( double startPos, double finalPos, double elapsedTime,
      double totalTime )
    {
      if( elapsedTime == 0 )
        return startPos;

      return startPos + ( ( 1 - ( Math.Pow( totalTime - elapsedTime, 6 ) / Math.Pow( totalTime,
          6 ) ) ) * ( finalPos - startPos ) );
    }

    /// <summary>
    /// Target slot for a card by its offset from the center. Y is always 0 and the center card sits
    /// at the origin with the center angles. For example, with X offset 0.75 and spacing 0.2,
    /// offset -3 gives X = -0.75 + (-2 x 0.2) = -1.15, and offset 2 gives X = 0.95 with a negated Y
    /// angle.
    /// </summary>
    private void CalculateTargetLocation( int visibleIndex, out Point3D location, out double angleX,
        out double angleY )
    {
      location = new Point3D();

      if( visibleIndex < 0 )
      {
        location.X = -this.SideCardsXOffset + ( ( visibleIndex + 1 ) * this.SideCardsXSpacing );
        location.Z = this.SideCardsZOffset + ( ( visibleIndex + 1 ) * this.SideCardsZSpacing );
        angleX = this.SideCardsXAngle;
        angleY = this.SideCardsYAngle;
      }
      else if( visibleIndex > 0 )
      {
        location.X = this.SideCardsXOffset + ( ( visibleIndex - 1 ) * this.SideCardsXSpacing );
        location.Z = this.SideCardsZOffset - ( ( visibleIndex - 1 ) * this.SideCardsZSpacing );
        angleX = this.SideCardsXAngle;
        angleY = -this.SideCardsYAngle;
      }
      else
      {
        angleX = this.CenterCardXAngle;
        angleY = this.CenterCardYAngle;
      }
    }

    private void HandleFlipCenterCardCanExecute( object sender,
        CanExecuteRoutedEventArgs e )
    {
      e.CanExecute = this.IsCardFlippingEnabled;
    }

    /// <summary>
    /// Flips the center card in two 500 ms halves: it turns to edge-on, swaps the front and back
    /// surface while the card cannot be seen, then turns back to flat. Nothing happens while a flip
    /// runs or when the center card has no container.
    /// </summary>
    private void HandleFlipCenterCardExecute( object sender,
        ExecutedRoutedEventArgs e )
    {
      if( m_isFlipping || m_firstVisibleIndex >= m_visual3DInfos.Count )
        return;

      Visual3DInfo info = m_visual3DInfos[ m_firstVisibleIndex ];
      UIElement element = info.Container;
      if( element == null )
        return;

      AxisAngleRotation3D flipRotation3D = info.FlipRotation;
      DoubleAnimation a1 = new DoubleAnimation();
      DoubleAnimation a2 = new DoubleAnimation();
      a1.Duration = TimeSpan.FromMilliseconds( 500 );
      // Turning to 90 and then continuing from -90 to 0 keeps one direction of rotation; a flipped
      // card goes the other way back.
      a1.To = ( m_isCenterCardFlipped ? -90 : 90 );
      a1.AccelerationRatio = 1.0;
      a1.Completed += delegate( object _sender, EventArgs _e )
          {
            m_isCenterCardFlipped = !m_isCenterCardFlipped;
            SetSurfaceConfigurationAccordingToVisibleIndex( element, 0 );
            flipRotation3D.BeginAnimation( AxisAngleRotation3D.AngleProperty, a2 );
          };
      a2.Duration = TimeSpan.FromMilliseconds( 500 );
      // Evaluated now, before the first half toggles the flag, so the second half starts at the
      // edge opposite to where the first half ended.
      a2.From = ( m_isCenterCardFlipped ? 90 : -90 );
      a2.To = 0;
      a2.DecelerationRatio = 1.0;
      // When the second half finishes, its animated value is removed and the angle returns to its
      // base value.
      a2.FillBehavior = FillBehavior.Stop;
      a2.Completed += delegate( object _sender, EventArgs _e )
          {
            m_isFlipping = false;
          };

      m_isFlipping = true;
      flipRotation3D.BeginAnimation( AxisAngleRotation3D.AngleProperty, a1 );
    }

    /// <summary>
    /// Chooses the template by side: left, right or center; a flipped center card uses the back
    /// surface and falls back to the center surface when the theme has none.
    /// </summary>
    private void SetSurfaceConfigurationAccordingToVisibleIndex( UIElement element,
      int visibleIndex )
    {
      if( element == null )
        return;

      if( visibleIndex < 0 )
      {
        MultiSurfaceViewBase.SetCoercedSurfaceConfiguration( element,
            GetSurfaceConfiguration( element, CardflowView3DSurfaces.Left ) );
      }
      else if( visibleIndex > 0 )
      {
        MultiSurfaceViewBase.SetCoercedSurfaceConfiguration( element,
            GetSurfaceConfiguration( element, CardflowView3DSurfaces.Right ) );
      }
      else
      {
        if( m_isCenterCardFlipped )
        {
          SurfaceConfiguration surfaceConfiguration = GetSurfaceConfiguration( element,
              CardflowView3DSurfaces.Back );
          if( surfaceConfiguration != null )
          {
            MultiSurfaceViewBase.SetCoercedSurfaceConfiguration( element,
                surfaceConfiguration );
          }
          else
          {
            MultiSurfaceViewBase.SetCoercedSurfaceConfiguration( element,
                GetSurfaceConfiguration( element, CardflowView3DSurfaces.Center ) );
          }
        }
        else
        {
          MultiSurfaceViewBase.SetCoercedSurfaceConfiguration( element,
              GetSurfaceConfiguration( element, CardflowView3DSurfaces.Center ) );
        }
      }
    }

    /// <summary>
    /// A change of center unflips the card and applies only if the grid accepts the matching item
    /// as its current item; if not, the index and cards stay where they are.
    /// </summary>
    private void SetFirstVisibleIndex( int firstVisibleIndex )
    {
      if( m_firstVisibleIndex != firstVisibleIndex )
      {
        m_isCenterCardFlipped = false;

        if( this.UpdateParentDataGridControlCurrentItem( firstVisibleIndex ) )
        {
          m_firstVisibleIndex = firstVisibleIndex;

          this.ActivateRenderingHandler();
        }
      }
    }

    [SuppressMessage( "Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required since we do not have access to the logic knowing if we are bound to a read-only or new/remove disabled collection")]
    private bool UpdateParentDataGridControlCurrentItem( int firstVisibleIndex )
    {
      // Raised for the whole assignment and cleared in finally, so the grid's CurrentItem
      // notification is ignored even when setting it throws.
      m_updatingFirstVisibleIndex = true;
      CustomItemContainerGenerator itemContainerGenerator = this.CustomItemContainerGenerator
          as CustomItemContainerGenerator;
      object itemAtFirstVisibleIndex = itemContainerGenerator.ItemFromIndex( firstVisibleIndex );

      bool setFirstVisibleIndex = false;
      try
      {
        this.ParentDataGridControl.CurrentItem = itemAtFirstVisibleIndex;
        setFirstVisibleIndex = true;
      }
      catch( DataGridException )
      {
        //We swallow the Xceed exception thrown here to make this an illegal request.
      }
      finally
      {
        m_updatingFirstVisibleIndex = false;
      }

      return setFirstVisibleIndex;
    }

    /// <summary>
    /// The brush renders the visual from a cached bitmap, which is only regenerated when the scale
    /// falls below half or above twice the cached scale.
    /// </summary>
    private static VisualBrush GetOptimizedVisualBrush( Visual visual )
    {
      VisualBrush visualBrush = new VisualBrush( visual );
      visualBrush.TileMode = TileMode.None;
      RenderOptions.SetCachingHint( visualBrush, CachingHint.Cache );
      RenderOptions.SetCacheInvalidationThresholdMinimum( visualBrush, 0.5 );
      RenderOptions.SetCacheInvalidationThresholdMaximum( visualBrush, 2.0 );
      return visualBrush;
    }

    /// <summary>
    /// Looks up the grid's multi-surface theme, or the shared default, and returns the
    /// configuration whose surface flags include all of the requested ones; returns null when no
    /// grid or multi-surface view is found.
    /// </summary>
    private static SurfaceConfiguration GetSurfaceConfiguration( DependencyObject element,
        CardflowView3DSurfaces cardFlowView3DSurfaces )
    {
      SurfaceConfiguration surfaceConfiguration = null;

      DataGridControl dataGridControl = DataGridControl.GetParentDataGridControl( element );
      if( dataGridControl != null )
      {
        MultiSurfaceViewBase view = dataGridControl.View as MultiSurfaceViewBase;
        if( view != null )
        {
          MultiSurfaceTheme theme = ( ( ViewBase )view ).Theme as MultiSurfaceTheme;

          if( theme == null )
          {
            if( DefaultTheme == null )
              DefaultTheme = new ElementalBlackTheme();

            theme = DefaultTheme;
          }

          if( theme != null )
          {
            surfaceConfiguration = theme.GetSurfaceConfiguration( delegate( SurfaceConfiguration c )
            {
              return ( CardflowView3D.GetSurfaces( c ) & cardFlowView3DSurfaces )
                  == cardFlowView3DSurfaces;
            } );
          }
        }
      }

      return surfaceConfiguration;
    }

    /// <summary>
    /// Each call re-targets all cards, even when the handler is already active, and restarts the
    /// generator timer with its full initial delay.
    /// </summary>
    private void ActivateRenderingHandler()
    {
      this.InitializeAnimationParameters();

      if( !m_renderingHandlerActive )
      {
        CompositionTarget.Rendering += m_renderingHandler;
        m_renderingHandlerActive = true;
      }

      m_generatorTimer.Stop();
      m_generatorTimer.Interval = AfterScrollChangedInterval;
      m_generatorTimer.Start();
    }

    private void DeactivateRenderingHandler()
    {
      if( m_renderingHandlerActive )
      {
        CompositionTarget.Rendering -= m_renderingHandler;
        m_renderingHandlerActive = false;
      }
    }

    #endregion Visual3D related methods

    /// <summary>
    /// Per-item 3D state: the card and reflection visuals, their rotation and translation objects,
    /// and the start and target values for the current animation.
    /// </summary>
    private class Visual3DInfo
    {
      #region Member variables

      private Viewport2DVisual3D m_visual3D;

      private ModelVisual3D m_reflectionVisual3D;

      private CardflowItemsHost m_itemsHost;

      private readonly AxisAngleRotation3D m_rotationX = new AxisAngleRotation3D();

      private readonly AxisAngleRotation3D m_rotationY = new AxisAngleRotation3D();

      private readonly AxisAngleRotation3D m_reflectionRotationX = new AxisAngleRotation3D();

      private TranslateTransform3D m_translation = new TranslateTransform3D();

      private readonly AxisAngleRotation3D m_flipRotation = new AxisAngleRotation3D();

      #endregion Member variables

      #region Constructor

      public Visual3DInfo( CardflowItemsHost itemsHost, Viewport2DVisual3D visual3D,
          ModelVisual3D reflectionVisual3D )
      {
        if( itemsHost == null )
          throw new ArgumentNullException( "itemsHost" );
        if( visual3D == null )
          throw new ArgumentNullException( "visual3D" );

        m_itemsHost = itemsHost;
        m_visual3D = visual3D;
        m_reflectionVisual3D = reflectionVisual3D;
      }

      #endregion Constructor

      #region Properties

      public Visual3D Visual3D
      {
        get
        {
          return m_visual3D;
        }
      }

      public ModelVisual3D ReflectionVisual3D
      {
        get
        {
          return m_reflectionVisual3D;
        }
      }

      public AxisAngleRotation3D RotationX
      {
        get
        {
          return m_rotationX;
        }
      }

      public AxisAngleRotation3D RotationY
      {
        get
        {
          return m_rotationY;
        }
      }

      public AxisAngleRotation3D ReflectionRotationX
      {
        get
        {
          return m_reflectionRotationX;
        }
      }

      public AxisAngleRotation3D FlipRotation
      {
        get
        {
          return m_flipRotation;
        }
      }

      public TranslateTransform3D Translation
      {
        get
        {
          return m_translation;
        }
      }

      /// <summary>
      /// The hosted container is stored as the card's Visual; assigning a different, non-null
      /// container fades its opacity in from 0, and reassigning the same one does nothing.
      /// </summary>
      public UIElement Container
      {
        get
        {
          return m_visual3D.Visual as UIElement;
        }

        set
        {
          if( value == m_visual3D.Visual )
            return;

          if( value != null )
          {
            DoubleAnimation fadeInAnimation = new DoubleAnimation();
            fadeInAnimation.Duration = AnimationDuration;
            fadeInAnimation.AccelerationRatio = AnimationAccelerationRatio;
            fadeInAnimation.DecelerationRatio = AnimationDecelerationRatio;
            fadeInAnimation.From = 0;
            value.BeginAnimation( UIElement.OpacityProperty, fadeInAnimation );
          }

          m_visual3D.Visual = value;
        }
      }

      #endregion Properties

      #region Methods

      public Point3D TranslationAnimStart { get; private set; }
      public double RotationXAnimStart { get; private set; }
      public double RotationYAnimStart { get; private set; }
      public Point3D TranslationAnimTarget { get; private set; }
      public double RotationXAnimTarget { get; private set; }
      public double RotationYAnimTarget { get; private set; }

      /// <summary>
      /// Start values come from the live transforms, so an animation interrupted halfway becomes
      /// the start of the next one.
      /// </summary>
      public void InitializeAnimationParameters( int visibleIndex )
      {
        Point3D targetLocation;
        double angleX, angleY;
        m_itemsHost.CalculateTargetLocation( visibleIndex, out targetLocation, out angleX,
            out angleY );

        this.TranslationAnimStart = new Point3D( m_translation.OffsetX, m_translation.OffsetY,
            m_translation.OffsetZ );
        this.RotationXAnimStart = m_rotationX.Angle;
        this.RotationYAnimStart = m_rotationY.Angle;
        this.TranslationAnimTarget = targetLocation;
        this.RotationXAnimTarget = angleX;
        this.RotationYAnimTarget = angleY;
      }

      #endregion Methods
    }

    #region IScrollInfo Members

    ScrollViewer IScrollInfo.ScrollOwner
    {
      get
      {
        return m_scrollOwner;
      }
      set
      {
        m_scrollOwner = value;
      }
    }

    bool IScrollInfo.CanHorizontallyScroll
    {
      get
      {
        return m_canHorizontallyScroll;
      }
      set
      {
        m_canHorizontallyScroll = value;
      }
    }

    bool IScrollInfo.CanVerticallyScroll
    {
      get
      {
        return m_canVerticallyScroll;
      }
      set
      {
        m_canVerticallyScroll = value;
      }
    }

    /// <summary>
    /// Viewport and extent heights are equal, so there is never a vertical scroll range.
    /// </summary>
    double IScrollInfo.ViewportHeight
    {
      get
      {
        return this.ActualHeight;
      }
    }

    /// <summary>
    /// The horizontal axis counts cards: the viewport is one card wide and the extent is the item
    /// count.
    /// </summary>
    double IScrollInfo.ViewportWidth
    {
      get
      {
        return 1;
      }
    }

    double IScrollInfo.ExtentHeight
    {
      get
      {
        return this.ActualHeight;
      }
    }

    double IScrollInfo.ExtentWidth
    {
      get
      {
        ICustomItemContainerGenerator cg = this.CustomItemContainerGenerator;
        return ( cg != null ) ? this.CustomItemContainerGenerator.ItemCount : 0;
      }
    }

    double IScrollInfo.HorizontalOffset
    {
      get
      {
        return m_firstVisibleIndex;
      }
    }

    /// <summary>
    /// Infinite offsets map to the first or last item; finite ones are rounded to the nearest index
    /// and clamped by ScrollByOffset.
    /// </summary>
    void IScrollInfo.SetHorizontalOffset( double offset )
    {
      if( double.IsNegativeInfinity( offset ) )
      {
        offset = 0;
      }
      else if( double.IsPositiveInfinity( offset ) )
      {
        offset = this.CustomItemContainerGenerator.ItemCount - 1;
      }

      this.ScrollToIndex( System.Convert.ToInt32( offset ) );
    }

    double IScrollInfo.VerticalOffset
    {
      get
      {
        return m_verticalOffset;
      }
    }

    /// <summary>
    /// Stored and reported back only; the vertical offset does not affect layout.
    /// </summary>
    void IScrollInfo.SetVerticalOffset( double offset )
    {
      m_verticalOffset = offset;
    }

    /// <summary>
    /// Scrolls so that the card holding the visual becomes the center card; the rectangle is
    /// returned unchanged.
    /// </summary>
    [SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "This is the correct behavior: Do nothing if trying to BringIntoView null.")]
    Rect IScrollInfo.MakeVisible( Visual visual, Rect rectangle )
    {
      ICustomItemContainerGenerator generator = this.CustomItemContainerGenerator;

      DependencyObject container = visual;
      // A visual inside a card is mapped to the realized container that contains it; anything
      // outside all realized cards yields null and no scroll.
      if( !m_visibleContainers.Contains( container as UIElement ) )
      {
        container = this.GetTopLevelContainerHelper( container );
      }

      if( container != null )
      {
        int index = generator.GetRealizedIndexForContainer( container );
        if( index != -1 )
        {
          this.ScrollToIndex( index );
        }
      }

      return rectangle;
    }

    void IScrollInfo.LineDown()
    {
      this.ScrollByOffset( 1 );
    }

    void IScrollInfo.LineUp()
    {
      this.ScrollByOffset( -1 );
    }

    void IScrollInfo.LineLeft()
    {
      this.ScrollByOffset( -1 );
    }

    void IScrollInfo.LineRight()
    {
      this.ScrollByOffset( 1 );
    }

    /// <summary>
    /// Pages move by SideCardsCount cards, but by at least one card when that count is 0.
    /// </summary>
    void IScrollInfo.PageDown()
    {
      this.ScrollByOffset( Math.Max( this.SideCardsCount, 1 ) );
    }

    void IScrollInfo.PageUp()
    {
      this.ScrollByOffset( Math.Min( -this.SideCardsCount, -1 ) );
    }

    void IScrollInfo.PageLeft()
    {
      this.ScrollByOffset( Math.Min( -this.SideCardsCount, -1 ) );
    }

    void IScrollInfo.PageRight()
    {
      this.ScrollByOffset( Math.Max( this.SideCardsCount, 1 ) );
    }

    /// <summary>
    /// Wheel steps move by the system's wheel scroll line count, one card per line.
    /// </summary>
    void IScrollInfo.MouseWheelDown()
    {
      this.ScrollByOffset( SystemParameters.WheelScrollLines );
    }

    void IScrollInfo.MouseWheelUp()
    {
      this.ScrollByOffset( -SystemParameters.WheelScrollLines );
    }

    void IScrollInfo.MouseWheelLeft()
    {
      this.ScrollByOffset( -SystemParameters.WheelScrollLines );
    }

    void IScrollInfo.MouseWheelRight()
    {
      this.ScrollByOffset( SystemParameters.WheelScrollLines );
    }

    protected void InvalidateScrollInfo()
    {
      if( m_scrollOwner != null )
      {
        m_scrollOwner.InvalidateScrollInfo();
      }
    }

    protected void ScrollToIndex( int index )
    {
      this.ScrollByOffset( index - m_firstVisibleIndex );
    }

    /// <summary>
    /// Clamps the target to the item range, e.g. 10 items, center 8 and offset +12 give 20, clamped
    /// to 9; nothing happens when there are no items.
    /// </summary>
    protected void ScrollByOffset( int offset )
    {
      int itemCount = this.CustomItemContainerGenerator.ItemCount;
      if( itemCount == 0 )
        return;

      int newFirstVisibleIndex = m_firstVisibleIndex + offset;

      if( newFirstVisibleIndex < 0 )
      {
        newFirstVisibleIndex = 0;
      }

      if( newFirstVisibleIndex >= itemCount )
      {
        newFirstVisibleIndex = itemCount - 1;
      }

      this.SetFirstVisibleIndex( newFirstVisibleIndex );
    }

    /// <summary>
    /// Keeps the center card in step when the grid's current item changes from elsewhere; changes
    /// made by this panel are skipped through m_updatingFirstVisibleIndex.
    /// </summary>
    private void OnParentDataGridControlPropertyChanged( object sender,
        PropertyChangedEventArgs e )
    {
      if( m_updatingFirstVisibleIndex )
        return;

      DataGridControl dataGridControl = this.ParentDataGridControl;
      if( dataGridControl == null )
        return;

      if( e.PropertyName == "CurrentItem" )
      {
        CustomItemContainerGenerator itemContainerGenerator = this.CustomItemContainerGenerator
            as CustomItemContainerGenerator;
        int index = itemContainerGenerator.IndexFromItem(
            dataGridControl.CurrentContext.InternalCurrentItem );
        if( index != -1 )
          this.SetFirstVisibleIndex( index );
      }
    }

    /// <summary>
    /// Returns the first realized container that is an ancestor of the given object, or null.
    /// </summary>
    private DependencyObject GetTopLevelContainerHelper( DependencyObject container )
    {
      foreach( UIElement uiElement in m_visibleContainers )
      {
        if( uiElement.IsAncestorOf( container ) )
          return uiElement;
      }

      return null;
    }

    #endregion

    #region ICustomVirtualizingPanel Members

    /// <summary>
    /// Does nothing, apart from a debug message outside design mode, when the generator or grid is
    /// not available yet.
    /// </summary>
    void ICustomVirtualizingPanel.BringIntoView( int index )
    {
      if( this.CustomItemContainerGenerator == null || this.ParentDataGridControl == null )
      {
        Debug.WriteLineIf( !DesignerProperties.GetIsInDesignMode( this ),
            "Missing generator or DataGridControl in CardflowItemshost.BringIntoView(int)" );
        return;
      }

      this.ScrollToIndex( index );
    }

    #endregion
  }
}
