// Stand-in for Microsoft Sync Framework (outside code that no registry serves): applies a batch of
// source changes to a destination. A change the destination knowledge holds is passed over; a
// change made while the destination changed the item too (the source did not know the destination's
// version) is a conflict, resolved by the policy; the rest are saved as create, update or delete.
// Once the batch is applied the destination learns the source's knowledge, unless a change was
// skipped, in which case the batch will be sent again.
using System.Collections.Generic;

namespace Microsoft.Synchronization
{
    public class NotifyingChangeApplier
    {
        public NotifyingChangeApplier(SyncIdFormatGroup idFormats)
        {
        }

        public void ApplyChanges(ConflictResolutionPolicy resolutionPolicy, ChangeBatch sourceChanges,
            IChangeDataRetriever changeDataRetriever, IEnumerable<ItemChange> destinationVersions,
            SyncKnowledge destinationKnowledge, ForgottenKnowledge destinationForgottenKnowledge,
            INotifyingChangeApplierTarget changeApplierTarget, SyncSessionContext syncSessionContext,
            SyncCallbacks syncCallbacks)
        {
            SyncKnowledge sourceKnowledge = sourceChanges.LearnedKnowledge;
            Dictionary<SyncId, ItemChange> destination = new Dictionary<SyncId, ItemChange>();
            foreach (ItemChange version in destinationVersions)
                destination[version.ItemId] = version;

            bool skipped = false;
            foreach (ItemChange sourceChange in sourceChanges)
            {
                SyncVersion changeVersion = destinationKnowledge.MapVersion(sourceKnowledge, sourceChange.ChangeVersion);
                if (destinationKnowledge.Contains(destinationKnowledge.ReplicaId, sourceChange.ItemId, changeVersion))
                    continue;

                ItemChange destinationChange;
                destination.TryGetValue(sourceChange.ItemId, out destinationChange);
                bool known = destinationChange != null && (destinationChange.ChangeKind & ChangeKind.UnknownItem) == 0;

                ConflictResolutionAction action = ConflictResolutionAction.SourceWins;
                if (known && sourceKnowledge != null
                    && !sourceKnowledge.Contains(sourceKnowledge.ReplicaId, sourceChange.ItemId,
                        sourceKnowledge.Clone().MapVersion(destinationKnowledge, destinationChange.ChangeVersion)))
                {
                    if (resolutionPolicy == ConflictResolutionPolicy.DestinationWins)
                        action = ConflictResolutionAction.DestinationWins;
                    else if (resolutionPolicy == ConflictResolutionPolicy.ApplicationDefined)
                        action = syncCallbacks == null ? ConflictResolutionAction.SkipChange
                            : syncCallbacks.OnItemConflicting(sourceChange, destinationChange,
                                LoadData(changeDataRetriever, sourceChange), LoadData(changeApplierTarget.GetDataRetriever(), destinationChange));
                }
                if (action == ConflictResolutionAction.SkipChange)
                {
                    skipped = true;
                    continue;
                }
                if (action == ConflictResolutionAction.DestinationWins)
                    continue;

                SaveChangeAction saveAction;
                if ((sourceChange.ChangeKind & ChangeKind.Deleted) == ChangeKind.Deleted)
                    saveAction = SaveChangeAction.DeleteAndStoreTombstone;
                else if (!known)
                    saveAction = SaveChangeAction.Create;
                else if (action == ConflictResolutionAction.Merge)
                    saveAction = SaveChangeAction.UpdateVersionAndMergeData;
                else
                    saveAction = SaveChangeAction.UpdateVersionAndData;

                object data = saveAction == SaveChangeAction.DeleteAndStoreTombstone || changeDataRetriever == null
                    ? null : changeDataRetriever.LoadChangeData(new LoadChangeContext(sourceChange));
                ItemChange mapped = new ItemChange(changeApplierTarget.IdFormats, sourceChange.ReplicaId, sourceChange.ItemId,
                    sourceChange.ChangeKind, destinationKnowledge.MapVersion(sourceKnowledge, sourceChange.CreationVersion), changeVersion);
                changeApplierTarget.SaveItemChange(saveAction, mapped,
                    new SaveChangeContext(data, destinationKnowledge, destinationForgottenKnowledge));
            }

            // After any skipped change, this stub learns none of the source knowledge, so the
            // whole batch is offered again. Sync Framework instead keeps only the skipped items
            // out of the knowledge the destination learns.
            if (!skipped && sourceKnowledge != null)
                destinationKnowledge.Combine(sourceKnowledge);
            changeApplierTarget.StoreKnowledgeForScope(destinationKnowledge, destinationForgottenKnowledge);
        }

        private static object LoadData(IChangeDataRetriever retriever, ItemChange change)
        {
            return retriever == null || (change.ChangeKind & ChangeKind.Deleted) == ChangeKind.Deleted
                ? null : retriever.LoadChangeData(new LoadChangeContext(change));
        }
    }
}
