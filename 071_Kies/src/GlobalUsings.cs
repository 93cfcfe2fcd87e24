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
