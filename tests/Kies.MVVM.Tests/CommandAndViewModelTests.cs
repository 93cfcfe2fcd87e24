using System.Collections.Generic;
using Kies.MVVM;
using Xunit;

namespace Kies.MVVM.Tests
{
    public class RelayCommandTests
    {
        [Fact]
        public void ExecuteHandsOnTheParameterAndCanExecuteAsksThePredicate()
        {
            object received = null;
            var command = new RelayCommand(param => received = param, param => (string)param == "yes");

            command.Execute("item");

            Assert.Equal("item", received);
            Assert.True(command.CanExecute("yes"));
            Assert.False(command.CanExecute("no"));
        }

        [Fact]
        public void WithoutPredicateTheCommandCanAlwaysRun()
        {
            Assert.True(new RelayCommand(param => { }).CanExecute(null));
        }

        [Fact]
        public void SupportUndoCommandRunsItsUndoAction()
        {
            var done = new List<string>();
            var command = new SupportUndoRelayCommand(
                param => { done.Add("do " + param); return true; },
                param => { done.Add("undo " + param); return true; },
                param => true);

            command.Execute("a");
            Assert.True(command.UnExecute("a"));

            Assert.Equal(new[] { "do a", "undo a" }, done);
        }
    }

    public class ViewModelBaseTests
    {
        private class SampleViewModel : ViewModelBase
        {
            public bool Disposed;

            protected override void OnDispose()
            {
                Disposed = true;
            }
        }

        [Fact]
        public void OnPropertyChangedRaisesEachNameInOrder()
        {
            var vm = new SampleViewModel();
            var names = new List<string>();
            vm.PropertyChanged += (sender, e) =>
            {
                Assert.Same(vm, sender);
                names.Add(e.PropertyName);
            };

            vm.OnPropertyChanged("Title");
            vm.OnPropertyChanged(new string[] { "EventText", "DisplayEvent" });

            Assert.Equal(new[] { "Title", "EventText", "DisplayEvent" }, names);
        }

        [Fact]
        public void DisposeRunsTheDerivedCleanup()
        {
            var vm = new SampleViewModel();

            vm.Dispose();

            Assert.True(vm.Disposed);
        }
    }
}
