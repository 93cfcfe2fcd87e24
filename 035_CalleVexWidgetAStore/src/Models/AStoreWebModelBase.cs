using System.Xml.Linq;

namespace CalleVex.Widget.AStore.Models
{
    // 상속을 위한 추상클래스임으로 사실 Model 도 아니고 Web 도 아닙니다.
    public abstract class AStoreWebModelBase : AStoreModelBase
    {
        #region Constructors
        /// <summary>
        /// Protected, because only derived models are created.
        /// </summary>
        protected AStoreWebModelBase()
        {

        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// Hook for derived models to read values from a response document. The base does nothing.
        /// </summary>
        protected virtual void Visit(XDocument xDoc) { }
        #endregion Methods
    }
}
