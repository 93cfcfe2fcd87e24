/*
 * Base class for PIMS test classes that run queued TestInfo entries one at a time and report each
 * result through OnTested. InitializeTest must be called first: it builds the _remains queue from
 * TestList and resets each entry. Run then dequeues and runs tests, with TestInitialize and
 * TestCleanup methods looked up in SpecialMethods around each one. An async test stops the queue
 * after its method returns; a later static EndAsyncTest call finishes it through the shared static
 * _curTestClass and _curAsyncTest. Calling Run again then continues with the tests still left in
 * the queue. A single Stopwatch times the current test.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.Threading;

namespace DeviceHost.Pims.Test
{
    public abstract class PimsTestBase
    {
        /// <summary>
        /// Static, so EndAsyncTest can reach the running instance; cleared once the queue empties.
        /// </summary>
        internal static PimsTestBase _curTestClass { get; private set; }
        internal static TestInfo _curAsyncTest { get; private set; }

        private bool _isActive = true;
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                // Only a real change rewrites every test's state, so setting the same value keeps
                // individual states as they are.
                if (_isActive == value)
                {
                    return;
                }

                _isActive = value;
                TestList.ForEach(x => x.State = (value ? TestInfo.eState.Enabled : TestInfo.eState.Disabled));
            }
        }

        internal List<TestInfo> TestList = new List<TestInfo>();
        /// <summary>
        /// Keyed by attribute type name, e.g. "TestInitializeAttribute", and invoked with no
        /// arguments.
        /// </summary>
        internal Dictionary<string, MethodInfo> SpecialMethods = new Dictionary<string, MethodInfo>();

        public TestedEventHandler OnTested;

        internal void InitializeTest()
        {
            // A fresh queue each time, so a new InitializeTest starts over from the full TestList.
            _remains = new Queue<TestInfo>(TestList);
            foreach (var x in _remains)
            {
                x.Initialize();
            }
        }

        /// <summary>
        /// Uses the queue built by InitializeTest; a NullReferenceException follows if it was never
        /// called. Returns true only when the queue is fully drained.
        /// </summary>
        public bool Run(object param)
        {
            _curTestClass = this;
            return Run(_remains, param);
        }

        private bool Run(Queue<TestInfo> q, object param)
        {
            // Without a result listener nothing runs and the queue is left untouched.
            if (OnTested == null)
            {
                return false;
            }

            while (q.Count > 0)
            {
                // A false result means an async test is waiting, so the rest of the queue is left
                // for a later Run.
                if (!RunTest(q.Dequeue()))
                {
                    return false;
                }
            }

            return true;
        }

        private bool _isTesting = false;
        private bool RunTest(TestInfo info)
        {
            // Disabled tests are skipped with no setup, no timing and no OnTested report.
            if (info.State == TestInfo.eState.Disabled)
            {
                return true;
            }

            InvokeSpecialMethod(typeof(TestInitializeAttribute));

            object[] param = { info };

            watch.Reset();
            watch.Start();

            try
            {
                _isTesting = true;
                // The TestInfo itself is the test method's only argument.
                info.Method.Invoke(this, param);
                if (info.IsAsync)
                {
                    _curAsyncTest = info;
                    info.State = TestInfo.eState.Waiting;
                    // Returning early leaves the watch running and skips the Passed state;
                    // EndAsyncTest later records the time and the result.
                    return false;
                }
                info.State = TestInfo.eState.Passed;
                _isTesting = false;
            }
            catch (System.ApplicationException e)
            {
                FailedByAssertion(info, e);
            }
            catch (Exception e)
            {
                FailedByException(info, e);
            }
            finally
            {
                // Async tests are reported from EndAsyncTest instead.
                if (!info.IsAsync)
                {
                    OneTestEnded(info);
                }
            }

            return true;
        }

        private void FailedByException(TestInfo info, Exception e)
        {
            info.State = TestInfo.eState.Failed;
            // Any other exception is recorded with its full ToString text, including the stack
            // trace.
            info.ResultDetail = e.ToString();
            _isTesting = false;
        }

        private void FailedByAssertion(TestInfo info, System.ApplicationException e)
        {
            info.State = TestInfo.eState.Failed;
            // An ApplicationException is recorded by its message only.
            info.ResultDetail = e.Message;
            _isTesting = false;
        }

        public void OneTestEnded(TestInfo info)
        {
            watch.Stop();
            info.ElapsedTime = watch.Elapsed;

            OnTested(info);
            _isTesting = false;

            // Nulling _curTestClass when the queue is empty marks the end of the run for this
            // class.
            if (_remains.Count == 0)
            {
                _curTestClass = null;
            }

            InvokeSpecialMethod(typeof(TestCleanupAttribute));
        }
        private Stopwatch watch = new Stopwatch();

        /// <summary>
        /// Must be called only while an async test is waiting, since _curAsyncTest and
        /// _curTestClass are used without null checks. The optional AssertAsyncResult method
        /// decides pass or fail, and the test is then reported as ended.
        /// </summary>
        protected static void EndAsyncTest()
        {
            try
            {
                object[] param = { _curAsyncTest };
                if (_curAsyncTest.AssertAsyncResult != null)
                {
                    _curAsyncTest.AssertAsyncResult.Invoke(_curTestClass, param);
                }
                _curAsyncTest.State = TestInfo.eState.Passed;
            }
            catch (System.ApplicationException e)
            {
                _curTestClass.FailedByAssertion(_curAsyncTest, e);
            }
            catch (Exception e)
            {
                _curTestClass.FailedByException(_curAsyncTest, e);
            }
            finally
            {
                _curTestClass.OneTestEnded(_curAsyncTest);
                _curAsyncTest = null;
            }
        }

        internal void InvokeSpecialMethod(Type attributeType)
        {
            if (SpecialMethods.ContainsKey(attributeType.Name))
            {
                SpecialMethods[attributeType.Name].Invoke(this, null);
            }
        }
        AutoResetEvent _ev = new AutoResetEvent(false);
        public bool IsWaiting;

        private Queue<TestInfo> _remains;
    }
}
