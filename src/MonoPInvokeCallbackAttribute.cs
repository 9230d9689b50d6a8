using System;

/// <summary>
/// Used by IL2CPP to marshal native code back to managed callbacks.
/// </summary>
/// <see cref="http://docs.unity3d.com/Manual/PluginsForIOS.html"/>
public sealed class MonoPInvokeCallbackAttribute : Attribute
{
    /// <summary>
    /// Creates an instance of the <see cref="MonoPInvokeCallbackAttribute"/> class.
    /// </summary>
    /// <param name="type">The .NET type containing the method.</param>
    public MonoPInvokeCallbackAttribute(Type type)
    {
    }
}
