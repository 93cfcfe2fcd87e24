/*
 * Enumerations for the leap indicator, mode and stratum fields of an NTP header; none sets
 * explicit values, so members count from zero.
 */
namespace Kies.Plugin.AStore.Controllers.Commons {
    public enum _LeapIndicator {
        NoWarning,
        LastMinute61,
        LastMinute59,
        Alarm,
    }

    public enum _Mode {
        SymmetricActive,
        SymmetricPassive,
        Client,
        Server,
        Broadcast,
        Unknown,
    }

    public enum _Stratum {
        Unspecified,
        PrimaryReference,
        SecondaryReference,
        Reserved,
    }
}
