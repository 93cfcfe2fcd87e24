/*
 * Empty abstract base from which store model classes derive; it holds no members.
 */
namespace CalleVex.Widget.AStore.Models
{
    public abstract class AStoreModelBase 
    {
    }

}
