using System;
using System.ComponentModel;
using Kies.Plugin.AStore.Controllers.Utils;

namespace Kies.Plugin.AStore.ViewModels
{
    /// <summary>
    /// 디자인 시간과 런타임에 쓰는 ViewModel의 base가 되는 추상 클래스
    /// </summary>
    public abstract class StoreViewModelBase : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public StoreViewModelBase()
        {
            // Logs the runtime type name, so each derived view model shows up separately in the
            // log.
            AStoreLogger.Information(string.Format("{0} is created", this.GetType().Name));
        }

        #region Event Handling

        /// <summary>
        /// Property의 값이 변경될 경우, PropertyChanged event에 이 핸들러가 자신을 연결(connect)하여,
        /// PropertyChanged event 핸들러를 subscribe할 수 있도록 한다.
        /// Property의 값이 변경됨과 동시에 PropertyChanged event에 연결된 핸들러에도 값이 변경됨을 Callback으로 알려준다.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 파생 클래스의 모든 수정 가능한 public 속성에 의해 수행되는 모든 작업을 수행
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                // Copying the event to a local first means a handler that unsubscribes between the
                // null check and the call cannot cause a NullReferenceException.
                PropertyChangedEventArgs eventArgs = new PropertyChangedEventArgs(propertyName);

                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// Raises PropertyChanged for each name in turn.
        /// </summary>
        protected void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (string propertyName in propertyNames)
            {
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Cleean up ViewModel
        /// </summary>
        public void Dispose()
        {
            // Dispose only forwards to OnDispose; derived classes put their cleanup there.
            this.OnDispose();
        }

        /// <summary>
        /// Disposable Pattern을 위한 함수, override 해서 독자적인 dispose 처리를 구현
        /// </summary>
        protected virtual void OnDispose()
        {

        }

        #endregion
    }
}
