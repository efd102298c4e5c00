/*
 * Declares a managed COM wrapper: creating TSWapperClass instantiates the registered COM object,
 * and its extern methods forward calls to that object by dispatch id. The request methods return
 * only a uint, and the info types TSServerInfo, TSClientInfo and ClientListResult appear only as
 * event arguments, so callers read that data by handling events. Events travel from the object
 * through the IDispatch source interface _ITSWapperEvents, are bridged by _ITSWapperEvents_Event
 * and its event provider, and arrive at the ComVisible(false) delegates, whose parameter lists
 * mirror the source methods.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace LorriFen
{
    /// <summary>
    /// ComImport with this Guid makes new TSWapperClass() create the COM object registered under
    /// that CLSID. ComSourceInterfaces takes a double-null-terminated list and names the single
    /// source interface whose events the class raises.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B0957D9C-810B-4DE0-9C5E-48DB09C5B413")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComSourceInterfaces("LorriFen._ITSWapperEvents\0\0")]
    public class TSWapperClass : ITSWapper, TSWapper, _ITSWapperEvents_Event
    {
        /// <summary>
        /// InternalCall extern bodies are supplied by the runtime, which forwards the call to the
        /// COM object; DispId 1 must match the object's type library. The process handle travels as
        /// a 32-bit uint.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern uint InitializeTSConnection(
            [In] uint processHandle,
            [In] bool inGame);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern uint RequestClientInfo(
            [In] ulong serverId,
            [In] ulong ClientId);

        /// <summary>
        /// The managed string is marshalled to a BSTR for the duration of the call, and a null
        /// string passes a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern uint SendServerTextMessage(
            [In] ulong serverId,
            [In] [MarshalAs(UnmanagedType.BStr)] string message);

        /// <summary>
        /// Sends to a channel on a server; the ids are 64-bit and passed by value.
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern uint SendChannelTextMessage(
            [In] ulong serverId,
            [In] ulong ChannelId,
            [In] [MarshalAs(UnmanagedType.BStr)] string message);

        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern uint SendClientTextMessage(
            [In] ulong serverId,
            [In] ulong ClientId,
            [In] [MarshalAs(UnmanagedType.BStr)] string message);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern uint RequestChannelClientList(
            [In] ulong serverId,
            [In] ulong ChannelId);

        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern uint RequestServerInfo([In] ulong serverId);

        /// <summary>
        /// The returned BSTR is converted to a managed string and then freed by the marshaller, so
        /// the caller owns only the managed copy.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetTSBinLocation();

        /// <summary>
        /// Takes no arguments and reports no result.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CloseTSConnection();

        /// <summary>
        /// Under COM interop, bool defaults to VARIANT_BOOL marshalling, both for this return value
        /// and for the bool parameters in this file.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool IsClientRunning();

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern uint RunClient([In] bool inGame);

        /// <summary>
        /// Adding or removing a handler is done through the event provider named on
        /// _ITSWapperEvents_Event, which hooks a sink into the object's connection point for
        /// _ITSWapperEvents.
        /// </summary>
        public virtual extern event _ITSWapperEvents_OnConnectedToClientEventHandler OnConnectedToClient;

        public virtual extern event _ITSWapperEvents_OnServerDisconnectedEventHandler OnServerDisconnected;

        public virtual extern event _ITSWapperEvents_OnServerConnectedEventHandler OnServerConnected;

        public virtual extern event _ITSWapperEvents_OnClientMoveEventEventHandler OnClientMoveEvent;

        public virtual extern event _ITSWapperEvents_OnTalkStatusChangeEventEventHandler OnTalkStatusChangeEvent;

        public virtual extern event _ITSWapperEvents_OnClientUpdatedEventHandler OnClientUpdated;

        public virtual extern event _ITSWapperEvents_OnChannelClientListEventHandler OnChannelClientList;

        public virtual extern event _ITSWapperEvents_OnRequestServerInfoEventHandler OnRequestServerInfo;

        public virtual extern event _ITSWapperEvents_OnTextMessageEventEventHandler OnTextMessageEvent;

        public virtual extern event _ITSWapperEvents_OnTSConnectionLostEventHandler OnTSConnectionLost;

        public virtual extern event _ITSWapperEvents_OnClientPokeEventEventHandler OnClientPokeEvent;
    }

    /// <summary>
    /// The COM object raises these methods through IDispatch::Invoke, so only the DispIds route an
    /// event to its handler and method order is irrelevant. Changing an id here would send events
    /// to the wrong handler.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("EBDBC573-E9B2-41EC-867D-172ADEBC9554")]
    public interface _ITSWapperEvents
    {
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(1)]
        void OnConnectedToClient(
            [In] bool success,
            [In] ulong error,
            [MarshalAs(UnmanagedType.BStr), In] string errorMsg);

        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(2)]
        void OnServerDisconnected([In] ulong serverId);

        /// <summary>
        /// The COM interface pointer is wrapped in a runtime callable wrapper typed as
        /// TSServerInfo.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnServerConnected([In] [MarshalAs(UnmanagedType.Interface)] TSServerInfo serverInfo);

        /// <summary>
        /// Parameters without [In] are still in-only, because by-value parameters default to [In].
        /// </summary>
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnClientMoveEvent(
            [In] ulong serverId,
            ulong ClientId,
            ulong oldChannelId,
            ulong newChannelId,
            [MarshalAs(UnmanagedType.BStr)] string ClientName,
            [MarshalAs(UnmanagedType.BStr)] string message);

        /// <summary>
        /// Both flags arrive together in one event.
        /// </summary>
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnTalkStatusChangeEvent(
            [In] ulong serverId,
            ulong ClientId,
            bool isTalking,
            bool isWhisper);

        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnClientUpdated([In] [MarshalAs(UnmanagedType.Interface)] TSClientInfo clientInfo);

        /// <summary>
        /// ClientListResult declares no members here, so handlers can pass on or cast the object
        /// but cannot read it through this type.
        /// </summary>
        [DispId(7)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnChannelClientList([In] [MarshalAs(UnmanagedType.Interface)] ClientListResult clientList);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        void OnRequestServerInfo([In] [MarshalAs(UnmanagedType.Interface)] TSServerInfo serverInfo);

        /// <summary>
        /// targetMode arrives as a 16-bit short; the values it takes are not defined in this code.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnTextMessageEvent(
            [In] ulong serverId,
            [In] short targetMode,
            [In] ulong toId,
            [In] ulong fromId,
            [In] [MarshalAs(UnmanagedType.BStr)] string fromName,
            [MarshalAs(UnmanagedType.BStr)] string message);

        /// <summary>
        /// Carries no server id, so a handler cannot tell which server the event concerns.
        /// </summary>
        [DispId(10)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnTSConnectionLost();

        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnClientPokeEvent(
            [In] ulong serverId,
            [In] ulong fromClientId,
            [In] [MarshalAs(UnmanagedType.BStr)] string pokerName,
            [In] [MarshalAs(UnmanagedType.BStr)] string message);
    }

    /// <summary>
    /// ComEventInterface pairs this managed event interface with the source interface and the
    /// provider type that implements its add and remove accessors.
    /// </summary>
    [ComEventInterface(typeof(_ITSWapperEvents), typeof(_ITSWapperEvents_EventProvider))]
    public interface _ITSWapperEvents_Event
    {
        /// <summary>
        /// Each event name matches a method of _ITSWapperEvents, and each delegate type mirrors
        /// that method's parameters.
        /// </summary>
        event _ITSWapperEvents_OnConnectedToClientEventHandler OnConnectedToClient;
        event _ITSWapperEvents_OnServerDisconnectedEventHandler OnServerDisconnected;
        event _ITSWapperEvents_OnServerConnectedEventHandler OnServerConnected;
        event _ITSWapperEvents_OnClientMoveEventEventHandler OnClientMoveEvent;
        event _ITSWapperEvents_OnTalkStatusChangeEventEventHandler OnTalkStatusChangeEvent;
        event _ITSWapperEvents_OnClientUpdatedEventHandler OnClientUpdated;
        event _ITSWapperEvents_OnChannelClientListEventHandler OnChannelClientList;
        event _ITSWapperEvents_OnRequestServerInfoEventHandler OnRequestServerInfo;
        event _ITSWapperEvents_OnTextMessageEventEventHandler OnTextMessageEvent;
        event _ITSWapperEvents_OnTSConnectionLostEventHandler OnTSConnectionLost;
        event _ITSWapperEvents_OnClientPokeEventEventHandler OnClientPokeEvent;
    }

    /// <summary>
    /// This interface, like the two that follow, only identifies a COM type by Guid for
    /// marshalling. It declares no members and defaults to a dual interface type.
    /// </summary>
    [ComImport]
    [Guid("05CFC9C3-E380-404F-AA59-D0D6A10BA220")]
    public interface TSServerInfo
    {
    }

    [ComImport]
    [Guid("657C1135-FAED-42D7-A37C-866203E46E9B")]
    public interface TSClientInfo
    {
    }

    [ComImport]
    [Guid("C03EA64D-9F69-470A-BF4E-A99F1D5FE496")]
    public interface ClientListResult
    {
    }
    /// <summary>
    /// ComVisible(false) keeps these handler delegates out of COM. Their signatures must stay
    /// parameter-for-parameter identical to the source methods, or events cannot be delivered to
    /// them.
    /// </summary>
    [ComVisible(false)]
public delegate void _ITSWapperEvents_OnChannelClientListEventHandler([In] [MarshalAs(UnmanagedType.Interface)] ClientListResult clientList);
/// <summary>
/// Receives both the old and the new channel id of the client, together with its name and a
/// message.
/// </summary>
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnClientMoveEventEventHandler(
      [In] ulong serverId, 
      ulong ClientId, 
      ulong oldChannelId, 
      ulong newChannelId, 
      [MarshalAs(UnmanagedType.BStr)] string ClientName, 
      [MarshalAs(UnmanagedType.BStr)] string message);
/// <summary>
/// Identifies the sender both by client id and by name.
/// </summary>
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnClientPokeEventEventHandler(
      [In] ulong serverId, 
      [In] ulong fromClientId, 
      [In] [MarshalAs(UnmanagedType.BStr)] string pokerName, 
      [In] [MarshalAs(UnmanagedType.BStr)] string message);
/// <summary>
/// Receives the same member-less TSClientInfo wrapper as OnClientUpdated.
/// </summary>
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnClientUpdatedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] TSClientInfo clientInfo);
/// <summary>
/// Receives a success flag, a 64-bit error code and a message string.
/// </summary>
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnConnectedToClientEventHandler(
      [In] bool success, 
      [In] ulong error, 
      [MarshalAs(UnmanagedType.BStr), In] string errorMsg);
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnRequestServerInfoEventHandler([In] [MarshalAs(UnmanagedType.Interface)] TSServerInfo serverInfo);
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnServerConnectedEventHandler([In] [MarshalAs(UnmanagedType.Interface)] TSServerInfo serverInfo);
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnServerDisconnectedEventHandler([In] ulong serverId);
/// <summary>
/// Takes no arguments, like OnTSConnectionLost.
/// </summary>
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnTSConnectionLostEventHandler();
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnTalkStatusChangeEventEventHandler(
      [In] ulong serverId, 
      ulong ClientId, 
      bool isTalking, 
      bool isWhisper);
/// <summary>
/// Mirrors OnTextMessageEvent, including the short targetMode, and ends with the namespace's
/// closing brace on the same line.
/// </summary>
[ComVisible(false)]
public delegate void _ITSWapperEvents_OnTextMessageEventEventHandler(
      [In] ulong serverId, 
      [In] short targetMode, 
      [In] ulong toId, 
      [In] ulong fromId, 
      [In] [MarshalAs(UnmanagedType.BStr)] string fromName, 
      [MarshalAs(UnmanagedType.BStr)] string message);}
