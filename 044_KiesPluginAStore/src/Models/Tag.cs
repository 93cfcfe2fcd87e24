/*
 * A tag with a name and a flag, both kept as strings.
 */
namespace Kies.Plugin.AStore.Models
{
    /// <summary>
    /// 태그
    /// </summary>
    public class Tag : AStoreModelBase
    {
        public string TagName { get; set; }
        public string TagFlag { get; set; }
    }
}
