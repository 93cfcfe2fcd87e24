// Stand-in for the AMG.Lasso music-metadata client library (not served by any registry).
// Written from its callers in Kies.Interface and Kies.Common: an entity is a record with an
// identifier, a name, the name's reading and sort key, and the culture it was looked up in.
using System.Globalization;

namespace AMG.Lasso
{
    public interface IEntity
    {
        string Id { get; set; }
        string Name { get; set; }
        string NameYomi { get; set; }
        string KeyName { get; set; }
        CultureInfo Culture { get; set; }
    }

    public class Entity : IEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string NameYomi { get; set; }
        public string KeyName { get; set; }
        public CultureInfo Culture { get; set; }
    }
}
