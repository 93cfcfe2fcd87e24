/*
 * Maps page view-model types to view factories in a static dictionary that the static constructor
 * creates empty. GetPageView creates a view for the model's exact runtime type, sets its
 * DataContext to the model, and returns null when no factory is registered.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using Kies.Plugin.AStore.ViewModels;

namespace Kies.Plugin.AStore.Views.Controls
{        
    public static class AStoreViewInjector
    {
        private static Dictionary<Type, Func<FrameworkElement>> _pageViewDic;
        static AStoreViewInjector()
        {
            _pageViewDic = new Dictionary<Type, Func<FrameworkElement>>();
        }

        #region Injector Method
        /// <summary>
        /// PageViewModel에 해당하는 뷰 반환
        /// </summary>
        /// <param name="pageViewModel"></param>
        /// <returns></returns>
        public static FrameworkElement GetPageView(PageViewModelBase pageViewModel)
        {
            FrameworkElement view = null;

            // pageViewModel must not be null, because GetType is called on it directly.
            Type nodeType = pageViewModel.GetType();
            if (_pageViewDic.ContainsKey(nodeType))
            {
                view = _pageViewDic[nodeType]();
                view.DataContext = pageViewModel;
            }

            return view;
        }
       
        #endregion
    }
}
