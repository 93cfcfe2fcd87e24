/*
 * Carries the previous and replacement store models for a change event, storing both exactly as
 * passed, nulls included.
 */
using Kies.Plugin.StoreLib.Models;
using System;

namespace Kies.Plugin.StoreLib.Arguments
{
    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(IContentsStoreModel oldValue, IContentsStoreModel newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// Public setters let any handler replace either value after construction.
        /// </summary>
        public IContentsStoreModel OldValue { get; set; }
        public IContentsStoreModel NewValue { get; set; }
    }
}
