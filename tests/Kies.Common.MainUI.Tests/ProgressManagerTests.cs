using System.Collections.Generic;
using System.Windows.Threading;
using Kies.Interface.MainUI;
using Xunit;

namespace Kies.Common.MainUI.Tests
{
    public class ProgressManagerTests
    {
        // A task leaves the progress list when it completes, unless it was registered to stay;
        // that one goes only when it is deregistered.
        [Fact]
        public void CompletedTaskLeavesTheListUnlessItStays()
        {
            ProgressManager manager = new ProgressManager(Dispatcher.CurrentDispatcher);
            List<ITaskProvider> gone = new List<ITaskProvider>();
            manager.DeRegistered += provider => gone.Add(provider);

            ITaskProvider transfer = new TaskProvider();
            ITaskProvider message = manager.RegisterMessage("Done", true);
            Assert.True(manager.RegisterTask(transfer));
            Assert.False(manager.RegisterTask(transfer));

            transfer.Complete();
            message.Complete();
            Assert.Equal(new[] { transfer }, gone);

            Assert.True(manager.DeRegisterTask(message));
            Assert.Equal(new[] { transfer, message }, gone);
        }

        // At the host's end a task still running is aborted.
        [Fact]
        public void ShutDownAbortsRunningTasks()
        {
            ProgressManager manager = new ProgressManager(Dispatcher.CurrentDispatcher);
            TaskProvider transfer = new TaskProvider();
            bool aborted = false;
            transfer.Aborted += provider => aborted = true;
            manager.RegisterTask(transfer);

            manager.ShutDown();

            Assert.True(aborted);
            Assert.False(manager.DeRegisterTask(transfer));
        }
    }
}
