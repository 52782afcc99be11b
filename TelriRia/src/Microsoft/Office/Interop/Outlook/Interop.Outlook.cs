/*
 * Local, type-equivalent Outlook interop types for context-menu events. One handler receives the
 * command bar and current selection when an item's context menu is shown; the other receives which
 * menu closed.
 */
namespace Microsoft.Office.Interop.Outlook
{
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// The first argument identifies the Outlook type library scope and the second the full type
    /// name, which must match exactly for equivalence.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ApplicationEvents_11_ItemContextMenuDisplayEven" +
        "tHandler")]
    public delegate void ApplicationEvents_11_ItemContextMenuDisplayEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Microsoft.Office.Core.CommandBar CommandBar, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] Selection Selection);

    [System.Runtime.InteropServices.TypeIdentifierAttribute("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ApplicationEvents_11_ContextMenuCloseEventHa" +
        "ndler")]
    public delegate void ApplicationEvents_11_ContextMenuCloseEventHandler([System.Runtime.InteropServices.InAttribute()] OlContextMenu ContextMenu);

    /// <summary>
    /// Values are passed as plain integers across COM, so each number must equal Outlook's own
    /// value.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlContextMenu")]
    public enum OlContextMenu
    {
        
        olItemContextMenu = 0,
        
        olViewContextMenu = 1,
        
        olFolderContextMenu = 2,
        
        olAttachmentContextMenu = 3,
        
        olStoreContextMenu = 4,
        
        olShortcutContextMenu = 5,
    }
}
