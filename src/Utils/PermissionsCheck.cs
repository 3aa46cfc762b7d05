namespace NetMauiDocxResumeCreator.Utils;

public static class PermissionsCheck
{
    public static async Task<PermissionStatus> CheckAndRequestStorageReadPermission()
    {
        PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
        if (status == PermissionStatus.Granted)
            return status;
        return await Permissions.RequestAsync<Permissions.StorageRead>();
    }

    public static async Task<PermissionStatus> CheckAndRequestPhotosPermission()
    {
        PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.Photos>();
        if (status == PermissionStatus.Granted)
            return status;
        return await Permissions.RequestAsync<Permissions.Photos>();
    }

    public static async Task<PermissionStatus> CheckAndRequestCameraPermission()
    {
        PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.Camera>();
        if (status == PermissionStatus.Granted)
            return status;
        return await Permissions.RequestAsync<Permissions.Camera>();
    }

    public static async Task<PermissionStatus> CheckAndRequestStorageWritePermission()
    {
        PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();
        if (status == PermissionStatus.Granted)
            return status;
        return await Permissions.RequestAsync<Permissions.StorageWrite>();
    }
}
