// Stand-in for the AMG.Lasso music-metadata client library (not served by any registry).
// Written from its callers in Kies.Interface and Kies.Common: an entity is a record with an
// identifier and a name.
namespace AMG.Lasso
{
    public interface IEntity
    {
        string Id { get; set; }
        string Name { get; set; }
    }

    public class Entity : IEntity
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
