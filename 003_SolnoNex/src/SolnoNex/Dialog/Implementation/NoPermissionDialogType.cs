/*
 * Names the two permission groups a no-permission dialog can cover.
 */
namespace SolnoNex.Dialog.Implementation
{
    public enum NoPermissionDialogType { Localization, CameraStorage }
}
