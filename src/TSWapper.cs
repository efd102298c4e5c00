/*
 * Declares the managed view of a COM object: a dual dispatch interface with fixed dispatch IDs,
 * and a coclass interface that adds the event members so callers can create the object with new.
 */
namespace LorriFen
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// The GUID must match the interface ID the COM object implements.
    /// </summary>
    [Guid("EBABE429-FE8E-4E35-97CF-9D3ED707696A"), TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface ITSWapper
    {
        /// <summary>
        /// InternalCall on a ComImport interface routes each call to the COM object; the DispId
        /// values are the dispatch member IDs and must not be renumbered.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        uint InitializeTSConnection([In] uint processHandle, [In] bool inGame);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        uint RequestClientInfo([In] ulong serverId, [In] ulong ClientId);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        uint SendServerTextMessage([In] ulong serverId, [In, MarshalAs(UnmanagedType.BStr)] string message);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        uint SendChannelTextMessage([In] ulong serverId, [In] ulong ChannelId, [In, MarshalAs(UnmanagedType.BStr)] string message);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        uint SendClientTextMessage([In] ulong serverId, [In] ulong ClientId, [In, MarshalAs(UnmanagedType.BStr)] string message);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(6)]
        uint RequestChannelClientList([In] ulong serverId, [In] ulong ChannelId);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(7)]
        uint RequestServerInfo([In] ulong serverId);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTSBinLocation();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        void CloseTSConnection();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        bool IsClientRunning();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        uint RunClient([In] bool inGame);
    }

    /// <summary>
    /// Shares the GUID of ITSWapper. CoClass makes new TSWapper() create a TSWapperClass, and
    /// _ITSWapperEvents_Event adds the events.
    /// </summary>
    [Guid("EBABE429-FE8E-4E35-97CF-9D3ED707696A"), CoClass(typeof(TSWapperClass))]
    [ComImport]
    public interface TSWapper : ITSWapper, _ITSWapperEvents_Event
    {
    }
}
