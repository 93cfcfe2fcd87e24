// The device data service's value types that CalleVex.Common (076) holds and the device data service (107)
// reports under the same names: this assembly's files name them unqualified (as 107's and 041's files do).
global using CalendarEnumType = CalleVex.Common.Data.CalendarEnumType;
global using DiaryType = CalleVex.Common.Data.DiaryType;
global using MemoryType = CalleVex.Common.Data.MemoryType;
global using OperationMode = CalleVex.Common.Data.OperationMode;
global using ScheduleEnumType = CalleVex.Common.Data.ScheduleEnumType;
global using TodayType = CalleVex.Common.Data.TodayType;
global using SaveFailReason = CalleVex.Common.Interfaces.DeviceDataService.SaveFailReason;
global using ServiceResponseType = CalleVex.Common.Interfaces.DeviceDataService.ServiceResponseType;
global using ServiceState = CalleVex.Common.Interfaces.DeviceDataService.ServiceState;
global using MemoEnumType = CalleVex.Common.Data.MemoEnumType;
global using SerivceErrorReason = CalleVex.Common.Interfaces.DeviceDataService.SerivceErrorReason;
// The backup profile's settings entries (music, photo, video, others and e-book settings) are
// keys of the backup-and-restore category; this assembly's files name that type PROFILECATEGORY_SETTINGS.
global using PROFILECATEGORY_SETTINGS = Kies.Interface.Device.PROFILECATEGORY_BACKUPRESTORE;
global using StorageLocationType = CalleVex.Common.Interfaces.DeviceDataService.StorageLocationType;
global using TwoPhoneModeType = CalleVex.Common.Interfaces.DeviceDataService.TwoPhoneModeType;
global using DecoType = CalleVex.Common.Data.DecoType;
// The device whose phone-info parser the host reads (069), and the firmware restore list popup of the
// device service (104).
global using IDevice = Kies.Common.DeviceServiceLib.Interface.DeviceManagement.IDevice;
global using FirmwareRestoreListPopup = Kies.Common.DeviceService.Popup.FirmwareRestoreListPopup;
// The editable device name of 036 keeps its Evvinor.UI.Controls namespace.
global using EditableTextBlock = Evvinor.UI.Controls.EditableTextBlock;
// A popup frame of the Evvinor line is the Kies popup frame (036).
global using EvvinorPopupFrame = Kies.UI.Dialogs.KiesPopupFrame;
// The MDG plug-in's (051) shared types, named through their namespace (CommonForMDG.BackupType).
global using CommonForMDG = Kies.Plugin.MDGLib.CommonForMDG;
