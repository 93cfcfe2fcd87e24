/*
 * Lifecycle states of one item in a batch backup or restore.
 */
using System;

namespace Kies.Plugin.DeviceHost.BatchImportExport
{
   public enum BatchServiceState
   {
      NotReady,
      Ready,
      Progress,
      Done,
      PartialSuccess,
      Skip,
      Fail
   }
}
