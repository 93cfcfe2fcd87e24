/*
 * Declares a contract with Migrate and Rollback operations, each reporting success as a bool.
 */
namespace Kies.Common.MediaDB
{
    interface IMigrator
    {
        bool Migrate();
        bool Rollback();
    }
}
