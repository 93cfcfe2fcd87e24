/*
 * Provides attached properties that switch an overlay on and off for a ListView. Setting
 * IsOverlayVirtualization to true adds a ListViewOverlayVirtualizerAdorner to the list's adorner
 * layer, at once if the list is loaded and otherwise on Loaded, and turns on deferred scrolling.
 * Setting it to false detaches the Loaded handler, removes the adorner and turns deferred
 * scrolling off. Updater only stores an ISupportListViewOverlayVirtualizer on the list, with no
 * change callback, and nothing here reads it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Kies.UI.Controls
{
    public static class ListViewOverlayVirtualizerHelper
    {
        /// <summary>
        /// The owner type given is ListViewOverlayVirtualizer, not this class. The default is
        /// false, so the callback first runs when the value is set to true.
        /// </summary>
        public static readonly DependencyProperty IsOverlayVirtualizationProperty =
          DependencyProperty.RegisterAttached("IsOverlayVirtualization", typeof(bool), typeof(ListViewOverlayVirtualizer),
                new FrameworkPropertyMetadata(false, OnIsOverlayVirtualizationChanged));
  
        public static bool GetIsOverlayVirtualization(ListView obj) { 
            return (bool)obj.GetValue(IsOverlayVirtualizationProperty); 
        }
        public static void SetIsOverlayVirtualization(ListView obj, bool value) { 
            obj.SetValue(IsOverlayVirtualizationProperty, value); 
        }
  
        public static readonly DependencyProperty UpdaterProperty =
          DependencyProperty.RegisterAttached("Updater", typeof(ISupportListViewOverlayVirtualizer), typeof(ListViewOverlayVirtualizerHelper),
                new FrameworkPropertyMetadata((PropertyChangedCallback)null));
  
        public static ISupportListViewOverlayVirtualizer GetUpdater(ListView obj) { 
            return (ISupportListViewOverlayVirtualizer)obj.GetValue(UpdaterProperty); 
        }
  
        public static void SetUpdater(ListView obj, ISupportListViewOverlayVirtualizer value) { 
            obj.SetValue(UpdaterProperty, value); 
        }
  
        private static void OnIsOverlayVirtualizationChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            // The callback casts the target to ListView, so the property is meant to be set only
            // on ListView elements.
            var ListView = sender as ListView;
            if((bool)e.NewValue) {
                // The adorner layer is looked up during initialization, so setup waits for Loaded
                // when the list is not loaded yet. That handler stays attached until the overlay is
                // turned off, and a later Loaded adds the overlay only when the list has none.
                if(ListView.IsLoaded) InitializeVirtializer(ListView);
                else { ListView.Loaded -= OnListViewLoaded; ListView.Loaded += OnListViewLoaded; }
            } else {
                // The handler is detached before removal, so a list that has not loaded yet will
                // not get the overlay once it loads.
                ListView.Loaded -= OnListViewLoaded;
                UnInitializeVirtualizer(ListView);
            }
        }
        private static void OnListViewLoaded(object sender, RoutedEventArgs e) {
            var ListView = (ListView)sender;
            var AdornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(ListView);
            var Adorners = AdornerLayer != null ? AdornerLayer.GetAdorners(ListView) : null;
            // Loaded can fire again when the list re-enters the tree, and this check keeps a
            // second adorner from being stacked over the first.
            if(Adorners == null || !Adorners.Any(A => A is ListViewOverlayVirtualizerAdorner)) InitializeVirtializer(ListView);
        }
        private static void InitializeVirtializer(ListView ListView) {
            var AdornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(ListView);
            var Adorner = new ListViewOverlayVirtualizerAdorner(ListView);
            AdornerLayer.Add(Adorner);
            // With deferred scrolling, the ScrollViewer moves the content only after a thumb drag
            // ends, not on every drag step.
            ScrollViewer.SetIsDeferredScrollingEnabled(ListView, true);
        }
        private static void UnInitializeVirtualizer(ListView ListView) {
            var AdornerLayer = System.Windows.Documents.AdornerLayer.GetAdornerLayer(ListView);
            // With no adorner layer there is nothing to remove, and deferred scrolling is left
            // unchanged.
            if(AdornerLayer==null) return;

            // Only the first matching adorner is removed.
            var target = AdornerLayer.GetAdorners(ListView).FirstOrDefault(A => A is ListViewOverlayVirtualizerAdorner);
            if(target!=null) AdornerLayer.Remove(target);
            ScrollViewer.SetIsDeferredScrollingEnabled(ListView, false);
        }
    }
}
