using UnityEngine;

/// <summary>
/// Checks on a finished WWW request.
/// </summary>
public static class WWWExtension
{
    /// <summary>
    /// True when the request finished without an error.
    /// </summary>
    public static bool HasNoError(this WWW www)
    {
        return www != null && string.IsNullOrEmpty(www.error);
    }
}
