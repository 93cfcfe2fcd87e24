/*
 * Defines an abstract event args base that carries a result job as a plain object. It also defines
 * a simple job that holds a booting type and a product ID in public, writable fields.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    using System;

    public abstract class ResultJobArgs : EventArgs
    {
        public readonly object ResultCoreJob;

        public ResultJobArgs(object resultJob)
        {
            ResultCoreJob = resultJob;
        }
    }

    public class WidgetInitCoreJob
    {
        public AStoreBootingType BootingType;
        public string ProductID;
        public WidgetInitCoreJob(AStoreBootingType bootingType, string productID)
        {
            this.BootingType = bootingType;
            this.ProductID = productID;
        }
    }
}
