/*
 * Bridges a COM event source to .NET events. A sink class receives each COM callback and passes it
 * to one stored delegate. A provider class turns every event subscription into its own sink, which
 * it advises on the source's connection point. The connection point is looked up on the first
 * subscription and shared by all sinks of one provider. It is released when the last sink is
 * removed, or when the provider is finalized or disposed. Each sink keeps its advise cookie, so
 * unsubscribing can unadvise exactly that sink.
 */
namespace LorriFen
{
	using System;
	using System.Runtime.InteropServices;


	/// <summary>
	///A callback interface for the event handlers
	/// </summary>
   [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
   [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
   public sealed class _ITSWapperEvents_SinkHelper : _ITSWapperEvents
   {
       /// <summary>
       /// Cookie returned by IConnectionPoint.Advise for this sink. The provider passes it back to
       /// Unadvise, so it must stay unchanged while the sink is advised.
       /// </summary>
       public int m_dwCookie;

       /// <summary>
       /// Each sink created by the provider has only one of these delegates set, the one for the
       /// event it was subscribed for. The rest stay null, so the sink ignores every other
       /// callback.
       /// </summary>
       public _ITSWapperEvents_OnConnectedToClientEventHandler  m_OnConnectedToClientDelegate;
       public _ITSWapperEvents_OnServerDisconnectedEventHandler  m_OnServerDisconnectedDelegate;
       public _ITSWapperEvents_OnServerConnectedEventHandler  m_OnServerConnectedDelegate;
       public _ITSWapperEvents_OnClientMoveEventEventHandler  m_OnClientMoveEventDelegate;
       public _ITSWapperEvents_OnTalkStatusChangeEventEventHandler  m_OnTalkStatusChangeEventDelegate;
       public _ITSWapperEvents_OnClientUpdatedEventHandler  m_OnClientUpdatedDelegate;
       public _ITSWapperEvents_OnChannelClientListEventHandler  m_OnChannelClientListDelegate;
       public _ITSWapperEvents_OnRequestServerInfoEventHandler  m_OnRequestServerInfoDelegate;
       public _ITSWapperEvents_OnTextMessageEventEventHandler  m_OnTextMessageEventDelegate;
       public _ITSWapperEvents_OnTSConnectionLostEventHandler  m_OnTSConnectionLostDelegate;
       public _ITSWapperEvents_OnClientPokeEventEventHandler  m_OnClientPokeEventDelegate;

       /// <summary>
       /// Internal, so only code in this assembly creates sinks; the provider fills in the cookie
       /// and one delegate right after construction.
       /// </summary>
       internal _ITSWapperEvents_SinkHelper()
       {
           m_dwCookie = 0;
           m_OnConnectedToClientDelegate = null;
           m_OnServerDisconnectedDelegate = null;
           m_OnServerConnectedDelegate = null;
           m_OnClientMoveEventDelegate = null;
           m_OnTalkStatusChangeEventDelegate = null;
           m_OnClientUpdatedDelegate = null;
           m_OnChannelClientListDelegate = null;
           m_OnRequestServerInfoDelegate = null;
           m_OnTextMessageEventDelegate = null;
           m_OnTSConnectionLostDelegate = null;
           m_OnClientPokeEventDelegate = null;
       }

       /// <summary>
       /// Each callback method below passes its arguments unchanged to the matching delegate and
       /// does nothing when that delegate is null.
       /// </summary>
       public void OnConnectedToClient(bool argbSuccess, ulong argError, string argstrErrorMsg)
       {
           if (m_OnConnectedToClientDelegate != null) m_OnConnectedToClientDelegate(argbSuccess, argError, argstrErrorMsg);
           return;
       }

           
       public void OnServerDisconnected(ulong argServerId)
       {
           if (m_OnServerDisconnectedDelegate != null) m_OnServerDisconnectedDelegate(argServerId);
           return;
       }

           
       public void OnServerConnected(TSServerInfo argServerInfo)
       {
           if (m_OnServerConnectedDelegate != null) m_OnServerConnectedDelegate(argServerInfo);
           return;
       }

           
       public void OnClientMoveEvent(ulong argServerId, ulong argClientId, ulong argOldChannelId, ulong argNewChannelId, string argstrClientName, string argstrMessage)
       {
           if (m_OnClientMoveEventDelegate != null) m_OnClientMoveEventDelegate(argServerId, argClientId, argOldChannelId, argNewChannelId, argstrClientName, argstrMessage);
           return;
       }

           
       public void OnTalkStatusChangeEvent(ulong argServerId, ulong argClientId, bool argbIsTalking, bool argbIsWhisper)
       {
           if (m_OnTalkStatusChangeEventDelegate != null) m_OnTalkStatusChangeEventDelegate(argServerId, argClientId, argbIsTalking, argbIsWhisper);
           return;
       }

           
       public void OnClientUpdated(TSClientInfo argClientInfo)
       {
           if (m_OnClientUpdatedDelegate != null) m_OnClientUpdatedDelegate(argClientInfo);
           return;
       }

           
       public void OnChannelClientList(ClientListResult argClientList)
       {
           if (m_OnChannelClientListDelegate != null) m_OnChannelClientListDelegate(argClientList);
           return;
       }

           
       public void OnRequestServerInfo(TSServerInfo argServerInfo)
       {
           if (m_OnRequestServerInfoDelegate != null) m_OnRequestServerInfoDelegate(argServerInfo);
           return;
       }

           
       public void OnTextMessageEvent(ulong argServerConnectionHandlerID, short argTargetMode, ulong argToID, ulong argFromID, string argstrFromName, string argstrMessage)
       {
           if (m_OnTextMessageEventDelegate != null) m_OnTextMessageEventDelegate(argServerConnectionHandlerID, argTargetMode, argToID, argFromID, argstrFromName, argstrMessage);
           return;
       }

           
       public void OnTSConnectionLost()
       {
           if (m_OnTSConnectionLostDelegate != null) m_OnTSConnectionLostDelegate();
           return;
       }

           
       public void OnClientPokeEvent(ulong argConnectId, ulong argFromId, string argPokerName, string argMessage)
       {
           if (m_OnClientPokeEventDelegate != null) m_OnClientPokeEventDelegate(argConnectId, argFromId, argPokerName, argMessage);
           return;
       }
   }



	/// <summary>
	///Connects event handlers to the COM connection point of the source object
	/// </summary>
   internal sealed partial class _ITSWapperEvents_EventProvider : _ITSWapperEvents_Event, IDisposable
   {
       /// <summary>
       /// Source object as given to the constructor; only Init uses it, to find the connection
       /// point.
       /// </summary>
       private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
       /// <summary>
       /// Sinks currently advised, in subscription order. It is null before the first subscription,
       /// and again after the last one is removed or after finalization.
       /// </summary>
       private System.Collections.ArrayList  m_aEventSinkHelpers;

       /// <summary>
       /// Null means no sink is advised; AddSink checks this to decide whether Init must run first.
       /// </summary>
       private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
       /// <summary>
       /// Looks up the connection point for the _ITSWapperEvents interface by that interface's
       /// GUID, then starts an empty sink list. It runs again after the connection point has been
       /// released, so each round of subscriptions gets a fresh lookup.
       /// </summary>
       private void Init ()
       {
           System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP;
           System.Guid tmp_guid = typeof(_ITSWapperEvents).GUID;
           m_ConnectionPointContainer.FindConnectionPoint(ref tmp_guid, out pCP);
           m_ConnectionPoint = pCP;
           m_aEventSinkHelpers = new System.Collections.ArrayList();
       }

       /// <summary>
       /// Creates one sink per subscription. The sink is advised first, then the caller's lambda
       /// stores the handler in its one delegate field, then it is listed so RemoveSink and the
       /// finalizer can unadvise it. If Advise throws, the sink is neither assigned nor listed.
       /// </summary>
       private void AddSink(Action<_ITSWapperEvents_SinkHelper> assign)
       {
           // The same lock guards add, remove and finalization, so the list and the connection
           // point change together.
           lock (this)
           {
               if (m_ConnectionPoint == null)
               {
                   Init();
               }
               _ITSWapperEvents_SinkHelper helper = new _ITSWapperEvents_SinkHelper();
               // The out argument writes the cookie straight into the sink's field.
               m_ConnectionPoint.Advise(helper, out helper.m_dwCookie);
               assign(helper);
               m_aEventSinkHelpers.Add(helper);
           }
       }

       /// <summary>
       /// Unadvises and drops the first listed sink for which the predicate holds. It does nothing
       /// when no sink matches or when nothing was ever subscribed.
       /// </summary>
       private void RemoveSink(Func<_ITSWapperEvents_SinkHelper, bool> matches)
       {
           lock (this)
           {
               if (m_aEventSinkHelpers == null)
               {
                   return;
               }
               // Count is read once, before any removal; the index stays valid because the loop
               // stops right after its single removal.
               int count = m_aEventSinkHelpers.Count;
               for (int i = 0; i < count; i++)
               {
                   _ITSWapperEvents_SinkHelper helper = (_ITSWapperEvents_SinkHelper)m_aEventSinkHelpers[i];
                   if (matches(helper))
                   {
                       m_aEventSinkHelpers.RemoveAt(i);
                       m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                       // Count was taken before RemoveAt, so 1 means the removed sink was the last
                       // one. The connection point is then released and both fields are cleared,
                       // so the next subscription runs Init again. Example: add two handlers, then
                       // remove both. The first removal sees count 2 and keeps the connection
                       // point; the second sees count 1 and releases it.
                       if (count <= 1)
                       {
                           Marshal.ReleaseComObject(m_ConnectionPoint);
                           m_ConnectionPoint = null;
                           m_aEventSinkHelpers = null;
                       }
                       break;
                   }
               }
           }
       }

       /// <summary>
       /// Every add creates and advises a separate sink holding only this handler. Subscribing the
       /// same handler twice therefore gives two sinks and two calls per event.
       /// </summary>
       public event _ITSWapperEvents_OnConnectedToClientEventHandler OnConnectedToClient
       {
           add { AddSink(h => h.m_OnConnectedToClientDelegate = value); }
           // Matches by delegate equality, so removing a handler that was added twice removes just
           // one of its sinks; a handler never added matches nothing.
           remove { RemoveSink(h => h.m_OnConnectedToClientDelegate != null && h.m_OnConnectedToClientDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnServerDisconnectedEventHandler OnServerDisconnected
       {
           add { AddSink(h => h.m_OnServerDisconnectedDelegate = value); }
           remove { RemoveSink(h => h.m_OnServerDisconnectedDelegate != null && h.m_OnServerDisconnectedDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnServerConnectedEventHandler OnServerConnected
       {
           add { AddSink(h => h.m_OnServerConnectedDelegate = value); }
           remove { RemoveSink(h => h.m_OnServerConnectedDelegate != null && h.m_OnServerConnectedDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnClientMoveEventEventHandler OnClientMoveEvent
       {
           add { AddSink(h => h.m_OnClientMoveEventDelegate = value); }
           remove { RemoveSink(h => h.m_OnClientMoveEventDelegate != null && h.m_OnClientMoveEventDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnTalkStatusChangeEventEventHandler OnTalkStatusChangeEvent
       {
           add { AddSink(h => h.m_OnTalkStatusChangeEventDelegate = value); }
           remove { RemoveSink(h => h.m_OnTalkStatusChangeEventDelegate != null && h.m_OnTalkStatusChangeEventDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnClientUpdatedEventHandler OnClientUpdated
       {
           add { AddSink(h => h.m_OnClientUpdatedDelegate = value); }
           remove { RemoveSink(h => h.m_OnClientUpdatedDelegate != null && h.m_OnClientUpdatedDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnChannelClientListEventHandler OnChannelClientList
       {
           add { AddSink(h => h.m_OnChannelClientListDelegate = value); }
           remove { RemoveSink(h => h.m_OnChannelClientListDelegate != null && h.m_OnChannelClientListDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnRequestServerInfoEventHandler OnRequestServerInfo
       {
           add { AddSink(h => h.m_OnRequestServerInfoDelegate = value); }
           remove { RemoveSink(h => h.m_OnRequestServerInfoDelegate != null && h.m_OnRequestServerInfoDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnTextMessageEventEventHandler OnTextMessageEvent
       {
           add { AddSink(h => h.m_OnTextMessageEventDelegate = value); }
           remove { RemoveSink(h => h.m_OnTextMessageEventDelegate != null && h.m_OnTextMessageEventDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnTSConnectionLostEventHandler OnTSConnectionLost
       {
           add { AddSink(h => h.m_OnTSConnectionLostDelegate = value); }
           remove { RemoveSink(h => h.m_OnTSConnectionLostDelegate != null && h.m_OnTSConnectionLostDelegate.Equals(value)); }
       }

       public event _ITSWapperEvents_OnClientPokeEventEventHandler OnClientPokeEvent
       {
           add { AddSink(h => h.m_OnClientPokeEventDelegate = value); }
           remove { RemoveSink(h => h.m_OnClientPokeEventDelegate != null && h.m_OnClientPokeEventDelegate.Equals(value)); }
       }

       /// <summary>
       /// The container must implement IConnectionPointContainer or the cast throws; nothing is
       /// connected until the first subscription.
       /// </summary>
       public _ITSWapperEvents_EventProvider (Object container) {
           m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
       }

       /// <summary>
       /// Unadvises every remaining sink and releases the connection point; nothing happens if no
       /// subscription is active.
       /// </summary>
       ~_ITSWapperEvents_EventProvider ()
       {
           // Any exception is swallowed, so a failing Unadvise or release does not escape the
           // finalizer.
           try
           {
               lock (this)
               {
                   if (m_ConnectionPoint != null)
                   {
                       foreach (_ITSWapperEvents_SinkHelper helper in m_aEventSinkHelpers)
                       {
                           m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                       }
                       Marshal.ReleaseComObject(m_ConnectionPoint);
                       m_ConnectionPoint = null;
                       m_aEventSinkHelpers = null;
                   }
               }
           }
           catch (Exception)
           {
           }
       }

       public void Dispose ()
       {
           // Runs the finalizer body now by finding the non-public Finalize method through
           // reflection. It then suppresses the garbage collector's own call, so the cleanup does
           // not run twice.
           GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
           System.GC.SuppressFinalize(this);
       }
   }
}
