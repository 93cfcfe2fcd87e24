/*
 * Exposes localized text as read-only static string properties of Res. Each getter passes its own
 * key name and resourceCulture to the class's ResourceManager.GetString and returns whatever that
 * lookup yields. No property stores or caches a value, so every read repeats the lookup and
 * reflects the culture and resource sets in effect at that moment. The properties share no state
 * with one another beyond ResourceManager and resourceCulture, and they can be read in any order.
 * Keys fall into families by prefix, and numeric or letter suffixes within a family mark separate
 * entries.
 */
namespace Kies.Locale.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Res {
        
        /// <summary>
        /// Every getter below works the same way. ResourceManager.GetString(name, culture) searches
        /// the resource set for the given culture first, then that culture's parents, then the
        /// neutral resources. For example, with resourceCulture set to de-AT it checks de-AT, then
        /// de, then the neutral set. If no set in that chain holds the key, it returns null. If
        /// resourceCulture is null, it uses the current thread's UI culture instead. If the entry
        /// exists but is not a string, it throws InvalidOperationException rather than returning a
        /// value.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryButton16 {
            get {
                // The literal passed here is the actual lookup key, and the compiler never checks
                // it against the resource file. Renaming the property leaves the lookup unchanged,
                // while editing this literal, or renaming the entry in the resources alone, makes
                // the getter return null at run time with no build error.
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryButton16", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numeric suffix only separates keys. Nothing in this class orders, counts or
        /// enumerates the Button entries, so Button16 has no relation in code to Button2 or
        /// Button9, and adding or removing one affects no other property.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryButton2 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryButton2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Button2_1 is a distinct key from Button2. Reading one property never reads or falls back
        /// to the other, so a caller that shows both texts must read both properties, and each read
        /// may come from a different level of the culture fallback chain.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryButton2_1 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryButton2_1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like Button2 and Button2_1, the Button3 and Button3_1 pair are two separate lookups. A
        /// translation present for only one of them leaves the other falling back to a parent or
        /// neutral culture, so the two strings can appear in different languages.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryButton3 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryButton3", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryButton3_1 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryButton3_1", resourceCulture);
            }
        }
        
        /// <summary>
        /// As a static getter with no setter, this value cannot be assigned from outside. To change
        /// the text, edit the resource entry for this key in the matching culture's resources, not
        /// this code.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryButton4 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryButton4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Button5 and Button5_1 follow the same split-key pattern as the other suffixed pairs.
        /// Each returns null independently if its own key is absent everywhere in the fallback
        /// chain.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryButton5 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryButton5", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryButton5_1 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryButton5_1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Button9 is an ordinary lookup with no special handling. A null result reaches the caller
        /// unchanged, and passing that null as the format to string.Format throws
        /// ArgumentNullException.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryButton9 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryButton9", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Complete1 through Complete6 keys are independent entries. The getter does not
        /// assemble or join them, so any combined message is built by the caller from separate
        /// reads, each paying for its own lookup.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryComplete1 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryComplete1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryComplete2 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryComplete2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each read repeats the search through the resource manager. A caller that needs this text
        /// several times in one operation can keep the returned string in a local variable, so a
        /// culture change partway through cannot mix languages.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryComplete3 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryComplete3", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryComplete4 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryComplete4", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryComplete5 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryComplete5", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryComplete6 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryComplete6", resourceCulture);
            }
        }
        
        /// <summary>
        /// Failed1 and Failed2 are fetched on their own like every other key. Reading them performs
        /// no logging, state change or error reporting, because the getter only returns text.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryFailed1 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryFailed1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryFailed2 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryFailed2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Notice1 through Notice10 are separate keys. Notice10 is declared right after Notice1 and
        /// before Notice2, so member order here does not follow numeric order, and code should use
        /// the property names rather than position.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryNotice1 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice1", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two-digit suffix makes Notice10 a key of its own and not a continuation of Notice1.
        /// A lookup for "FUS_MSG_EmergencyRecoveryNotice1" never matches this entry, since the
        /// whole key string is compared, not a prefix.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryNotice10 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice10", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryNotice2 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryNotice3 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice3", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with the other Notice entries, a missing translation for a culture falls back to the
        /// parent or neutral resource for this key alone. It never borrows text from a neighbouring
        /// Notice number.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryNotice4 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice4", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryNotice5 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice5", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryNotice6 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice6", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryNotice7 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice7", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryNotice8 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice8", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryNotice9 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryNotice9", resourceCulture);
            }
        }
        
        /// <summary>
        /// The OnDiffPC keys use zero-padded suffixes from _01 to _10. The padding is part of each
        /// key, so a resource named with an unpadded suffix such as _1 would not be found by this
        /// getter, which would return null.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_01 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_01", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_02 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_02", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_03 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_03", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter is a plain lookup with no arguments. Any placeholders inside the stored text
        /// stay unresolved until a caller formats the returned string.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_04 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_04", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_05 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_05", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_06 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_06", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_07 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_07", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_08 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_08", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_09 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_09", resourceCulture);
            }
        }
        
        /// <summary>
        /// _10 ends the zero-padded OnDiffPC series shown here. Adding an _11 entry takes both a
        /// new resource entry and a new property with the exact matching literal, since nothing
        /// generates or discovers keys at run time.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryOnDiffPC_10 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryOnDiffPC_10", resourceCulture);
            }
        }
        
        /// <summary>
        /// State1 through State7 are independent lookups. Nothing here maps a numeric state value
        /// to one of these properties, so any such mapping lives with the caller, and a state
        /// number outside one to seven has no property here.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryState1 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryState1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryState2 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryState2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryState3 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryState3", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryState4 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryState4", resourceCulture);
            }
        }
        
        /// <summary>
        /// The property returns the same text for a given culture and resource set each time.
        /// Reading it has no side effects, so repeated reads during a state change leave nothing to
        /// reset.
        /// </summary>
        public static string FUS_MSG_EmergencyRecoveryState5 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryState5", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryState6 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryState6", resourceCulture);
            }
        }
        
        public static string FUS_MSG_EmergencyRecoveryState7 {
            get {
                return ResourceManager.GetString("FUS_MSG_EmergencyRecoveryState7", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Error_ keys are ordinary string lookups. The getter raises no exception for the
        /// error it names; it only supplies text. A null return still means the key is absent from
        /// every resource set in the fallback chain.
        /// </summary>
        public static string FUS_MSG_Error_EmptyVersion {
            get {
                return ResourceManager.GetString("FUS_MSG_Error_EmptyVersion", resourceCulture);
            }
        }
        
        public static string FUS_MSG_Error_ModelInfo {
            get {
                return ResourceManager.GetString("FUS_MSG_Error_ModelInfo", resourceCulture);
            }
        }
        
        public static string FUS_MSG_Error_ModelName {
            get {
                return ResourceManager.GetString("FUS_MSG_Error_ModelName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error_ModelNameSN is its own key. The getter does not combine Error_ModelName and
        /// Error_SN, so changing either of those entries leaves this text unchanged.
        /// </summary>
        public static string FUS_MSG_Error_ModelNameSN {
            get {
                return ResourceManager.GetString("FUS_MSG_Error_ModelNameSN", resourceCulture);
            }
        }
        
        public static string FUS_MSG_Error_Retry {
            get {
                return ResourceManager.GetString("FUS_MSG_Error_Retry", resourceCulture);
            }
        }
        
        public static string FUS_MSG_Error_SN {
            get {
                return ResourceManager.GetString("FUS_MSG_Error_SN", resourceCulture);
            }
        }
        
        public static string FUS_MSG_Error_SNInfo {
            get {
                return ResourceManager.GetString("FUS_MSG_Error_SNInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// The FirmwareUpgrade_Initialization keys run from _01 to _11 with zero padding. Each is
        /// fetched separately, and keeping the literal exactly matched to the resource name matters
        /// because the padded form is what the lookup compares.
        /// </summary>
        public static string FUS_MSG_FirmwareUpgrade_Initialization_01 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_01", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgrade_Initialization_02 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_02", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgrade_Initialization_03 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_03", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgrade_Initialization_04 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_04", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgrade_Initialization_05 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_05", resourceCulture);
            }
        }
        
        /// <summary>
        /// A translation added for this key in a specific culture takes effect for that culture
        /// without any change here. The getter reads whatever the fallback chain resolves at call
        /// time.
        /// </summary>
        public static string FUS_MSG_FirmwareUpgrade_Initialization_06 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_06", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgrade_Initialization_07 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_07", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgrade_Initialization_08 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_08", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgrade_Initialization_09 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_09", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgrade_Initialization_10 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_10", resourceCulture);
            }
        }
        
        /// <summary>
        /// _11 is the highest Initialization suffix declared in this class. A caller indexing these
        /// by number has no array to lean on, because each value is reachable only through its own
        /// named property.
        /// </summary>
        public static string FUS_MSG_FirmwareUpgrade_Initialization_11 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgrade_Initialization_11", resourceCulture);
            }
        }
        
        /// <summary>
        /// FirmwareUpgradeFailed with no suffix is a distinct key from FirmwareUpgradeFailed1
        /// through FirmwareUpgradeFailed9. Each of the ten getters does its own lookup, and none
        /// falls back to the unsuffixed entry.
        /// </summary>
        public static string FUS_MSG_FirmwareUpgradeFailed {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgradeFailed1 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgradeFailed2 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgradeFailed3 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed3", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter is an unconditional lookup and carries no upgrade logic. Its result depends
        /// only on resourceCulture and the resources loaded by the resource manager.
        /// </summary>
        public static string FUS_MSG_FirmwareUpgradeFailed4 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed4", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgradeFailed5 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed5", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgradeFailed6 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed6", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgradeFailed7 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed7", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgradeFailed8 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed8", resourceCulture);
            }
        }
        
        public static string FUS_MSG_FirmwareUpgradeFailed9 {
            get {
                return ResourceManager.GetString("FUS_MSG_FirmwareUpgradeFailed9", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is read exactly like the rest. The getter contains no version check or
        /// condition, so it always attempts the lookup whenever the property is read.
        /// </summary>
        public static string FUS_MSG_GingerBread_Notice {
            get {
                return ResourceManager.GetString("FUS_MSG_GingerBread_Notice", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Information keys are independent lookups. A null result from one does not affect the
        /// others, since each getter performs its own search.
        /// </summary>
        public static string FUS_MSG_InformationConsent {
            get {
                return ResourceManager.GetString("FUS_MSG_InformationConsent", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InformationInputDevice {
            get {
                return ResourceManager.GetString("FUS_MSG_InformationInputDevice", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InformationStationery1 {
            get {
                return ResourceManager.GetString("FUS_MSG_InformationStationery1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InformationStationery2 {
            get {
                return ResourceManager.GetString("FUS_MSG_InformationStationery2", resourceCulture);
            }
        }
        
        /// <summary>
        /// AskProgress and AskProgress2 are separate keys. The trailing 2 is part of the key name
        /// and does not select a second variant at run time.
        /// </summary>
        public static string FUS_MSG_InitialDevice_AskProgress {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_AskProgress", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_AskProgress2 {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_AskProgress2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_Caution {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_Caution", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_CheckInfo {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_CheckInfo", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_Continue {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_Continue", resourceCulture);
            }
        }
        
        /// <summary>
        /// CurrentVer and CurrentVer2 are two lookups. Neither getter inserts a version number, so
        /// any version value shown with this text comes from caller formatting or concatenation.
        /// </summary>
        public static string FUS_MSG_InitialDevice_CurrentVer {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_CurrentVer", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_CurrentVer2 {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_CurrentVer2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_DeleteData {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_DeleteData", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_DeviceInfo {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_DeviceInfo", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_EnterInfo {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_EnterInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// InfoProgress and InfoProgress2 are fetched independently, and each may resolve at a
        /// different level of the culture fallback chain if only one has been translated.
        /// </summary>
        public static string FUS_MSG_InitialDevice_InfoProgress {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_InfoProgress", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_InfoProgress2 {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_InfoProgress2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_Init {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_Init", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_InitialVer {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_InitialVer", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_InitInfo {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_InitInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is only a label lookup. It performs no version query or comparison, and its text
        /// stays the same no matter what device or version is involved.
        /// </summary>
        public static string FUS_MSG_InitialDevice_LatestVer {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_LatestVer", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_ModelName {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_ModelName", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_NotSupport {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_NotSupport", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_Reset {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_Reset", resourceCulture);
            }
        }
        
        /// <summary>
        /// Restore and Restore2 are independent entries. Reading either property triggers nothing
        /// beyond returning the stored string for the current culture.
        /// </summary>
        public static string FUS_MSG_InitialDevice_Restore {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_Restore", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_Restore2 {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_Restore2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_SerialNumber {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_SerialNumber", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_Start {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_Start", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDevice_Title {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDevice_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// InitialDeviceFail1, InitialDeviceFail2 and InitialDeviceFailTitle are three separate
        /// keys. A caller that builds a title and body must read each one, and any of them can be
        /// null on its own if its key is absent.
        /// </summary>
        public static string FUS_MSG_InitialDeviceFail1 {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDeviceFail1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDeviceFail2 {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDeviceFail2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialDeviceFailTitle {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialDeviceFailTitle", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InitialNewVersion {
            get {
                return ResourceManager.GetString("FUS_MSG_InitialNewVersion", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InputDeviceinform {
            get {
                return ResourceManager.GetString("FUS_MSG_InputDeviceinform", resourceCulture);
            }
        }
        
        /// <summary>
        /// Install_USB_Driver and Install_USB_Driver2 are separate lookups. The getter installs
        /// nothing and checks nothing; it returns text only.
        /// </summary>
        public static string FUS_MSG_Install_USB_Driver {
            get {
                return ResourceManager.GetString("FUS_MSG_Install_USB_Driver", resourceCulture);
            }
        }
        
        public static string FUS_MSG_Install_USB_Driver2 {
            get {
                return ResourceManager.GetString("FUS_MSG_Install_USB_Driver2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_InvalidAddress {
            get {
                return ResourceManager.GetString("FUS_MSG_InvalidAddress", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NEED_AGENT_UPDATE {
            get {
                return ResourceManager.GetString("FUS_MSG_NEED_AGENT_UPDATE", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is one key among several that share a similar name prefix. Its lookup is
        /// independent of the EmergencyRecovery families above and uses the same culture fallback
        /// rules.
        /// </summary>
        public static string FUS_MSG_NetworkFailedForEmergencyRecovery {
            get {
                return ResourceManager.GetString("FUS_MSG_NetworkFailedForEmergencyRecovery", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotAllowedIP {
            get {
                return ResourceManager.GetString("FUS_MSG_NotAllowedIP", resourceCulture);
            }
        }
        
        /// <summary>
        /// Storage01 and Storage02 use zero-padded suffixes. A resource entry named Storage1 would
        /// not match either getter.
        /// </summary>
        public static string FUS_MSG_NotEnough_Storage01 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotEnough_Storage01", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotEnough_Storage02 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotEnough_Storage02", resourceCulture);
            }
        }
        
        public static string FUS_MSG_Notice_PortSearch {
            get {
                return ResourceManager.GetString("FUS_MSG_Notice_PortSearch", resourceCulture);
            }
        }
        
        public static string FUS_MSG_Notice_Reconnection {
            get {
                return ResourceManager.GetString("FUS_MSG_Notice_Reconnection", resourceCulture);
            }
        }
        
        /// <summary>
        /// The NotReady_Caution_Desc keys use a two-level suffix such as Desc1_1 and Desc2_3. The
        /// full string is the key, so Desc1_1 and Desc2_1 are unrelated lookups with nothing
        /// linking them in code.
        /// </summary>
        public static string FUS_MSG_NotReady_Caution_Desc1_1 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_Caution_Desc1_1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_Caution_Desc1_2 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_Caution_Desc1_2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_Caution_Desc1_3 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_Caution_Desc1_3", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_Caution_Desc1_4 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_Caution_Desc1_4", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_Caution_Desc2_1 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_Caution_Desc2_1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_Caution_Desc2_2 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_Caution_Desc2_2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_Caution_Desc2_3 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_Caution_Desc2_3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Caution1 and Caution2 are separate from the Desc keys above. Reading a Caution property
        /// does not fetch any matching Desc entries.
        /// </summary>
        public static string FUS_MSG_NotReady_Caution1 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_Caution1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_Caution2 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_Caution2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_GS2 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_GS2", resourceCulture);
            }
        }
        
        /// <summary>
        /// TAB1 through TAB5 are plain independent lookups. Each getter returns its own entry or
        /// null, with no shared fallback among the numbered keys.
        /// </summary>
        public static string FUS_MSG_NotReady_TAB1 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_TAB1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_TAB2 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_TAB2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_TAB3 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_TAB3", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_TAB4 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_TAB4", resourceCulture);
            }
        }
        
        public static string FUS_MSG_NotReady_TAB5 {
            get {
                return ResourceManager.GetString("FUS_MSG_NotReady_TAB5", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three input-guide keys and the two retry-guide keys are separate lookups. Choosing
        /// between first-attempt and retry text is up to the caller, because these getters take no
        /// parameters.
        /// </summary>
        public static string FUS_MSG_ODEPasswordInputGuide1 {
            get {
                return ResourceManager.GetString("FUS_MSG_ODEPasswordInputGuide1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_ODEPasswordInputGuide2 {
            get {
                return ResourceManager.GetString("FUS_MSG_ODEPasswordInputGuide2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_ODEPasswordInputGuide3 {
            get {
                return ResourceManager.GetString("FUS_MSG_ODEPasswordInputGuide3", resourceCulture);
            }
        }
        
        public static string FUS_MSG_ODEPasswordInputRetryGuide1 {
            get {
                return ResourceManager.GetString("FUS_MSG_ODEPasswordInputRetryGuide1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_ODEPasswordInputRetryGuide2 {
            get {
                return ResourceManager.GetString("FUS_MSG_ODEPasswordInputRetryGuide2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The OS_Change_Caution family mixes bare numbers with suffixes such as _M, _Modify, _Add,
        /// _1 and _2. Every combination is a separate key, and no getter here falls back from a
        /// suffixed form to the bare one.
        /// </summary>
        public static string FUS_MSG_OS_Change_Caution_Desc {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution_Desc", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution_Info_M {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution_Info_M", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution_Not_Support {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution_Not_Support", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution_Title {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution_Title", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution1 {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Caution1_M and Caution1_Modify are two distinct keys that share a prefix. Because
        /// GetString compares the whole name, neither lookup can ever return the other's text.
        /// </summary>
        public static string FUS_MSG_OS_Change_Caution1_M {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution1_M", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution1_Modify {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution1_Modify", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution2 {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution2_M {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution2_M", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution3 {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution3", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution3_M {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution3_M", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution4 {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Caution4_1 and Caution4_2 sit beside Caution4 and Caution4_M as four separate lookups.
        /// Any of them can be null on its own if only some are present in the resources.
        /// </summary>
        public static string FUS_MSG_OS_Change_Caution4_1 {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution4_1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution4_2 {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution4_2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution4_M {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution4_M", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution5 {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution5", resourceCulture);
            }
        }
        
        /// <summary>
        /// Caution5_Add is read independently of Caution5. The getter does not append one to the
        /// other; any combining is done by the caller.
        /// </summary>
        public static string FUS_MSG_OS_Change_Caution5_Add {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution5_Add", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OS_Change_Caution5_M {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution5_M", resourceCulture);
            }
        }
        
        /// <summary>
        /// Caution6_M is declared without a bare Caution6 property in this class, so reading this
        /// getter is the only way this class reaches that text.
        /// </summary>
        public static string FUS_MSG_OS_Change_Caution6_M {
            get {
                return ResourceManager.GetString("FUS_MSG_OS_Change_Caution6_M", resourceCulture);
            }
        }
        
        /// <summary>
        /// The OSMR keys are ordinary lookups. The version-related names carry no version value, so
        /// the returned text is fixed per culture and any numbers have to be added by the caller.
        /// </summary>
        public static string FUS_MSG_OSMR_LatestVersion {
            get {
                return ResourceManager.GetString("FUS_MSG_OSMR_LatestVersion", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OSMR_Notice1 {
            get {
                return ResourceManager.GetString("FUS_MSG_OSMR_Notice1", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OSMR_Notice2 {
            get {
                return ResourceManager.GetString("FUS_MSG_OSMR_Notice2", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OSMR_Notice3 {
            get {
                return ResourceManager.GetString("FUS_MSG_OSMR_Notice3", resourceCulture);
            }
        }
        
        public static string FUS_MSG_OSMR_OSVersion {
            get {
                return ResourceManager.GetString("FUS_MSG_OSMR_OSVersion", resourceCulture);
            }
        }
        
        /// <summary>
        /// This getter returns only the text. It does not open a popup or trigger any other action
        /// when read.
        /// </summary>
        public static string FUS_MSG_OSMR_PopupNotice {
            get {
                return ResourceManager.GetString("FUS_MSG_OSMR_PopupNotice", resourceCulture);
            }
        }
        
        /// <summary>
        /// PFS_DeleteData and PFS_DeleteMyfiles are separate keys. Reading them deletes nothing and
        /// returns only the localized string.
        /// </summary>
        public static string FUS_MSG_PFS_DeleteData {
            get {
                return ResourceManager.GetString("FUS_MSG_PFS_DeleteData", resourceCulture);
            }
        }
        
        public static string FUS_MSG_PFS_DeleteMyfiles {
            get {
                return ResourceManager.GetString("FUS_MSG_PFS_DeleteMyfiles", resourceCulture);
            }
        }
        
        /// <summary>
        /// Phone_Recovery01 and Phone_Recovery02 use zero-padded suffixes like the other padded
        /// families. An entry named Phone_Recovery1 would not be found by this getter.
        /// </summary>
        public static string FUS_MSG_Phone_Recovery01 {
            get {
                return ResourceManager.GetString("FUS_MSG_Phone_Recovery01", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last property in this part of Res. Like every getter above, it returns null
        /// when the key is absent from every resource set in the fallback chain, and it throws
        /// InvalidOperationException when the stored entry is not a string.
        /// </summary>
        public static string FUS_MSG_Phone_Recovery02 {
            get {
                return ResourceManager.GetString("FUS_MSG_Phone_Recovery02", resourceCulture);
            }
        }
    }
}
