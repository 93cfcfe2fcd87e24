/*
 * A single shared store for a list-or-thumbnail view setting and a string dictionary, reached
 * through Instance().
 */
using System.Collections.Generic;

namespace AStoreUI
{
    public class VariableRepository
    {
        public enum listType {LIST, THUMBNAIL}

        private listType listview = listType.LIST;
        private static VariableRepository repository = new VariableRepository();
        private static Dictionary<string, string> dictionary = new Dictionary<string,string>();

        /// <summary>
        /// Static fields initialize in text order, so the instance created by the repository field
        /// finds the dictionary still null and makes one. The dictionary field's own initializer
        /// then replaces it with another empty dictionary.
        /// </summary>
        private VariableRepository()
        {
            if (dictionary == null)
                dictionary = new Dictionary<string,string>();
        }

        public static VariableRepository Instance()
        {
            if (repository == null)
            {
                repository = new VariableRepository();
            }

            return repository;
        }

        public listType ListType
        {
            get { return listview; }
            set { listview = value; }
        }

        public Dictionary<string, string> Repository
        {
            get { return dictionary; }
        }

    }
}
