/*
 * Keeps a list of speed-dial entries. Clone copies each entry with ShortcutItem.Clone, so the
 * copies still share their contact objects.
 */
using System;
using System.Collections.Generic;

namespace Kies.Common.DeviceServiceLib.DeviceDataService.Data
{
    [Serializable]
    public class ShortcutItems : List<ShortcutItem>, ICloneable
    {
        public object Clone()
        {
            ShortcutItems newList = new ShortcutItems();

            ForEach(
                delegate(ShortcutItem item)
                {
                    newList.Add(item.Clone() as ShortcutItem);
                }
                );

            return newList;
        }

    }
}
