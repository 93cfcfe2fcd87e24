
/*
 * Builds the arguments for a top-five list in one category. The override appends a categoryId pair
 * to the incoming text, then lets the device-info base process the result. A null id gives an
 * empty value.
 */
namespace CalleVex.Widget.AStore.Controllers
{
    public class AStoreCategoryProductTop5ListRequstArgs : AStoreDeviceInfoRequstArgs
    {
        private string _categoryId;

        public string CategoryId
        {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        public AStoreCategoryProductTop5ListRequstArgs(string categoryId)
        {
            this.CategoryId = categoryId;
        }


        protected override string GenerateArgumentStrings(string args)
        {
            var categoryIdArgs = string.Format("{0}&{1}={2}", args, "categoryId", CategoryId);
            return base.GenerateArgumentStrings(categoryIdArgs);
        }
    }
}
