/*
 * Carries a product's comments together with its average and own rating, the rating, purchase and
 * login Y/N flags and a total count, for binding. Each setter stores the value and raises
 * PropertyChanged with the property's name without comparing it to the old value, so every
 * assignment notifies. The flags and counts stay strings; nothing here parses them.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Kies.Plugin.AStore.Models
{
    public class CommentList : AStoreModelBase, INotifyPropertyChanged
    {
        private IEnumerable<Comment> comments;
        private string productID;
        private string averageRating;
        private string myRating;
        private string ratingYN;
        private string buyYN;
        private string totalCount;
        private string loginYN;

        /// <summary>
        /// Only replacing the whole sequence notifies; changes inside the enumerable it holds raise
        /// nothing here.
        /// </summary>
        public IEnumerable<Comment> Comments
        {
            get { return comments; }
            set { comments = value; OnPropertyChanged("Comments"); }
        }

        public string ProductID
        {
            get { return productID; }
            set { productID = value; OnPropertyChanged("ProductID"); }
        }

        public string AverageRating
        {
            get { return averageRating; }
            set { averageRating = value; OnPropertyChanged("AverageRating"); }
        }

        public string MyRating
        {
            get { return myRating; }
            set { myRating = value; OnPropertyChanged("MyRating"); }
        }

        public string RatingYN
        {
            get { return ratingYN; }
            set { ratingYN = value; OnPropertyChanged("RatingYN"); }
        }

        public string BuyYN
        {
            get { return buyYN; }
            set { buyYN = value; OnPropertyChanged("BuyYN"); }
        }

        public string TotalCount
        {
            get { return totalCount; }
            set { totalCount = value; OnPropertyChanged("TotalCount"); }
        }

        public string LoginYN
        {
            get { return loginYN; }
            set { loginYN = value; OnPropertyChanged("LoginYN"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected and virtual so a subclass can hook notifications; with no subscriber, the null
        /// check skips raising.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Passes the name through unchanged, so it must match the property's name exactly for
        /// bindings to update.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
