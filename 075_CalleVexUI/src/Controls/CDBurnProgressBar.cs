/*
 * Draws a range bar whose filled part is split across three template parts: a normal indicator
 * from the start up to StandardValue, an overburn indicator from StandardValue up to OverbunValue,
 * and an out-of indicator for the rest up to Value. OnApplyTemplate finds the parts and listens to
 * the track's SizeChanged, which rebuilds the ruler marks on the track Canvas and then recomputes
 * the widths. Changes to Value, Minimum, Maximum, StandardValue or OverbunValue go through
 * SetValueChanged, which sizes the segments in a fixed order because each later width subtracts
 * the earlier ones.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Markup;
using System.Xml;
using System.Windows.Shapes;
using System.Xml.Serialization;
using System.IO;
using System.Runtime.Serialization;

namespace CalleVex.UI.Controls
{
    [TemplatePart(Type = typeof(FrameworkElement), Name = IndicatorTemplateName)]
    [TemplatePart(Type = typeof(FrameworkElement), Name = OutOfIndicatorTemplateName)]
    [TemplatePart(Type = typeof(FrameworkElement), Name = OverBunningIndicatorTemplateName)]
    [TemplatePart(Type = typeof(FrameworkElement), Name = SeperatorTemplateName)]
    [TemplatePart(Type = typeof(FrameworkElement), Name = SmallSeperatorTemplateName)]
    [TemplatePart(Type = typeof(FrameworkElement), Name = TrackTemplateName)]
    public class CDBurnProgressBar : RangeBase
    {
        #region Constants
        private const string IndicatorTemplateName = "IndicatorTempl";
        private const string OutOfIndicatorTemplateName = "OutOfIndicatorTempl";
        private const string OverBunningIndicatorTemplateName = "OverBunningIndicatorTempl";
        private const string SeperatorTemplateName = "SeperatorTempl";
        private const string SmallSeperatorTemplateName = "SmallSeperatorTempl";
        private const string TrackTemplateName = "TrackTempl";
        #endregion

        #region Fields
        #region Dependecy properties
        /// <summary>
        /// OverbunValue at its default of 0 means no overburn line is set; StandardValue defaults
        /// to 50, and both are read as fractions of Maximum.
        /// </summary>
        public static readonly DependencyProperty OverbunValueProperty;
        public static readonly DependencyProperty RulerMarkProperty;
        public static readonly DependencyProperty StandardValueProperty;
        public static readonly DependencyProperty IsLastMarkOnlyProperty;
        #endregion

        #region Private Fields
        private FrameworkElement _indicator;
        private FrameworkElement _outOfIndicator;
        private FrameworkElement _overBunningIndicator;
        private FrameworkElement _seperator;
        private FrameworkElement _smallSeperator;
        private FrameworkElement _track;
        #endregion
        #endregion

        #region Construct
        static CDBurnProgressBar()
        {
            // Only OverbunValue and StandardValue get a change callback; RulerMark and
            // IsLastMarkOnly have none, so setting them through the dependency property, for
            // example by binding or a style, redraws nothing until the next track resize.
            OverbunValueProperty = DependencyProperty.Register("OverbunValue",
                typeof(System.Double), typeof(CDBurnProgressBar), new FrameworkPropertyMetadata((double)0, OnBarValuePropertyChanged));

            RulerMarkProperty = DependencyProperty.Register("RulerMark",
                typeof(System.String), typeof(CDBurnProgressBar), new FrameworkPropertyMetadata("mm"));

            StandardValueProperty = DependencyProperty.Register("StandardValue",
                typeof(System.Double), typeof(CDBurnProgressBar), new FrameworkPropertyMetadata((double)50, OnBarValuePropertyChanged));

            IsLastMarkOnlyProperty = DependencyProperty.Register("IsLastMarkOnly",
                typeof(bool), typeof(CDBurnProgressBar), new FrameworkPropertyMetadata(false));

            // Maximum defaults to 100 here instead of RangeBase's 1, so the StandardValue default
            // of 50 is the midpoint.
            RangeBase.MaximumProperty.OverrideMetadata(typeof(CDBurnProgressBar), new FrameworkPropertyMetadata((double)100));
        }

        private static void OnBarValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CDBurnProgressBar)d).SetValueChanged();
        }
        #endregion

        #region Properties
        public bool IsLastMarkOnly
        {
            get { return (bool)GetValue(IsLastMarkOnlyProperty); }
            set { SetValue(IsLastMarkOnlyProperty, value); }
        }

        public double OverbunValue
        {
            get { return (double)GetValue(OverbunValueProperty); }
            // Setting through the CLR wrapper or the dependency property directly, e.g. by binding,
            // recalculates widths.
            set { SetValue(OverbunValueProperty, value); SetValueChanged(); }
        }

        public string RulerMark
        {
            get { return (string)GetValue(RulerMarkProperty); }
            // Rebuilds the ruler marks at once so labels show the new unit.
            set { SetValue(RulerMarkProperty, value); SetSeperators(); }
        }

        public double StandardValue
        {
            get { return (double)GetValue(StandardValueProperty); }
            set { SetValue(StandardValueProperty, value); SetValueChanged(); }
        }
        #endregion

        /// <summary>
        /// make a clone object
        /// </summary>
        public static T DeepClone<T>(T from)
        {
            // Round-trips the object through DataContractSerializer in memory; T must be
            // serializable by that serializer for WriteObject to succeed.
            using (MemoryStream stream = new MemoryStream())
            {
                DataContractSerializer serializer = new DataContractSerializer(typeof(T));

                serializer.WriteObject(stream, from);
                // Writing leaves the stream at its end, so it is rewound before reading back.
                stream.Position = 0;
                object clonedObj = serializer.ReadObject(stream);

                return (T)clonedObj;
            }
        }

        #region Override
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Detaches from the old track before the parts are looked up again, so a replaced
            // template's track no longer drives this control.
            if (_track != null)
            {
                _track.SizeChanged -= Track_SizeChanged;
            }

            _track = GetTemplateChild(TrackTemplateName) as FrameworkElement;
            _indicator = GetTemplateChild(IndicatorTemplateName) as FrameworkElement;

            _outOfIndicator = GetTemplateChild(OutOfIndicatorTemplateName) as FrameworkElement;

            _seperator = GetTemplateChild(SeperatorTemplateName) as FrameworkElement;
            _smallSeperator = GetTemplateChild(SmallSeperatorTemplateName) as FrameworkElement;

            _overBunningIndicator = GetTemplateChild(OverBunningIndicatorTemplateName) as FrameworkElement;

            // Marks and widths are first drawn when the track raises SizeChanged; nothing is sized
            // here.
            if (_track != null)
            {
                _track.SizeChanged += Track_SizeChanged;
            }
        }

        /// <summary>
        /// A new Maximum changes every percentage, but only widths are redone; the ruler marks keep
        /// their spacing until the track is resized.
        /// </summary>
        protected override void OnMaximumChanged(double oldMaximum, double newMaximum)
        {
            base.OnMaximumChanged(oldMaximum, newMaximum);
            SetValueChanged();
        }

        protected override void OnMinimumChanged(double oldMinimum, double newMinimum)
        {
            base.OnMinimumChanged(oldMinimum, newMinimum);
            SetValueChanged();
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            SetValueChanged();
        }
        #endregion

        //set the width of the indicator ctrl between 0 and Standard line.
        private void CaculateIndicatorWidth()
        {
            if (null == _indicator)
            {
                return;
            }

            //calculate current percent of progress bar.
            double percent = GetCurrentPercentValue();
            double standardPercent = GetStandardPercent();

            // Clamps the normal segment at the standard line. With Minimum 0, Maximum 100,
            // StandardValue 50 and a 400-wide track: Value 30 gives 0.3 and width 120; Value 70
            // gives 0.7, clamped to 0.5, width 200.
            if (percent > 1 || percent > standardPercent)
            {
                percent = standardPercent;
            }

            double totalW = this._track.ActualWidth;

            //Caculate the width of the indicator.
            _indicator.Width = totalW * percent;
        }

        //set the width of the indicator ctrl between Standard line and OverBroning line
        private void CalculateOutOfIndicatorWidth()
        {
            if (null == _outOfIndicator)
            {
                return;
            }

            double percent = GetCurrentPercentValue();
            double overbunningPercent = GetOverburnningPercent();
            double standardPercent = GetStandardPercent();

            //if the OverBuring is not set, the value is same as Standard line.
            double si = overbunningPercent > 0 ? overbunningPercent : standardPercent;

            // At or below either line there is no excess, so the segment collapses to zero.
            if (percent <= standardPercent || percent <= overbunningPercent)
            {
                _outOfIndicator.Width = 0;
                return;
            }

            // The early returns from here on keep whatever width was set last.
            if (0 == si)
            {
                return;
            }

            if (0 >= this.Value - this.Minimum)
            {
                return;
            }

            if (percent <= si)
            {
                return;
            }

            double totalW = this._track.ActualWidth;
            // Takes whatever of the filled length the other two segments do not already cover.
            // Continuing the example with OverbunValue 80: Value 90 gives 360 - 200 - 120 = 40;
            // with OverbunValue 0, Value 70 gives 280 - 200 - 0 = 80.
            _outOfIndicator.Width = (totalW * percent) - _indicator.Width - _overBunningIndicator.Width;
        }

        //set the width of the indicator ctrl between OverBurning line and Maximum value
        private void CalculateOverBunningIndicatorWidth()
        {
            if (null == _overBunningIndicator)
            {
                return;
            }

            double percent = GetCurrentPercentValue();
            double standardPercent = GetStandardPercent();
            double overbunningPercent = GetOverburnningPercent();

            //if current is lower that standard line, the OverBurning is empty
            if (percent <= standardPercent)
            {
                _overBunningIndicator.Width = 0;
                return;
            }

            //if the OverBunning is not set, it should be same as Standard, the OverBunning should empty too.
            if (0 == overbunningPercent)
            {
                _overBunningIndicator.Width = 0;
                return;
            }

            if (0 >= this.Value - this.Minimum)
            {
                return;
            }

            if (percent <= standardPercent)
            {
                return;
            }

            // Caps at the overburn line. With StandardValue 50, OverbunValue 80, Maximum 100 and a
            // 400-wide track: Value 70 gives 280 - 200 = 80; Value 90 is capped at 0.8, giving 320
            // - 200 = 120.
            if (percent > 1 || percent > overbunningPercent)
            {
                percent = overbunningPercent;
            }

            double totalW = this._track.ActualWidth;
            // Subtracts the normal indicator's width, which must already be current; this is why
            // SetValueChanged sizes the normal indicator first.
            _overBunningIndicator.Width = (totalW * percent) - _indicator.Width;
        }

        private double GetCurrentPercentValue()
        {
            double i = this.Minimum;
            double o = this.Maximum;
            double v = this.Value;


            // Gives the position of Value within [Minimum, Maximum] as 0 to 1, e.g. Minimum 20,
            // Maximum 120 and Value 70 give 0.5; an empty range counts as full.
            return o == i ? 1 : (v - i) / (o - i);
        }

        //draw the SeperatorCtrl
        private StackPanel GetMarkStackCtrl(int i, string serializedElt)
        {
            StackPanel serArrayStk = new StackPanel();

            //add sepator ctrl 
            serArrayStk.Orientation = Orientation.Vertical;

            // Each mark gets its own rectangle rebuilt from the separator part's saved XAML,
            // because a WPF element can have only one parent and the part itself stays in the
            // template.
            using (XmlReader reader = XmlReader.Create(new StringReader(serializedElt)))
            {
                // The separator part is expected to be a Rectangle; its fill is replaced below
                // with opaque black and its size copied from the part.
                Rectangle serSeperatorCtrl = XamlReader.Load(reader) as Rectangle;

                SolidColorBrush solidFill = new SolidColorBrush();

                solidFill.Color = Color.FromArgb(255, 0, 0, 0);

                serSeperatorCtrl.Fill = solidFill;
                serSeperatorCtrl.Width = _seperator.Width;
                serSeperatorCtrl.Height = _seperator.Height;

                // With IsLastMarkOnly, a mark at i > 0 gets only a label reading LargeChange plus
                // RulerMark, e.g. "10mm", and its rectangle is not added; the mark at i == 0 stays
                // an empty panel.
                if (IsLastMarkOnly)
                {
                    if (i > 0)
                    {
                        serSeperatorCtrl.HorizontalAlignment = HorizontalAlignment.Right;

                        TextBlock serLastMarkLabel = new TextBlock();
                        serLastMarkLabel.Text = string.Format("{0}{1}",
                            LargeChange, RulerMark);

                        serLastMarkLabel.Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 100, 131));
                        serArrayStk.Children.Add(serLastMarkLabel);
                    }
                }
                else
                {
                    // The first rectangle is left-aligned so it sits on the track's start instead
                    // of being centred in its panel.
                    if (i == 0)
                    {
                        serSeperatorCtrl.HorizontalAlignment = HorizontalAlignment.Left;
                    }

                    serArrayStk.Children.Add(serSeperatorCtrl);

                    //add label for sepatorctrl
                    TextBlock serMarkLabel = new TextBlock();

                    // The label value is the mark's distance from zero, e.g. i = 3 with
                    // LargeChange 10 and RulerMark "mm" gives "30mm".
                    serMarkLabel.Text = string.Format("{0}{1}", i * LargeChange, RulerMark);
                    serMarkLabel.Foreground = new SolidColorBrush(Color.FromArgb(255, 81, 100, 131));
                    serArrayStk.Children.Add(serMarkLabel);
                }
            }

            return serArrayStk;
        }

        private StackPanel GetSmallMarkStackCtrl(int i, string serializedElt)
        {
            StackPanel serArrayStk = new StackPanel();

            //add sepator ctrl 
            serArrayStk.Orientation = Orientation.Vertical;

            using (XmlReader reader = XmlReader.Create(new StringReader(serializedElt)))
            {
                Rectangle serSeperatorCtrl = XamlReader.Load(reader) as Rectangle;

                if (null != serSeperatorCtrl)
                {
                    // Small marks copy the fill and size of the small separator part, which is
                    // expected to be a Rectangle.
                    serSeperatorCtrl.Fill = (_smallSeperator as Rectangle).Fill;
                    serSeperatorCtrl.Width = _smallSeperator.Width;
                    serSeperatorCtrl.Height = _smallSeperator.Height;
                }

                serArrayStk.Children.Add(serSeperatorCtrl);
            }

            return serArrayStk;
        }

        //get the percentage between 0-1 of the indicator value.
        private double GetOverburnningPercent()
        {
            // Relative to zero, not Minimum; with Maximum 0 the double division yields infinity or
            // NaN instead of throwing.
            return OverbunValue / Maximum;
        }

        //get the percentage between 0-1 of the Standard value.
        private double GetStandardPercent()
        {
            return StandardValue / Maximum;
        }

        //remove all children elements in progressbar, then init everything
        private void SetSeperators()
        {
            if (null == _seperator)
            {
                return;
            }

            if (null == _track)
            {
                return;
            }

            // Marks can only be positioned when the track part is a Canvas.
            Canvas cvsTrack = _track as Canvas;

            if (null == cvsTrack)
            {
                return;
            }

            // Major mark spacing: Maximum 100 and LargeChange 10 give 10 marks; on a 400-wide
            // control they sit 40 apart at 0, 40 ... 360, with none at the end itself. Spacing
            // uses this control's ActualWidth, not the track's.
            double totalCount = Maximum / LargeChange;
            double width = ActualWidth / totalCount;

            // Removes every previous mark, so repeated resizes rebuild the marks rather than pile
            // them up.
            cvsTrack.Children.Clear();

            //change data structure to string.
            string serializedElt = XamlWriter.Save(_seperator);

            //draw the seperator
            for (int i = 0; LargeChange > 0 && i < totalCount; i++)
            {
                if (i == 0)
                {
                    StackPanel tmpCtrl = GetMarkStackCtrl(i, serializedElt);

                    // Keeps the first mark's left unchanged, so it starts at the track's origin.
                    tmpCtrl.Loaded += (object s, RoutedEventArgs e) =>
                    {
                        FrameworkElement fe = (FrameworkElement)s;
 
                        Canvas.SetLeft(tmpCtrl, Canvas.GetLeft(fe));
                    }; 
                    
                    Canvas.SetLeft(tmpCtrl, width * i);
                    cvsTrack.Children.Add(tmpCtrl);
                }
                else
                {
                    StackPanel mCtrl = GetMarkStackCtrl(i, serializedElt);

                    // Runs on Loaded because ActualWidth is only known after layout; subtracting
                    // half of it centres the panel on its tick, e.g. left 40 with width 30 becomes
                    // 25.
                    mCtrl.Loaded += (object s, RoutedEventArgs e) =>
                    {
                        FrameworkElement fe = (FrameworkElement)s;
                        //make a translation for all seperator except the first one.
 
                        Canvas.SetLeft(mCtrl, Canvas.GetLeft(fe) - fe.ActualWidth / 2);
                    }; 
                    
                    Canvas.SetLeft(mCtrl, width * i);
                    cvsTrack.Children.Add(mCtrl);
                }
            }

            if (null != _smallSeperator)
            {
                // Places minor marks every SmallChange: Maximum 100 and SmallChange 2 give
                // positions every 8 units on a 400-wide control, starting at i = 1 so the origin
                // is skipped.
                double totalCountSmall = Maximum / SmallChange;
                double widthSmall = ActualWidth / totalCountSmall;

                serializedElt = XamlWriter.Save(_smallSeperator);

                if (!serializedElt.Equals(string.Empty))
                {
                    for (int i = 1; i < totalCountSmall; i++)
                    {
                        // Skips a minor position that falls on a mark already on the canvas,
                        // including minor marks added earlier in this loop.
                        if (CheckPoint(widthSmall * i, cvsTrack))
                        {
                            StackPanel tmpCtrl = GetSmallMarkStackCtrl(i, serializedElt);
                            tmpCtrl.Loaded += (object s, RoutedEventArgs e) =>
                            {
                                FrameworkElement fe = (FrameworkElement)s;
                                
                                //make a translation for all seperator except the first one.
                                Canvas.SetLeft(tmpCtrl, Canvas.GetLeft(fe) - fe.ActualWidth / 2);
                            };

                            Canvas.SetLeft(tmpCtrl, widthSmall * i);
                            cvsTrack.Children.Add(tmpCtrl);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when value lies between an existing child's left edge and half its
        /// rendered width past it; e.g. a child at 40 with RenderSize width 20 blocks 40 to 50.
        /// </summary>
        private bool CheckPoint(double value, Canvas cvs)
        {
            bool result = true;

            double left = 0;

            foreach (FrameworkElement item in cvs.Children)
            {
                left = Canvas.GetLeft(item);

                if (left <= value)
                {
                    if (value <= left + item.RenderSize.Width / 2)
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }

        #region Actions

        private void SetValueChanged()
        {
            // Every width calculation needs both parts. The order below matters because the
            // overburn width subtracts the normal width and the out-of width subtracts both.
            if (null == _track || null == _indicator)
            {
                return;
            }

            CaculateIndicatorWidth();
            CalculateOverBunningIndicatorWidth();
            CalculateOutOfIndicatorWidth();
        }

        private void Track_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Rebuilds the marks before the widths so both follow the new size.
            SetSeperators();
            SetValueChanged();
        }

        #endregion
    }
}
