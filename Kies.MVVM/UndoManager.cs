using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace Kies.MVVM
{
    /// <summary>
    /// A command whose action can be taken back: UnExecute undoes what Execute did.
    /// </summary>
    public interface ISupportUndoCommand : ICommand
    {
        bool UnExecute(object parameter);
    }

    /// <summary>
    /// A relay command with an undo action; both actions report whether they succeeded.
    /// </summary>
    public class SupportUndoRelayCommand : RelayCommand, ISupportUndoCommand
    {
        private readonly Func<object, bool> _unExecute;

        public SupportUndoRelayCommand(Func<object, bool> execute, Func<object, bool> unExecute, Predicate<object> canExecute)
            : base(param => execute(param), canExecute)
        {
            if (unExecute == null)
                throw new ArgumentNullException("unExecute");

            _unExecute = unExecute;
        }

        public bool UnExecute(object parameter)
        {
            return _unExecute(parameter);
        }
    }

    /// <summary>
    /// One step of the undo history: its name, the state it was taken with and the command that
    /// undoes it.
    /// </summary>
    public class UndoRedoItem<T>
    {
        public UndoRedoItem(string name, T state, ISupportUndoCommand command)
        {
            Name = name;
            State = state;
            Command = command;
        }

        public string Name { get; private set; }
        public T State { get; private set; }
        public ISupportUndoCommand Command { get; private set; }
    }

    /// <summary>
    /// Keeps the undo history of an editor, newest step last.
    /// </summary>
    public class UndoManager<T>
    {
        private readonly List<UndoRedoItem<T>> _history = new List<UndoRedoItem<T>>();

        public void AddHistory(UndoRedoItem<T> item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            _history.Add(item);
        }
    }
}
