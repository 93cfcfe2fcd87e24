/*
 * Attaches a popup tip to any FrameworkElement through two attached string values, a description
 * and a subject, that share one change callback. On a change to either, the callback reads the new
 * value from the event arguments and the other value from the element. It closes the TipGuide kept
 * in a third attached value and, when the description is non-empty, stores a new one in its place.
 * The description alone decides whether a tip exists; a subject by itself never creates one.
 */
using System;
using System.Windows;
using CalleVex.UI.Controls;
using System.Windows.Controls;

namespace CalleVex.UI.Common
{
    public class TipGuideManager
    {
        /// <summary>
        /// Setting this to null or "" removes the element's tip; any other string rebuilds it with
        /// the current subject.
        /// </summary>
        public static readonly DependencyProperty TipGuideDescriptionProperty = DependencyProperty.RegisterAttached("TipGuideDescription", typeof(string), typeof(FrameworkElement), new PropertyMetadata(null, OnTipGuidePropertyChanged));
        public static string GetTipGuideDescription(DependencyObject depObj)
        {
            return depObj.GetValue(TipGuideDescriptionProperty) as string;
        }
        public static void SetTipGuideDescription(DependencyObject depObj, string value)
        {
            depObj.SetValue(TipGuideDescriptionProperty, value);
        }

        /// <summary>
        /// A change here rebuilds the tip with the new subject only when a description is already
        /// present; otherwise it just closes any existing tip.
        /// </summary>
        public static readonly DependencyProperty TipGuideSubjectProperty = DependencyProperty.RegisterAttached("TipGuideSubject", typeof(string), typeof(FrameworkElement), new PropertyMetadata(null, OnTipGuidePropertyChanged));
        public static string GetTipGuideSubject(DependencyObject depObj)
        {
            return depObj.GetValue(TipGuideSubjectProperty) as string;
        }
        public static void SetTipGuideSubject(DependencyObject depObj, string value)
        {
            depObj.SetValue(TipGuideSubjectProperty, value);
        }

        /// <summary>
        /// Holds each element's current TipGuide so the next change can close it. It has no
        /// callback and no Get/Set accessors are declared for it.
        /// </summary>
        public static readonly DependencyProperty TipGuideProperty = DependencyProperty.RegisterAttached("TipGuide", typeof(TipGuide), typeof(FrameworkElement), new PropertyMetadata(null));

        private static void OnTipGuidePropertyChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs args)
        {
            FrameworkElement elem = depObj as FrameworkElement;
            if (elem != null)
            {
                String description = null;
                String subject = null;

                // The changed property's value comes from args.NewValue, because the pair is
                // rebuilt on every change and the other half is read back from the element.
                if (args.Property == TipGuideDescriptionProperty)
                {
                    description = args.NewValue as String;
                    subject = depObj.GetValue(TipGuideSubjectProperty) as String;
                }
                else if (args.Property == TipGuideSubjectProperty)
                {
                    description = depObj.GetValue(TipGuideDescriptionProperty) as String;
                    subject = args.NewValue as String;
                }

                if (description != null && description.Length > 0)
                {
                    // The previous tip is closed before a new one replaces it; skipping this would
                    // leave the old popup open with nothing referencing it.
                    TipGuide oldTipGuide = (TipGuide)elem.GetValue(TipGuideProperty);

                    if (oldTipGuide != null)
                    {
                        oldTipGuide.CloseTipGuide();
                    }                    

                    // The new tip targets the element and is given the application's main window;
                    // the horizontal offset of -15 shifts it left.
                    TipGuide tipGuide = new TipGuide(elem, Application.Current.MainWindow);
                    tipGuide.HorizontalOffset = -15;

                    tipGuide.Subject = subject;
                    tipGuide.Description = description;                    
                    
                    elem.SetValue(TipGuideProperty, tipGuide);                    
                }
                else
                {
                    // A tip is closed and cleared only when one exists, so an empty description on
                    // an element without a tip does nothing.
                    TipGuide oldTipGuide = (TipGuide)elem.GetValue(TipGuideProperty);
                    if (oldTipGuide != null)
                    {
                        oldTipGuide.CloseTipGuide();
                        elem.ClearValue(TipGuideProperty);
                    }
                }
            }
        }
    }
}
