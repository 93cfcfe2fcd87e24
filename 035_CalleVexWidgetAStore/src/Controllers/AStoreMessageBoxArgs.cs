/*
 * Defines message-box argument types that carry nation names: an abstract base with only a
 * protected constructor, a type holding the next nation, and a subtype that adds the current
 * nation. All names are readonly and set once in the constructors.
 */
using System.Windows;
using CalleVex.Widget.AStore.Views.Dialogs;

namespace CalleVex.Widget.AStore.Controllers
{
    public abstract class AStoreMessageBoxArgs
    {
        protected AStoreMessageBoxArgs()
        {

        }
    }

    public class AStoreNextNationArgs : AStoreMessageBoxArgs
    {
        private readonly string _nextNationName;
        public string NextNationName
        {
            get { return _nextNationName; }
        }

        public AStoreNextNationArgs(string nextNationName)
        {
            _nextNationName = nextNationName;
        }
    }

    public sealed class AStoreCurrentAndNextNationArgs : AStoreNextNationArgs
    {
        private readonly string _currentNationName;
        public string CurrentNationName
        {
            get { return _currentNationName; }
        }

        /// <summary>
        /// The next nation name goes to the base constructor, which stores it before the current
        /// name is set here.
        /// </summary>
        public AStoreCurrentAndNextNationArgs(string currentNationName, string nextNationName) 
            : base(nextNationName)
        {
            _currentNationName = currentNationName;
        }
    }
}
