using UnityEngine;

public static class Util
{
    /// <summary>
    /// Whether the device has a network connection.
    /// </summary>
    public static bool IsInternetAvailable()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
