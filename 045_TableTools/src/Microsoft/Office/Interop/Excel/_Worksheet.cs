/*
 * Declares part of Excel's COM worksheet interface so that managed code can copy a sheet, rename
 * it, reach its page setup and get cell ranges. Each member is called through COM, and its DispId
 * identifies the member being called.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// TypeIdentifier with ComImport lets this local declaration stand in for the interop type that
    /// has the same GUID.
    /// </summary>
    [TypeIdentifier, ComImport,
        Guid("000208D8-0000-0000-C000-000000000046")]
    public interface _Worksheet
    {
        /// <summary>
        /// LCIDConversion(2) sends the caller's locale as the third unmanaged argument.
        /// </summary>
        [DispId(551), LCIDConversion(2), MethodImpl(MethodImplOptions.InternalCall)]
        void Copy([In, Optional, MarshalAs(UnmanagedType.Struct)] object Before, [In, Optional, MarshalAs(UnmanagedType.Struct)] object After);
        [DispId(110)]
        string Name { [DispId(110), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(110), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x3e6)]
        PageSetup PageSetup { [DispId(0x3e6), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0xee)]
        Range Cells { [DispId(0xee), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// IndexerName exposes this indexer under the name "Range".
        /// </summary>
        [IndexerName("Range"), DispId(197)]
        Range this[[In, MarshalAs(UnmanagedType.Struct)] object Cell1, [In, Optional, MarshalAs(UnmanagedType.Struct)] object Cell2] { [DispId(197), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// LCIDConversion(0) sends the locale as the first unmanaged argument.
        /// </summary>
        [DispId(412)]
        Range UsedRange { [DispId(412), LCIDConversion(0), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
