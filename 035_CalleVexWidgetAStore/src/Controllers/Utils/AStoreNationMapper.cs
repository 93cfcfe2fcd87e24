/*
 * Declares an empty sealed class whose only member is a parameterless constructor.
 */
using CalleVex.Widget.AStore.Models;
using CalleVex.Widget.AStore.Controllers;

namespace CalleVex.Widget.AStore.Controllers.Utils
{
    public sealed class AStoreNationMapper
    {
		public AStoreNationMapper()
		{
		}
    }
}
