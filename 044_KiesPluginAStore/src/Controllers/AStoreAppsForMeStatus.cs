/*
 * States of the apps-for-me choice: agreed, declined, failed, or switched off.
 */
namespace Kies.Plugin.AStore.Controllers {
    public enum AStoreAppsForMeStatus {
        AGREE_USE_APPS_FOR_ME,
        DISAGREE_USE_APPS_FOR_ME,
        ERROR,
        OFF
    }
}
