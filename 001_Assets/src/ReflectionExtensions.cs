using System.Reflection;

public static class ReflectionExtensions
{
    /// <summary>
    /// A missing field yields null, which casts only for reference or nullable T.
    /// </summary>
    public static T GetFieldValue<T>(this object obj, string name)
    {
        // Set the flags so that private and public fields from instances will be found
        var bindingFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        var field = obj.GetType().GetField(name, bindingFlags);
        return (T) field?.GetValue(obj);
    }
}
