// The device data service's state and storage types, which CalleVex.Common (076) holds and the service (107)
// reports: this assembly's files name them unqualified.
global using ServiceState = CalleVex.Common.Interfaces.DeviceDataService.ServiceState;
global using StorageLocationType = CalleVex.Common.Interfaces.DeviceDataService.StorageLocationType;
