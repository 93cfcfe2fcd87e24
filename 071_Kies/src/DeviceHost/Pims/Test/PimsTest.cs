/*
 * Holds the data behind each test method in the PIMS test view. TestInfo pairs a test object with
 * one reflected method and tracks its state, result text and elapsed time, raising change
 * notifications so bindings follow a run. StateToBooleanConverter turns that state into a bool and
 * back, so a two-way bound switch can turn a test on or off.
 */
using System;
using System.Windows;
using System.Reflection;

using Kies.MVVM;
using System.Windows.Controls;
using System.Windows.Data;

namespace DeviceHost.Pims.Test
{
    public partial class PimsTestView
    {
        public PimsTestView()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// 각 Test Method Data Object
    /// </summary>
    public class TestInfo : ViewModelBase
    {
        /// <summary>
        /// Because Enabled is given the value of NotTested, the two names are the same value.
        /// Comparing or switching on either one matches both.
        /// </summary>
        public enum eState
        {
            None,
            Disabled,       // 미실행
            NotTested,      // 실행 전
            Passed,         // 성공
            Failed,         // 실패
            Waiting,        // 실행 됨
            // A test switched on waits to run.
            Enabled = NotTested,
        }

        /// <summary>
        /// ClassName and MethodName read these fields directly. Both must be set before a binding
        /// reads the names, or the null dereference throws.
        /// </summary>
        public PimsTestBase TestClass;
        public MethodInfo Method;
        public string ClassName
        {
            get
            {
                // This is the runtime type of the test instance, so a subclass of PimsTestBase
                // reports its own name.
                return TestClass.GetType().Name;
            }
        }
        public string MethodName
        {
            get
            {
                return Method.Name;
            }
        }
        public string Description
        {
            get;
            set;
        }
        /// <summary>
        /// State and ResultDetail raise PropertyChanged on every set, even when the value is
        /// unchanged.
        /// </summary>
        private eState _state;
        public eState State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
                OnPropertyChanged("State");
            }
        }

        private string _resultDetail;
        public string ResultDetail
        {
            get
            {
                return _resultDetail;
            }
            set
            {
                _resultDetail = value;
                OnPropertyChanged("ResultDetail");
            }
        }
        public TimeSpan _elapsedTime = new TimeSpan();
        public TimeSpan ElapsedTime
        {
            get
            {
                return _elapsedTime;
            }
            internal set
            {
                _elapsedTime = value;
                OnPropertyChanged("ElapsedTime");
            }
        }
        
        public bool IsAsync;
        public MethodInfo AssertAsyncResult;

        /// <summary>
        /// Resets a test before a run. A Disabled test stays Disabled, and every other state (for
        /// example Passed or Failed) goes back to NotTested. ResultDetail and ElapsedTime are left
        /// as they are.
        /// </summary>
        internal void Initialize()
        {
            if (State != eState.Disabled)
            {
                State = eState.NotTested;
            }
            // Description is an auto-property, so this reset raises no change notification.
            Description = string.Empty;
        }
    }
    
    /**
    * Disabled 상태를 토글하기 위해 Bool type으로 처리하기 위함 
    */
    public class StateToBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Only Disabled maps to false. Every other state, null, or a value that is not an eState
        /// maps to true.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is TestInfo.eState)
            {
                TestInfo.eState state = (TestInfo.eState)value;
                if (state == TestInfo.eState.Disabled) return false; return true;
            }

            return true;
        }

        /// <summary>
        /// A true value always yields NotTested, so switching a Passed test off and on again leaves
        /// it NotTested, not Passed. Input that is null or not a bool also gives NotTested.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null && value is bool)
            {
                bool state = (bool)value;
                if (state) return TestInfo.eState.NotTested;
                return TestInfo.eState.Disabled;
            }

            return TestInfo.eState.NotTested;
        }
    }
}
