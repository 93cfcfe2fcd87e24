/*
 * Declares generic delegate types that take one or two arguments and return a result.
 */
namespace CalleVex.UI.Common
{
    public delegate TResult Func<T, TResult>(T arg);
    public delegate TResult Func<T1, T2, TResult>(T1 arg1, T2 arg2);
}
