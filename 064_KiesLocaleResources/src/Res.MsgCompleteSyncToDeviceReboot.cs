/*
 * Exposes localized message text as static, get-only string properties of the partial class Res,
 * one property per message key. Each getter passes a string literal spelled exactly like its own
 * property name, together with resourceCulture, to ResourceManager.GetString and returns that
 * result unchanged. Nothing is cached, formatted or combined here, so every read performs a fresh
 * lookup. The properties share only ResourceManager and resourceCulture, do not depend on each
 * other, and need no particular order of calls.
 */
namespace Kies.Locale.Resources {
    public partial class Res {
        
        /// <summary>
        /// Every getter in this class follows the same pattern: the key literal matches the
        /// property name character for character. Renaming the property alone leaves the lookup
        /// untouched. Editing the literal alone makes the property read a different entry while
        /// keeping its old name.
        /// </summary>
        public static string MSG_CompleteSyncPodcastDevice {
            get {
                // ResourceManager and resourceCulture are read again on every access. A change to
                // resourceCulture made before a read is therefore what this getter and all its
                // siblings pass on. A string returned earlier is immutable and keeps the text it
                // had.
                return ResourceManager.GetString("MSG_CompleteSyncPodcastDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Podcast, Ringtone and Video variants differ only in their key literal. They all pass
        /// the same resourceCulture, so one culture setting applies to the whole set from their
        /// next reads onward.
        /// </summary>
        public static string MSG_CompleteSyncRingtoneDevice {
            get {
                return ResourceManager.GetString("MSG_CompleteSyncRingtoneDevice", resourceCulture);
            }
        }
        
        public static string MSG_CompleteSyncVideoDevice {
            get {
                return ResourceManager.GetString("MSG_CompleteSyncVideoDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter adds no parameters and no placeholders of its own. Any formatting the stored
        /// text expects is left to the code that consumes the returned string.
        /// </summary>
        public static string MSG_CompleteToWeb {
            get {
                return ResourceManager.GetString("MSG_CompleteToWeb", resourceCulture);
            }
        }
        
        /// <summary>
        /// The whole literal is the key and no string is built from parts. MSG_CompleteTransfer
        /// therefore never stands in for MSG_CompleteTransferToDevice or any other longer key that
        /// begins with the same letters.
        /// </summary>
        public static string MSG_CompleteTransfer {
            get {
                return ResourceManager.GetString("MSG_CompleteTransfer", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Ebook, Music, Photo, Podcast and Video transfer messages are separate properties
        /// with separate keys. Supporting another media type needs its own property and its own
        /// resource entry.
        /// </summary>
        public static string MSG_CompleteTransferEbookFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferEbookFromDeviceToDevice", resourceCulture);
            }
        }
        
        public static string MSG_CompleteTransferMusicFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferMusicFromDeviceToDevice", resourceCulture);
            }
        }
        
        public static string MSG_CompleteTransferMusicFromDeviceToPc {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferMusicFromDeviceToPc", resourceCulture);
            }
        }
        
        public static string MSG_CompleteTransferPhotoFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferPhotoFromDeviceToDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal must stay letter for letter as written, because the resource entry is
        /// matched against it. Its Device-to-Device sibling above is spelled differently, so these
        /// keys cannot be produced from one pattern by swapping in the media type.
        /// </summary>
        public static string MSG_CompleteTransferPhotoFromDevicToPc {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferPhotoFromDevicToPc", resourceCulture);
            }
        }
        
        public static string MSG_CompleteTransferPodcastFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferPodcastFromDeviceToDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like the Photo and Video DevicToPc keys, this literal follows its own spelling rather
        /// than the FromDeviceToDevice form beside it. Keep both forms exactly as they stand.
        /// </summary>
        public static string MSG_CompleteTransferPodcastFromDevicToPc {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferPodcastFromDevicToPc", resourceCulture);
            }
        }
        
        public static string MSG_CompleteTransferToDevice {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferToDevice", resourceCulture);
            }
        }
        
        public static string MSG_CompleteTransferVideoFromDeviceToDevice {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferVideoFromDeviceToDevice", resourceCulture);
            }
        }
        
        public static string MSG_CompleteTransferVideoFromDevicToPc {
            get {
                return ResourceManager.GetString("MSG_CompleteTransferVideoFromDevicToPc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns whatever the lookup yields. It performs no check and no substitution,
        /// so an empty or missing value reaches the caller as is.
        /// </summary>
        public static string MSG_CompleteUpdateMusicInfo {
            get {
                return ResourceManager.GetString("MSG_CompleteUpdateMusicInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// No state is written anywhere in these getters. Reading a property any number of times,
        /// from anywhere, only repeats the same GetString call with the then-current
        /// resourceCulture.
        /// </summary>
        public static string MSG_CompletionTransmitData {
            get {
                return ResourceManager.GetString("MSG_CompletionTransmitData", resourceCulture);
            }
        }
        
        public static string MSG_ConclusionOutlookProcess {
            get {
                return ResourceManager.GetString("MSG_ConclusionOutlookProcess", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_ConnectAppleDevicesGuideText and MSG_ConnectAppleDevicesGuideText1 are independent
        /// keys. Nothing in the code treats the unnumbered one as the first element of a sequence.
        /// </summary>
        public static string MSG_ConnectAppleDevicesGuideText {
            get {
                return ResourceManager.GetString("MSG_ConnectAppleDevicesGuideText", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing 1 is simply part of the key string. Dropping it in the literal would make
        /// this property return the same entry as the one above.
        /// </summary>
        public static string MSG_ConnectAppleDevicesGuideText1 {
            get {
                return ResourceManager.GetString("MSG_ConnectAppleDevicesGuideText1", resourceCulture);
            }
        }
        
        public static string MSG_ConnectDevice {
            get {
                return ResourceManager.GetString("MSG_ConnectDevice", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal matches the property name exactly as written. The resource entry must carry
        /// this same spelling for the lookup to find it.
        /// </summary>
        public static string MSG_ConnectedDevicdBnRFunction {
            get {
                return ResourceManager.GetString("MSG_ConnectedDevicdBnRFunction", resourceCulture);
            }
        }
        
        public static string MSG_ConnectedDeviceLocked {
            get {
                return ResourceManager.GetString("MSG_ConnectedDeviceLocked", resourceCulture);
            }
        }
        
        public static string MSG_ConnectingDevices {
            get {
                return ResourceManager.GetString("MSG_ConnectingDevices", resourceCulture);
            }
        }
        
        /// <summary>
        /// The button text and the guide texts that follow are looked up separately. A screen that
        /// shows them together makes one GetString call per property it reads.
        /// </summary>
        public static string MSG_ConnectionErrorGuideButton {
            get {
                return ResourceManager.GetString("MSG_ConnectionErrorGuideButton", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two guide keys differ only in their final digit. Each property reads its own entry,
        /// and nothing here ties them together.
        /// </summary>
        public static string MSG_ConnectionErrorsGuide1 {
            get {
                return ResourceManager.GetString("MSG_ConnectionErrorsGuide1", resourceCulture);
            }
        }
        
        public static string MSG_ConnectionErrorsGuide2 {
            get {
                return ResourceManager.GetString("MSG_ConnectionErrorsGuide2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The solution steps are four separate properties, Step1 through Step4, with no array or
        /// loop behind them. Showing them in order is up to the caller, and a fifth step would need
        /// a new property and key.
        /// </summary>
        public static string MSG_ConnectionErrorSolutionStep1 {
            get {
                return ResourceManager.GetString("MSG_ConnectionErrorSolutionStep1", resourceCulture);
            }
        }
        
        public static string MSG_ConnectionErrorSolutionStep2 {
            get {
                return ResourceManager.GetString("MSG_ConnectionErrorSolutionStep2", resourceCulture);
            }
        }
        
        public static string MSG_ConnectionErrorSolutionStep3 {
            get {
                return ResourceManager.GetString("MSG_ConnectionErrorSolutionStep3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Step4 is the last of the steps defined here. A caller iterating the steps has to name
        /// each property explicitly.
        /// </summary>
        public static string MSG_ConnectionErrorSolutionStep4 {
            get {
                return ResourceManager.GetString("MSG_ConnectionErrorSolutionStep4", resourceCulture);
            }
        }
        
        public static string MSG_ConnectionGuide {
            get {
                return ResourceManager.GetString("MSG_ConnectionGuide", resourceCulture);
            }
        }
        
        public static string MSG_ConnectionRetry {
            get {
                return ResourceManager.GetString("MSG_ConnectionRetry", resourceCulture);
            }
        }
        
        /// <summary>
        /// ConnectionsHistory1 to 3 follow the same numbered-property scheme: three keys, three
        /// lookups, and no shared index.
        /// </summary>
        public static string MSG_ConnectionsHistory1 {
            get {
                return ResourceManager.GetString("MSG_ConnectionsHistory1", resourceCulture);
            }
        }
        
        public static string MSG_ConnectionsHistory2 {
            get {
                return ResourceManager.GetString("MSG_ConnectionsHistory2", resourceCulture);
            }
        }
        
        public static string MSG_ConnectionsHistory3 {
            get {
                return ResourceManager.GetString("MSG_ConnectionsHistory3", resourceCulture);
            }
        }
        
        public static string MSG_ConnectionTimeout {
            get {
                return ResourceManager.GetString("MSG_ConnectionTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is copied exactly from the property name, including its final letters.
        /// Renaming either side alone breaks the pairing described above.
        /// </summary>
        public static string MSG_ConnectLiftTransmitDatad {
            get {
                return ResourceManager.GetString("MSG_ConnectLiftTransmitDatad", resourceCulture);
            }
        }
        
        public static string MSG_ConnectMTPMode {
            get {
                return ResourceManager.GetString("MSG_ConnectMTPMode", resourceCulture);
            }
        }
        
        public static string MSG_ConnectMultimediaAppleDevices {
            get {
                return ResourceManager.GetString("MSG_ConnectMultimediaAppleDevices", resourceCulture);
            }
        }
        
        public static string MSG_ConnectUsingBluetooth {
            get {
                return ResourceManager.GetString("MSG_ConnectUsingBluetooth", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal is kept as written. The resource entry is matched against this exact text,
        /// not against any corrected form of it.
        /// </summary>
        public static string MSG_ConnotRestoreFile {
            get {
                return ResourceManager.GetString("MSG_ConnotRestoreFile", resourceCulture);
            }
        }
        
        public static string MSG_ContactFileCsv {
            get {
                return ResourceManager.GetString("MSG_ContactFileCsv", resourceCulture);
            }
        }
        
        public static string MSG_ContactInformation {
            get {
                return ResourceManager.GetString("MSG_ContactInformation", resourceCulture);
            }
        }
        
        public static string MSG_ContactsGroupSync {
            get {
                return ResourceManager.GetString("MSG_ContactsGroupSync", resourceCulture);
            }
        }
        
        public static string MSG_ContentOverFlow {
            get {
                return ResourceManager.GetString("MSG_ContentOverFlow", resourceCulture);
            }
        }
        
        public static string MSG_ContentsDataBackup {
            get {
                return ResourceManager.GetString("MSG_ContentsDataBackup", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_ContentsInfo and MSG_ContentsInfo_Multi are two keys read by two getters. The getter
        /// takes no count, so the caller alone decides which of the two to show.
        /// </summary>
        public static string MSG_ContentsInfo {
            get {
                return ResourceManager.GetString("MSG_ContentsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        /// The _Multi suffix is part of the key string like any other character. Removing it from
        /// the literal would turn this property into a duplicate of the one above.
        /// </summary>
        public static string MSG_ContentsInfo_Multi {
            get {
                return ResourceManager.GetString("MSG_ContentsInfo_Multi", resourceCulture);
            }
        }
        
        public static string MSG_ContentsInfoMusic {
            get {
                return ResourceManager.GetString("MSG_ContentsInfoMusic", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the Music pair of the same scheme: MSG_ContentsInfoMusic and
        /// MSG_ContentsInfoMusic_Multi, each looked up on its own.
        /// </summary>
        public static string MSG_ContentsInfoMusic_Multi {
            get {
                return ResourceManager.GetString("MSG_ContentsInfoMusic_Multi", resourceCulture);
            }
        }
        
        public static string MSG_ContentsInfoPodcast {
            get {
                return ResourceManager.GetString("MSG_ContentsInfoPodcast", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key starts with a lowercase c, just like the property. Members are ordered
        /// alphabetically without regard to case. For example, after the shared "cont", 'e' sorts
        /// before 'i', so MSG_contentsNoMusic comes before MSG_ContinueOK. An ordinal sort would
        /// have put every capital-C name first.
        /// </summary>
        public static string MSG_contentsNoMusic {
            get {
                return ResourceManager.GetString("MSG_contentsNoMusic", resourceCulture);
            }
        }
        
        public static string MSG_contentsNoPhoto {
            get {
                return ResourceManager.GetString("MSG_contentsNoPhoto", resourceCulture);
            }
        }
        
        public static string MSG_contentsNoPodcast {
            get {
                return ResourceManager.GetString("MSG_contentsNoPodcast", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four contentsNo keys (Music, Photo, Podcast, Video) keep the lowercase start. Any
        /// sibling added for another media type should copy that exact case in both the name and
        /// the literal.
        /// </summary>
        public static string MSG_contentsNoVideo {
            get {
                return ResourceManager.GetString("MSG_contentsNoVideo", resourceCulture);
            }
        }
        
        public static string MSG_ContinueOK {
            get {
                return ResourceManager.GetString("MSG_ContinueOK", resourceCulture);
            }
        }
        
        public static string MSG_ContinueSending {
            get {
                return ResourceManager.GetString("MSG_ContinueSending", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_ConversionAgree and MSG_ConvertAgree are different keys, and so are the other
        /// Conversion and Convert names below. Each property reads only its own entry.
        /// </summary>
        public static string MSG_ConversionAgree {
            get {
                return ResourceManager.GetString("MSG_ConversionAgree", resourceCulture);
            }
        }
        
        public static string MSG_ConversionCancel {
            get {
                return ResourceManager.GetString("MSG_ConversionCancel", resourceCulture);
            }
        }
        
        public static string MSG_ConversionThirdpartyDevices {
            get {
                return ResourceManager.GetString("MSG_ConversionThirdpartyDevices", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal keeps the lowercase "to" in the middle exactly as the property does.
        /// Changing the case on one side only makes the two disagree.
        /// </summary>
        public static string MSG_ConversiontoTransfer {
            get {
                return ResourceManager.GetString("MSG_ConversiontoTransfer", resourceCulture);
            }
        }
        
        public static string MSG_ConversionTransformedData {
            get {
                return ResourceManager.GetString("MSG_ConversionTransformedData", resourceCulture);
            }
        }
        
        public static string MSG_ConvertAgree {
            get {
                return ResourceManager.GetString("MSG_ConvertAgree", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key string runs several words together in lowercase exactly as in the property name.
        /// The literal must not be re-cased.
        /// </summary>
        public static string MSG_ConvertalldataitemsDuplicate {
            get {
                return ResourceManager.GetString("MSG_ConvertalldataitemsDuplicate", resourceCulture);
            }
        }
        
        public static string MSG_ConvertDataTransfer {
            get {
                return ResourceManager.GetString("MSG_ConvertDataTransfer", resourceCulture);
            }
        }
        
        public static string MSG_ConvertedDataFile {
            get {
                return ResourceManager.GetString("MSG_ConvertedDataFile", resourceCulture);
            }
        }
        
        public static string MSG_ConvertedFilePath {
            get {
                return ResourceManager.GetString("MSG_ConvertedFilePath", resourceCulture);
            }
        }
        
        public static string MSG_Converting {
            get {
                return ResourceManager.GetString("MSG_Converting", resourceCulture);
            }
        }
        
        public static string MSG_ConvertsFileCompleted {
            get {
                return ResourceManager.GetString("MSG_ConvertsFileCompleted", resourceCulture);
            }
        }
        
        public static string MSG_CopyrightBooksSync {
            get {
                return ResourceManager.GetString("MSG_CopyrightBooksSync", resourceCulture);
            }
        }
        
        public static string MSG_CopySameNameFile {
            get {
                return ResourceManager.GetString("MSG_CopySameNameFile", resourceCulture);
            }
        }
        
        public static string MSG_CorrectFolderTryAgain {
            get {
                return ResourceManager.GetString("MSG_CorrectFolderTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_CountPhoto and MSG_CountPhoto_Multi form another pair that the caller chooses
        /// between, because the getters themselves take no number.
        /// </summary>
        public static string MSG_CountPhoto {
            get {
                return ResourceManager.GetString("MSG_CountPhoto", resourceCulture);
            }
        }
        
        public static string MSG_CountPhoto_Multi {
            get {
                return ResourceManager.GetString("MSG_CountPhoto_Multi", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is copied exactly from the property name. The resource entry has to use
        /// this same spelling.
        /// </summary>
        public static string MSG_CoversionNeedCodec {
            get {
                return ResourceManager.GetString("MSG_CoversionNeedCodec", resourceCulture);
            }
        }
        
        public static string MSG_CreateStoreAlbumDeviceApp {
            get {
                return ResourceManager.GetString("MSG_CreateStoreAlbumDeviceApp", resourceCulture);
            }
        }
        
        public static string MSG_CroppingPhotoMessage {
            get {
                return ResourceManager.GetString("MSG_CroppingPhotoMessage", resourceCulture);
            }
        }
        
        public static string MSG_CSVFile {
            get {
                return ResourceManager.GetString("MSG_CSVFile", resourceCulture);
            }
        }
        
        public static string MSG_CurrentlyPlaytoOther {
            get {
                return ResourceManager.GetString("MSG_CurrentlyPlaytoOther", resourceCulture);
            }
        }
        
        public static string MSG_CurrentMoviePlaying {
            get {
                return ResourceManager.GetString("MSG_CurrentMoviePlaying", resourceCulture);
            }
        }
        
        public static string MSG_CustomName {
            get {
                return ResourceManager.GetString("MSG_CustomName", resourceCulture);
            }
        }
        
        public static string MSG_CycleSave {
            get {
                return ResourceManager.GetString("MSG_CycleSave", resourceCulture);
            }
        }
        
        public static string MSG_CycleSettingSavePC {
            get {
                return ResourceManager.GetString("MSG_CycleSettingSavePC", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DataBackup and MSG_DataBackUpCompletion differ in the case of the U inside the word.
        /// Copy each literal's case exactly when adding a sibling.
        /// </summary>
        public static string MSG_DataBackup {
            get {
                return ResourceManager.GetString("MSG_DataBackup", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like MSG_DataBackUpProgress below, this key uses the capital U form. The
        /// MSG_DataBackupNotice key between them uses the lowercase form.
        /// </summary>
        public static string MSG_DataBackUpCompletion {
            get {
                return ResourceManager.GetString("MSG_DataBackUpCompletion", resourceCulture);
            }
        }
        
        public static string MSG_DataBackupNotice {
            get {
                return ResourceManager.GetString("MSG_DataBackupNotice", resourceCulture);
            }
        }
        
        public static string MSG_DataBackUpProgress {
            get {
                return ResourceManager.GetString("MSG_DataBackUpProgress", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal is kept exactly as the property spells it. The lookup depends on this text
        /// and nothing else.
        /// </summary>
        public static string MSG_DataBackupWargning {
            get {
                return ResourceManager.GetString("MSG_DataBackupWargning", resourceCulture);
            }
        }
        
        public static string MSG_DataBeingFetched {
            get {
                return ResourceManager.GetString("MSG_DataBeingFetched", resourceCulture);
            }
        }
        
        public static string MSG_DataConversionAgreement {
            get {
                return ResourceManager.GetString("MSG_DataConversionAgreement", resourceCulture);
            }
        }
        
        public static string MSG_DataConversionAgreementSupportedDevice {
            get {
                return ResourceManager.GetString("MSG_DataConversionAgreementSupportedDevice", resourceCulture);
            }
        }
        
        public static string MSG_DataConversionCompleted {
            get {
                return ResourceManager.GetString("MSG_DataConversionCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DataRestore, MSG_DataRestore1 and MSG_DataRestore2 are three unrelated lookups as
        /// far as this code goes. The digits do not index anything.
        /// </summary>
        public static string MSG_DataRestore {
            get {
                return ResourceManager.GetString("MSG_DataRestore", resourceCulture);
            }
        }
        
        public static string MSG_DataRestore1 {
            get {
                return ResourceManager.GetString("MSG_DataRestore1", resourceCulture);
            }
        }
        
        public static string MSG_DataRestore2 {
            get {
                return ResourceManager.GetString("MSG_DataRestore2", resourceCulture);
            }
        }
        
        public static string MSG_DataStoreSelect {
            get {
                return ResourceManager.GetString("MSG_DataStoreSelect", resourceCulture);
            }
        }
        
        public static string MSG_DataUpdateInDevice {
            get {
                return ResourceManager.GetString("MSG_DataUpdateInDevice", resourceCulture);
            }
        }
        
        public static string MSG_DateSubmitted {
            get {
                return ResourceManager.GetString("MSG_DateSubmitted", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal is kept exactly as written. Editing it without updating the resource
        /// entry changes which text, if any, the lookup returns.
        /// </summary>
        public static string MSG_DecryptBackupFille {
            get {
                return ResourceManager.GetString("MSG_DecryptBackupFille", resourceCulture);
            }
        }
        
        public static string MSG_DefaultBrowserNotExist {
            get {
                return ResourceManager.GetString("MSG_DefaultBrowserNotExist", resourceCulture);
            }
        }
        
        public static string MSG_DefaultCalendarFolder {
            get {
                return ResourceManager.GetString("MSG_DefaultCalendarFolder", resourceCulture);
            }
        }
        
        public static string MSG_DefaultContactsFolder {
            get {
                return ResourceManager.GetString("MSG_DefaultContactsFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// The trailing digit makes this a separate entry from MSG_DefaultContactsFolder, not an
        /// alternative form of it.
        /// </summary>
        public static string MSG_DefaultContactsFolder1 {
            get {
                return ResourceManager.GetString("MSG_DefaultContactsFolder1", resourceCulture);
            }
        }
        
        public static string MSG_DefaultGroupName {
            get {
                return ResourceManager.GetString("MSG_DefaultGroupName", resourceCulture);
            }
        }
        
        public static string MSG_DefaultMemoFolder {
            get {
                return ResourceManager.GetString("MSG_DefaultMemoFolder", resourceCulture);
            }
        }
        
        public static string MSG_DefaultToDoFolder {
            get {
                return ResourceManager.GetString("MSG_DefaultToDoFolder", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DelayAlert, MSG_DelayAlert1 and MSG_DelayAlert2 are three separate properties. Which
        /// one to show is the caller's choice.
        /// </summary>
        public static string MSG_DelayAlert {
            get {
                return ResourceManager.GetString("MSG_DelayAlert", resourceCulture);
            }
        }
        
        public static string MSG_DelayAlert1 {
            get {
                return ResourceManager.GetString("MSG_DelayAlert1", resourceCulture);
            }
        }
        
        public static string MSG_DelayAlert2 {
            get {
                return ResourceManager.GetString("MSG_DelayAlert2", resourceCulture);
            }
        }
        
        public static string MSG_DeleteBackupFile {
            get {
                return ResourceManager.GetString("MSG_DeleteBackupFile", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Episod keys are kept exactly as written, including the lowercase "at" inside
        /// MSG_DeleteEpisodatPC below.
        /// </summary>
        public static string MSG_DeleteEpisod {
            get {
                return ResourceManager.GetString("MSG_DeleteEpisod", resourceCulture);
            }
        }
        
        public static string MSG_DeleteEpisodatPC {
            get {
                return ResourceManager.GetString("MSG_DeleteEpisodatPC", resourceCulture);
            }
        }
        
        public static string MSG_DeleteErrorFile {
            get {
                return ResourceManager.GetString("MSG_DeleteErrorFile", resourceCulture);
            }
        }
        
        public static string MSG_DeleteFail {
            get {
                return ResourceManager.GetString("MSG_DeleteFail", resourceCulture);
            }
        }
        
        public static string MSG_DeleteFile {
            get {
                return ResourceManager.GetString("MSG_DeleteFile", resourceCulture);
            }
        }
        
        public static string MSG_DeleteFromPCLibrary {
            get {
                return ResourceManager.GetString("MSG_DeleteFromPCLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeleteGroupAndContactsBoth and MSG_DeleteOnlyGroup are separate keys. The getters
        /// return text only and perform no deletion.
        /// </summary>
        public static string MSG_DeleteGroupAndContactsBoth {
            get {
                return ResourceManager.GetString("MSG_DeleteGroupAndContactsBoth", resourceCulture);
            }
        }
        
        public static string MSG_DeleteMusicFromDevice {
            get {
                return ResourceManager.GetString("MSG_DeleteMusicFromDevice", resourceCulture);
            }
        }
        
        public static string MSG_DeleteOnlyGroup {
            get {
                return ResourceManager.GetString("MSG_DeleteOnlyGroup", resourceCulture);
            }
        }
        
        public static string MSG_DeletePhoto {
            get {
                return ResourceManager.GetString("MSG_DeletePhoto", resourceCulture);
            }
        }
        
        public static string MSG_DeletePhotoAlbum {
            get {
                return ResourceManager.GetString("MSG_DeletePhotoAlbum", resourceCulture);
            }
        }
        
        public static string MSG_DeletePhotoFromDevice {
            get {
                return ResourceManager.GetString("MSG_DeletePhotoFromDevice", resourceCulture);
            }
        }
        
        public static string MSG_DeletePodcastFromDevice {
            get {
                return ResourceManager.GetString("MSG_DeletePodcastFromDevice", resourceCulture);
            }
        }
        
        public static string MSG_DeleteQuestion {
            get {
                return ResourceManager.GetString("MSG_DeleteQuestion", resourceCulture);
            }
        }
        
        public static string MSG_DeleteSelectedFile {
            get {
                return ResourceManager.GetString("MSG_DeleteSelectedFile", resourceCulture);
            }
        }
        
        public static string MSG_DeleteSelectedFileOnDevice {
            get {
                return ResourceManager.GetString("MSG_DeleteSelectedFileOnDevice", resourceCulture);
            }
        }
        
        public static string MSG_DeleteYahooSync {
            get {
                return ResourceManager.GetString("MSG_DeleteYahooSync", resourceCulture);
            }
        }
        
        /// <summary>
        /// The DevFileDelete keys (Cancel, Complete, Deleting) are three separate lookups whose use
        /// in sequence is decided by callers.
        /// </summary>
        public static string MSG_DevFileDeleteCancel {
            get {
                return ResourceManager.GetString("MSG_DevFileDeleteCancel", resourceCulture);
            }
        }
        
        public static string MSG_DevFileDeleteComplete {
            get {
                return ResourceManager.GetString("MSG_DevFileDeleteComplete", resourceCulture);
            }
        }
        
        public static string MSG_DevFileDeleting {
            get {
                return ResourceManager.GetString("MSG_DevFileDeleting", resourceCulture);
            }
        }
        
        public static string MSG_DeviceAccessError {
            get {
                return ResourceManager.GetString("MSG_DeviceAccessError", resourceCulture);
            }
        }
        
        public static string MSG_DeviceAccessErrorBT {
            get {
                return ResourceManager.GetString("MSG_DeviceAccessErrorBT", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceConnectDescription1 through MSG_DeviceConnectDescription16 are sixteen
        /// separate properties with no indexed accessor.
        /// </summary>
        public static string MSG_DeviceConnectDescription1 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription1", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 10 key follows 1 because names are compared character by character. After the shared
        /// prefix, '1' ties and the extra '0' places it just after 1. It comes before 2 because '1'
        /// is less than '2'.
        /// </summary>
        public static string MSG_DeviceConnectDescription10 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription10", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription11 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription11", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription12 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription12", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription13 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription13", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription14 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription14", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription15 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription15", resourceCulture);
            }
        }
        
        /// <summary>
        /// Description16 is the last of the two-digit keys in this alphabetical order. Description2
        /// comes right after it, because '1' sorts before '2' whatever digit follows.
        /// </summary>
        public static string MSG_DeviceConnectDescription16 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription16", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription2 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription2", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription3 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription3", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription4 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription4", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription5 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription5", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription6 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription6", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription7 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription7", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectDescription8 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription8", resourceCulture);
            }
        }
        
        /// <summary>
        /// Description9 closes the series in file order. A caller wanting numeric order must list
        /// the properties 1 to 16 explicitly rather than follow their order here.
        /// </summary>
        public static string MSG_DeviceConnectDescription9 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectDescription9", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceConnected1 to 3 follow the same numbered scheme: each digit is part of its own
        /// key and has its own lookup.
        /// </summary>
        public static string MSG_DeviceConnected1 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnected1", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnected2 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnected2", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnected3 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnected3", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnecting {
            get {
                return ResourceManager.GetString("MSG_DeviceConnecting", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectingText {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectingText", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectingView1 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectingView1", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectingView2 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectingView2", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectionClosed {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectionClosed", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectionGuide {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectionGuide", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectionGuide1 {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectionGuide1", resourceCulture);
            }
        }
        
        public static string MSG_DeviceConnectionLocked {
            get {
                return ResourceManager.GetString("MSG_DeviceConnectionLocked", resourceCulture);
            }
        }
        
        public static string MSG_DeviceCrashSendDescription {
            get {
                return ResourceManager.GetString("MSG_DeviceCrashSendDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore inside MSG_DeviceDB_CreateFail is part of the key literal and must appear
        /// there exactly as in the property name.
        /// </summary>
        public static string MSG_DeviceDB_CreateFail {
            get {
                return ResourceManager.GetString("MSG_DeviceDB_CreateFail", resourceCulture);
            }
        }
        
        public static string MSG_DeviceDelete {
            get {
                return ResourceManager.GetString("MSG_DeviceDelete", resourceCulture);
            }
        }
        
        public static string MSG_DeviceDisconnect {
            get {
                return ResourceManager.GetString("MSG_DeviceDisconnect", resourceCulture);
            }
        }
        
        public static string MSG_DeviceDisconnect2 {
            get {
                return ResourceManager.GetString("MSG_DeviceDisconnect2", resourceCulture);
            }
        }
        
        public static string MSG_DeviceDisconnected {
            get {
                return ResourceManager.GetString("MSG_DeviceDisconnected", resourceCulture);
            }
        }
        
        public static string MSG_DeviceDRMFileTransfer {
            get {
                return ResourceManager.GetString("MSG_DeviceDRMFileTransfer", resourceCulture);
            }
        }
        
        public static string MSG_DeviceDRMFileTransfer2 {
            get {
                return ResourceManager.GetString("MSG_DeviceDRMFileTransfer2", resourceCulture);
            }
        }
        
        public static string MSG_DeviceEasilyManage {
            get {
                return ResourceManager.GetString("MSG_DeviceEasilyManage", resourceCulture);
            }
        }
        
        public static string MSG_DeviceExcess {
            get {
                return ResourceManager.GetString("MSG_DeviceExcess", resourceCulture);
            }
        }
        
        public static string MSG_DeviceGuideReconnect {
            get {
                return ResourceManager.GetString("MSG_DeviceGuideReconnect", resourceCulture);
            }
        }
        
        public static string MSG_DeviceHostBackup1 {
            get {
                return ResourceManager.GetString("MSG_DeviceHostBackup1", resourceCulture);
            }
        }
        
        public static string MSG_DeviceHostBackupProgress1 {
            get {
                return ResourceManager.GetString("MSG_DeviceHostBackupProgress1", resourceCulture);
            }
        }
        
        public static string MSG_DeviceImport {
            get {
                return ResourceManager.GetString("MSG_DeviceImport", resourceCulture);
            }
        }
        
        public static string MSG_DeviceImportCancel {
            get {
                return ResourceManager.GetString("MSG_DeviceImportCancel", resourceCulture);
            }
        }
        
        public static string MSG_DeviceImportComplete {
            get {
                return ResourceManager.GetString("MSG_DeviceImportComplete", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceInfoHasbeenChanged_Reloading and MSG_DeviceInfoHavebeenChanged_Reloading
        /// differ by one word. Each reads its own entry, so swapping them in a caller swaps the
        /// text shown.
        /// </summary>
        public static string MSG_DeviceInfoHasbeenChanged_Reloading {
            get {
                return ResourceManager.GetString("MSG_DeviceInfoHasbeenChanged_Reloading", resourceCulture);
            }
        }
        
        public static string MSG_DeviceInfoHavebeenChanged_Reloading {
            get {
                return ResourceManager.GetString("MSG_DeviceInfoHavebeenChanged_Reloading", resourceCulture);
            }
        }
        
        public static string MSG_DeviceItemsDeleted {
            get {
                return ResourceManager.GetString("MSG_DeviceItemsDeleted", resourceCulture);
            }
        }
        
        public static string MSG_DeviceListDelete {
            get {
                return ResourceManager.GetString("MSG_DeviceListDelete", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceListDelete and MSG_DeviceListDelete2 are separate entries. The 2 does not
        /// refer back to the unnumbered key in any way the code enforces.
        /// </summary>
        public static string MSG_DeviceListDelete2 {
            get {
                return ResourceManager.GetString("MSG_DeviceListDelete2", resourceCulture);
            }
        }
        
        public static string MSG_DeviceLocalContactsSync {
            get {
                return ResourceManager.GetString("MSG_DeviceLocalContactsSync", resourceCulture);
            }
        }
        
        public static string MSG_DeviceLocked {
            get {
                return ResourceManager.GetString("MSG_DeviceLocked", resourceCulture);
            }
        }
        
        public static string MSG_DeviceLockView {
            get {
                return ResourceManager.GetString("MSG_DeviceLockView", resourceCulture);
            }
        }
        
        public static string MSG_DeviceLowBattery {
            get {
                return ResourceManager.GetString("MSG_DeviceLowBattery", resourceCulture);
            }
        }
        
        /// <summary>
        /// The two DeviceManagerError keys are read independently. A caller that needs both makes
        /// two lookups.
        /// </summary>
        public static string MSG_DeviceManagerError1 {
            get {
                return ResourceManager.GetString("MSG_DeviceManagerError1", resourceCulture);
            }
        }
        
        public static string MSG_DeviceManagerError2 {
            get {
                return ResourceManager.GetString("MSG_DeviceManagerError2", resourceCulture);
            }
        }
        
        public static string MSG_DeviceMemoryRemoved {
            get {
                return ResourceManager.GetString("MSG_DeviceMemoryRemoved", resourceCulture);
            }
        }
        
        public static string MSG_DeviceNoMemoryCard {
            get {
                return ResourceManager.GetString("MSG_DeviceNoMemoryCard", resourceCulture);
            }
        }
        
        public static string MSG_DeviceNoResponse {
            get {
                return ResourceManager.GetString("MSG_DeviceNoResponse", resourceCulture);
            }
        }
        
        public static string MSG_DeviceNoSIM {
            get {
                return ResourceManager.GetString("MSG_DeviceNoSIM", resourceCulture);
            }
        }
        
        public static string MSG_DeviceNotIdle {
            get {
                return ResourceManager.GetString("MSG_DeviceNotIdle", resourceCulture);
            }
        }
        
        /// <summary>
        /// MSG_DeviceReboot and the two restore alerts below share a prefix but not a key. The
        /// whole literal is matched each time.
        /// </summary>
        public static string MSG_DeviceReboot {
            get {
                return ResourceManager.GetString("MSG_DeviceReboot", resourceCulture);
            }
        }
        
        public static string MSG_DeviceRebootAfterRestoreAlert {
            get {
                return ResourceManager.GetString("MSG_DeviceRebootAfterRestoreAlert", resourceCulture);
            }
        }
        
        /// <summary>
        /// The unnumbered alert above and this 2 variant are separate entries. Like every getter
        /// here, this one passes the current resourceCulture and returns the lookup result
        /// unchanged.
        /// </summary>
        public static string MSG_DeviceRebootAfterRestoreAlert2 {
            get {
                return ResourceManager.GetString("MSG_DeviceRebootAfterRestoreAlert2", resourceCulture);
            }
        }
    }
}
