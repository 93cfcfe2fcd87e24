// The device data service's value types that CalleVex.Common (076) holds and that the device data
// service (107) names by the same aliases: this assembly's files name them unqualified too.
global using CalendarEnumType = CalleVex.Common.Data.CalendarEnumType;
global using EnumProfileAlarmTimeType = CalleVex.Common.Data.EnumProfileAlarmTimeType;
global using PriorityEnumType = CalleVex.Common.Data.PriorityEnumType;
global using MemoEnumType = CalleVex.Common.Data.MemoEnumType;
global using ScheduleEnumType = CalleVex.Common.Data.ScheduleEnumType;
global using SIMType = CalleVex.Common.Interfaces.DeviceDataService.SIMType;
global using SerivceErrorReason = CalleVex.Common.Interfaces.DeviceDataService.SerivceErrorReason;
