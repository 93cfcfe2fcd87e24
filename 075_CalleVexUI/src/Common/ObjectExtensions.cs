namespace CalleVex.UI.Common
{
    /// <summary>
    /// Null checks written as calls on the object.
    /// </summary>
    public static class ObjectExtensions
    {
        public static bool IsNotNull(this object obj)
        {
            return obj != null;
        }
    }
}
