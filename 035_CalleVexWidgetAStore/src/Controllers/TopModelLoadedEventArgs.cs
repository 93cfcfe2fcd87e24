/*
 * Carries a free model and a paid model together: the free one goes to the base as Model, and the
 * paid one is kept in PaidModel.
 */
using CalleVex.Widget.AStore.Models;

namespace CalleVex.Widget.AStore.Controllers
{
    public class TopModelLoadedEventArgs : ModelLoadedEventArgs
    {
        public AStoreModelBase PaidModel { get; private set; }

        public TopModelLoadedEventArgs(int requestID, AStoreModelBase freeModel, AStoreModelBase paidModel, AStoreServiceRequest serviceType)
            : base(requestID, freeModel, serviceType)
        {
            PaidModel = paidModel;
        }
    }
}
