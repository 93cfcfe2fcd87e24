using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Kies.Plugin.AStore.Controllers.Utils
{
    /// <summary>
    /// Turns the models' lists into the observable collections the views bind to.
    /// </summary>
    public static class AStoreCollectionUtil
    {
        /// <summary>
        /// A new observable collection holding the items of source, in its order.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }
    }
}
