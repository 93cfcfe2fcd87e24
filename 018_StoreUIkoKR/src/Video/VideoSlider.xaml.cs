/*
 * A slider whose value follows the mouse. The thumb and both track parts of the template call
 * UpdateValue on drag and on left press; UpdateValue maps the pointer's X position to a value and
 * raises sliderPosition_ValueChanged with null arguments. The large-step commands are bound to
 * empty handlers, so they do not change Value. GetPos treats Value as milliseconds, and SetRange
 * sets the start value and Maximum but leaves Minimum unchanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using StoreUI_ko_KR.Common;

using CalleVex.UI;

namespace StoreUI_ko_KR.Video
{
	public partial class VideoSlider
	{
		public event SliderEventHandler sliderPosition_ValueChanged;

        private Thumb _thumb = null;
        private FrameworkElement _ltrack = null;
        private FrameworkElement _rtrack = null;

        private static ExecutedRoutedEventHandler DecreaseLargeEvent;
        private static ExecutedRoutedEventHandler IncreaseLargeEvent;

		public VideoSlider() : base()
		{
			InitializeComponent();

			//Slider 이동 명령 제거
			DecreaseLargeEvent = delegate( object sendr, ExecutedRoutedEventArgs e ) { };
			IncreaseLargeEvent = delegate( object sendr, ExecutedRoutedEventArgs e ) { };
			this.CommandBindings.Add( new CommandBinding( StoreUI_ko_KR.Video.VideoSlider.DecreaseLarge, DecreaseLargeEvent ) );
			this.CommandBindings.Add( new CommandBinding( StoreUI_ko_KR.Video.VideoSlider.IncreaseLarge, IncreaseLargeEvent ) );
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The template must contain parts named Thumb, LeftTrack and RightTrack, because the
			// subscriptions below dereference all three.
			_thumb = this.GetTemplateChild( "Thumb" ) as Thumb;
			_ltrack = this.GetTemplateChild( "LeftTrack" ) as FrameworkElement;
			_rtrack = this.GetTemplateChild( "RightTrack" ) as FrameworkElement;

            _thumb.DragDelta += delegate( object sender, DragDeltaEventArgs e ) {
                UpdateValue();
            };
            _thumb.DragCompleted += delegate( object sender, DragCompletedEventArgs e ) {
                UpdateValue();
            };

            // Preview handlers run on the tunnel pass, before the track handles the press, so the
            // value jumps straight to the point clicked.
            _ltrack.PreviewMouseLeftButtonDown += delegate( object sender, MouseButtonEventArgs e ) {
                UpdateValue();
            };
            _rtrack.PreviewMouseLeftButtonDown += delegate( object sender, MouseButtonEventArgs e ) {
                UpdateValue();
            };
		}
        
        private void UpdateValue() {
            // Lines the thumb centre up with the pointer. Example: width 200, thumb 20, range 0 to
            // 1000, mouse X 110 gives (110 - 10) / 180 * 1000 + 0 ≈ 555.6.
            this.Value = ( ( Mouse.GetPosition( this ).X - ( _thumb.ActualWidth / 2 ) ) / ( this.ActualWidth - _thumb.ActualWidth ) ) * ( this.Maximum - this.Minimum ) + this.Minimum;
            if ( sliderPosition_ValueChanged != null )
				sliderPosition_ValueChanged( this, null );
        }

		/// <summary>
		/// Value is set before Maximum, and Minimum is left unchanged.
		/// </summary>
		public void SetRange( int nMin, int nMax )
		{
			this.Value = nMin;
			this.Maximum = nMax;
		}

		/// <summary>
		/// Value is read as milliseconds, so a Value of 90000 gives 1 minute 30 seconds.
		/// </summary>
		public TimeSpan GetPos()
		{
			return TimeSpan.FromMilliseconds( Value );
		}

		/// <summary>
		/// Clears all command bindings on the element, including the two large-step bindings added
		/// in the constructor.
		/// </summary>
		private void Slider_Unloaded( object sender, RoutedEventArgs e )
		{
			this.CommandBindings.Clear();
		}
	}
}
