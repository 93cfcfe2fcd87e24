using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;

namespace CalleVex.Widget.PhoneBook.Data
{
    /// <summary>
    /// Holds back a collection's CollectionChanged listeners while many items change at once (all
    /// checked, all unchecked, several deleted), gives them back afterwards and tells them with one
    /// Reset that the whole list changed.
    /// </summary>
    public static class NotifyCollectionChangedHelper
    {
        private static readonly Dictionary<object, Delegate> _paused = new Dictionary<object, Delegate>();

        /// <summary>
        /// Detaches every listener; changes made until ResumeNotifyCollectionChaged reach nobody.
        /// A second pause of the same collection keeps the listeners of the first.
        /// </summary>
        public static void PasueNotifyCollectionChanged(INotifyCollectionChanged collection)
        {
            FieldInfo field = GetEventField(collection);
            if (field == null || _paused.ContainsKey(collection))
            {
                return;
            }
            _paused[collection] = (Delegate)field.GetValue(collection);
            field.SetValue(collection, null);
        }

        /// <summary>
        /// Gives back the listeners held by PasueNotifyCollectionChanged, before any that were
        /// added during the pause.
        /// </summary>
        public static void ResumeNotifyCollectionChaged(INotifyCollectionChanged collection)
        {
            Delegate held;
            FieldInfo field = GetEventField(collection);
            if (field == null || !_paused.TryGetValue(collection, out held))
            {
                return;
            }
            _paused.Remove(collection);
            field.SetValue(collection, Delegate.Combine(held, (Delegate)field.GetValue(collection)));
        }

        /// <summary>
        /// Raises one Reset on the collection.
        /// </summary>
        public static void Refresh(INotifyCollectionChanged collection)
        {
            if (collection == null)
            {
                return;
            }
            MethodInfo raise = collection.GetType().GetMethod("OnCollectionChanged",
                BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public,
                null, new Type[] { typeof(NotifyCollectionChangedEventArgs) }, null);
            if (raise != null)
            {
                raise.Invoke(collection, new object[] { new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset) });
            }
        }

        private static FieldInfo GetEventField(object collection)
        {
            for (Type type = collection == null ? null : collection.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.FieldType == typeof(NotifyCollectionChangedEventHandler))
                    {
                        return field;
                    }
                }
            }
            return null;
        }
    }
}
