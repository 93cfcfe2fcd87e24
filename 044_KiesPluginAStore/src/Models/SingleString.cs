/*
 * Model that carries a single string value in the AStoreModelBase shape.
 */
namespace Kies.Plugin.AStore.Models
{
    public class SingleString : AStoreModelBase
    {
        public string SingleStringValue { get; set; }
    }
}
