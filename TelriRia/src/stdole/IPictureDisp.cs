/*
 * Dispatch-only COM picture interface, type-equivalent to the standard OLE one, exposing just its
 * handle.
 */
namespace stdole
{
    using System.Runtime.InteropServices;

    
    [System.Runtime.InteropServices.GuidAttribute("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
    [System.Reflection.DefaultMemberAttribute("Handle")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IPictureDisp
    {
        
        /// <summary>
        /// DISPID 0 is the default member, matching DefaultMember("Handle"). The handle is returned
        /// as a 32-bit int.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        int Handle { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispIdAttribute(0)] get; }
    }
}
