// Replacement for the Noodle Android permission plugin: every permission asked for is granted at once.
using System;

public enum NoodleAndroidPermission
{
    WRITE_EXTERNAL_STORAGE
}

public static class NoodlePermissionGranter
{
    public static event Action<NoodleAndroidPermission> onPermissionRequestSuccess;
    public static event Action<NoodleAndroidPermission> onPermissionRequestFailed;

    public static void GrantPermission(NoodleAndroidPermission permission)
    {
        if (onPermissionRequestSuccess != null)
        {
            onPermissionRequestSuccess(permission);
        }
    }

    public static void OpenAppDetails()
    {
        Console.WriteLine("NoodlePermissionGranter.OpenAppDetails");
    }
}
