/*
 * Maps a page view model's exact runtime type to a factory that builds its view. GetPageView runs
 * the factory, sets the new element's DataContext to that view model and returns it, or returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using CalleVex.Widget.AStore.ViewModels;

namespace CalleVex.Widget.AStore.Views.Controls
{
    public static class AStoreViewInjector
    {

        #region Language Injector
        static AStoreViewInjector()
        {
            _pageViewDic = new Dictionary<Type, Func<FrameworkElement>>();
        }
        #endregion

        #region Language
        private static Dictionary<Type, Func<FrameworkElement>> _pageViewDic;
        #endregion

        public static FrameworkElement GetPageView(PageViewModelBase pageViewModel)
        {
            FrameworkElement retVal = null;
            Type type = pageViewModel.GetType();
            // A subclass of a registered view model type finds no factory, because the lookup uses
            // only the exact type.
            if (_pageViewDic.ContainsKey(type))
            {
                retVal = _pageViewDic[type].Invoke();
                retVal.DataContext = pageViewModel;
            }

            return retVal;
        }
    }
    
}
