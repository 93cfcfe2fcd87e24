/*
 * Turns a line-map entry passed as a command parameter into navigation. Each known entry type
 * navigates to its page name, carrying its own argument object when it has one. Anything
 * unrecognised goes to the home page.
 */
using System;
using System.Collections.Generic;
using Kies.MVVM;
using Kies.Plugin.AStore.Controllers;
using Kies.Plugin.AStore.Controllers.Utils;
using Kies.Plugin.AStore.Controllers.Commons;
using Kies.Plugin.AStore.Interfaces;

namespace Kies.Plugin.AStore.ViewModels
{
    public abstract partial class PageViewModelBase
    {        

#region Private members
#endregion
#region Public Properties
#endregion
#region Constructor, Destructor
#endregion
#region Abstract implementation
        #endregion

        #region Private methods
        private void GotoLineMapHistory(object param)
        {
            // The branches are tested in order, so a parameter matching an earlier type never
            // reaches a later test. The plain AStoreLineMapItem test comes after the three
            // specific kinds.
            if (param is AStoreSubCategoryListLineMapItem)
            {
                AStoreSubCategoryListLineMapItem lineMapItem = param as AStoreSubCategoryListLineMapItem;
                Navigate(lineMapItem.PageViewName, lineMapItem.SubCategoryArgs);
            } 
            else if (param is AStoreCategoryListLineMapItem)
            {
                AStoreCategoryListLineMapItem lineMapItem = param as AStoreCategoryListLineMapItem;
                Navigate(lineMapItem.PageViewName, lineMapItem.CategoryArgs);
            }
            else if (param is AStoreSearchResultListLineMapItem)
            {
                AStoreSearchResultListLineMapItem lineMapItem = param as AStoreSearchResultListLineMapItem;
                Navigate(lineMapItem.PageViewName, lineMapItem.SearchResultArgs);
            }
            else if (param is AStoreLineMapItem)
            {
                // From the report-an-issue page, an entry for the purchase history detail page
                // steps back with GotoLineMapPrev instead of navigating by name without arguments.
                if ((this.GetType() == typeof(ReportAnIssueViewModel)) 
                    && (((AStoreLineMapItem)param).PageViewName).Equals(PageName.PurchaseHistoryDetail))
                {
                    GotoLineMapPrev();
                } 
                else
                {
                    Navigate(((AStoreLineMapItem)param).PageViewName);
                }
            }
            else
            {
                // Also reached for null, since an is test is false for null.
                Manager.NavigateHome();
            }
        }

#endregion
#region Loadable implementation
        #endregion

    }
}
