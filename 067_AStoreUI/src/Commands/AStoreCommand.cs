using System;
using System.Windows.Input;
using System.Windows;
using CalleVex.Common.Util;

namespace AStoreUI.Commands
{
    /// <summary>
    /// ApplicationCommand Class입니다.
    /// </summary>
    public class AStoreCommand : ICommand
    {
        Action<Object, AStoreRoutedEventArgs> _Action;
        public Action<Object, AStoreRoutedEventArgs> Action
        {
            get { return _Action; }
            set { _Action = value; }
        }

        string _CommandHandlerName;
        /// <summary>
        /// Command로 형변환하면 명령 이름을 리턴합니다.
        /// </summary>
        public string CommandHandlerName
        {
            get { return _CommandHandlerName; }
            set { _CommandHandlerName = value; }
        }


        /// <summary>
        /// The Type argument is accepted but ignored.
        /// </summary>
        public AStoreCommand(String commandName, Type t)
            : this(commandName)
        {
        }

        public AStoreCommand(String commandHandlerName)
        {
            this.CommandHandlerName = commandHandlerName;
        }

        /// <summary>
        /// 이 명령이 실행될 수 있는지 여부를 결정하는 메서드를 CommandManager가 구독할 수 있도록 합니다.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // CommandManager의 이벤트로 변경
            add
            {
                // Forwarding to RequerySuggested lets WPF re-query CanExecute on its usual
                // triggers; that event holds handlers weakly.
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }

        /// <summary>
        /// Command를 실행할 수 있는지의 여부를 결정합니다.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            // Logs on every query, which WPF makes often.
            OBRARENLogger.Log("CanExecute()");
            return true;
        }

        /// <summary>
        /// Command를 실행합니다.
        /// </summary>
        public void Execute(object parameter)
        {
            if (Action == null)
                return;

            AStoreRoutedEventArgs args = new AStoreRoutedEventArgs() { CommandHandlerName = this.CommandHandlerName, Parameter = parameter };
            this.Action(this, args);
        }
    }
}
