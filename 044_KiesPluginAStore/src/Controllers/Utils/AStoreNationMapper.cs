/*
 * Declares an empty sealed class whose only member is a parameterless constructor.
 */
namespace Kies.Plugin.AStore.Controllers.Utils
{
  public sealed class AStoreNationMapper
  {
    public AStoreNationMapper() { }
  }
}
