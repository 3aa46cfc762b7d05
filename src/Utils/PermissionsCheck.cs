/*
 * Helpers that check a runtime permission for storage read, storage write, photos or camera, and
 * ask the user only when it is not already granted. Each returns the final status, which callers
 * need to test.
 */
namespace NetMauiDocxResumeCreator.Utils;

public static class PermissionsCheck
{
    public static Task<PermissionStatus> CheckAndRequestStorageReadPermission() => CheckAndRequest<Permissions.StorageRead>();

    public static Task<PermissionStatus> CheckAndRequestPhotosPermission() => CheckAndRequest<Permissions.Photos>();

    public static Task<PermissionStatus> CheckAndRequestCameraPermission() => CheckAndRequest<Permissions.Camera>();

    public static Task<PermissionStatus> CheckAndRequestStorageWritePermission() => CheckAndRequest<Permissions.StorageWrite>();

    /// <summary>
    /// Checking first avoids a request when access is already granted. Any other status, including
    /// denied, leads to a request whose result is returned unchanged.
    /// </summary>
    private static async Task<PermissionStatus> CheckAndRequest<TPermission>() where TPermission : Permissions.BasePermission, new()
    {
        PermissionStatus status = await Permissions.CheckStatusAsync<TPermission>();
        if (status == PermissionStatus.Granted)
            return status;
        return await Permissions.RequestAsync<TPermission>();
    }
}
