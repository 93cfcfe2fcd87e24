using System;
using System.Windows;

using Kies.MVVM;

using System.Windows.Controls;



/// <summary>
/// PIMS TEST 관련 Attribute 정리
/// </summary>
namespace DeviceHost.Pims.Test
{
    /// <summary>
    /// Assertion helpers used as extension methods on any value; each runs the predicate once and
    /// throws when it returns false.
    /// </summary>
    public static class Predicates
    {
        /// <summary>
        /// 조건을 충족하지 못했을 경우 일반 예외를 발생시킨다.
        /// <param name="pred">조건</param>
        /// </summary>
        public static void Assert<T>(this T obj, Func<T, bool> pred)
        {
            // The predicate is called with obj as is, so a null obj reaches pred unchanged and any
            // null handling is up to the predicate.
            if (!pred(obj))
            {
                // Assert and Require throw the same message-less ApplicationException, so a caller
                // cannot tell them apart by the exception alone.
                throw new ApplicationException();
            }
        }

        /// <summary>
        /// 조건을 충족하지 못했을 경우 일반 예외를 발생시킨다.
        /// <param name="pred">조건</param>
        /// </summary>
        public static void Require<T>(this T obj, Func<T, bool> pred)
        {
            if (!pred(obj))
            {
                throw new ApplicationException();
            }
        }

        /// <summary>
        /// 조건을 충족하지 못했을 경우 Test 실패 예외를 발생시킨다.
        /// <param name="pred">조건</param>
        /// </summary>
        public static void Ensure<T>(this T obj, Func<T, bool> pred)
        {
            if (!pred(obj))
            {
                // Only Ensure carries the "Test failed" message, which is what separates a failed
                // test outcome from a broken precondition.
                throw new ApplicationException("Test failed");
            }
        }
    }

    /// <summary>
    /// 해당 함수가 Test Method임을 표시한다
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class TestMethodAttribute : Attribute
    {
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// When true the method is treated as asynchronous and its result is checked by the method
        /// named in AssertAsyncResult.
        /// </summary>
        public bool IsAsync
        {
            get;
            set;
        }

        /// <summary>
        /// Holds a method name as a string, so renaming that method without updating the attribute
        /// breaks the link silently.
        /// </summary>
        public string AssertAsyncResult
        {
            get;
            set;
        }
    }

    /// <summary>
    /// AssertAsync 함수를 지정
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    internal sealed class AssertMethodAttribute : Attribute
    {
        public string Description
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Test Class초기화 함수임을 표시 (전체 Test 수행 전체 최초 1회)
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class ClassInitializeAttribute : Attribute
    {
    }
    /// <summary>
    /// Test Class종료 함수임을 표시 (전체 Test 수행 완료 마지막 1회)
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class ClassCleanupAttribute : Attribute
    {
    }

    /// <summary>
    /// Test Method 초기화 함수임을 표시 (각각의 Test Method 실행 전 초기화) 
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    internal sealed class TestInitializeAttribute : Attribute
    {
    }

    /// <summary>
    /// Test Method 종료 함수임을 표시 (각각의 Test Method 실행 완료시 처리)
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class TestCleanupAttribute : Attribute
    {
    }
}
