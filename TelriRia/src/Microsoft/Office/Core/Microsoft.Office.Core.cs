/*
 * Declares local COM interop versions of the Office command bar types. TypeIdentifier together
 * with ComImport tells the runtime to treat each one as equivalent to the Office type with the
 * same GUID or identifier. Only the members listed here can be called through these types: adding
 * a control to a command bar, enumerating its controls, and reading a bar's controls. The click
 * delegate gives the signature a command bar button event handler must have.
 */
namespace Microsoft.Office.Core
{
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The GUID must match the Office interface for type equivalence to work. DefaultMember names
    /// Item as the indexer target.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("000C0306-0000-0000-C000-000000000046")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface CommandBarControls : _IMsoDispObj, System.Collections.IEnumerable
    {
        
        /// <summary>
        /// The call is made by dispatch ID, so the number must match Office's. All five arguments
        /// are optional VARIANTs (UnmanagedType.Struct); omitted ones are sent as missing. It
        /// returns the newly added control.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610809344)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        CommandBarControl Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Type, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Id, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Parameter, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Before, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Temporary);

        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM. The custom marshaler wraps the returned COM
        /// IEnumVARIANT as an IEnumerator, so foreach works over the controls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler))]
        System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// CancelDefault is passed by reference in and out, so a handler can set it to true to suppress
    /// the button's default action.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler")]
    public delegate void _CommandBarButtonEvents_ClickEventHandler([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] CommandBarButton Ctrl, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] ref bool CancelDefault);

    [System.Runtime.InteropServices.GuidAttribute("000C0304-0000-0000-C000-000000000046")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface CommandBar : _IMsoOleAccDispObj
    {
        
        /// <summary>
        /// Read-only; the getter returns the bar's control collection through the interface shown
        /// above.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1610874883)]
        CommandBarControls Controls { [System.Runtime.InteropServices.DispIdAttribute(1610874883)] [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] get; }
    }
}
