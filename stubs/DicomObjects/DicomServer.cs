// Stand-in for the DicomObjects COM toolkit (DICOM listener, associations, DIMSE), which cannot be
// had here; built on the shared DICOM codec in stubs/DicomCodec.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using DicomCodec;

namespace DicomObjects
{
    /// <summary>
    /// A DICOM acceptor: Listen starts a background thread per port that accepts sockets, and each
    /// socket gets a DicomConnection, numbered from a shared counter, whose Run drives the whole
    /// association on its own thread. Run reads the request and lets AssociationRequest, then
    /// AssociationRequest2, veto it under the server's one EventLock. It then gives result 1 to
    /// each proposed context the handlers removed and result 3 to each unlisted abstract syntax,
    /// and keeps the rest only where AcceptLittleEndian succeeds. Each received message goes
    /// through Handle, which sets the request that SendData and SendStatus answer.
    /// AssociationClosed is raised only for accepted associations.
    /// </summary>
    public delegate void AssociationRequestEventHandler(string CallingAE, string CalledAE, string CallingIPAddress, int Association, ref bool isOK, DicomContexts Contexts);
    public delegate void AssociationRequest2EventHandler(DicomConnection Connection, ref bool isOK);
    public delegate void NormalisedReceivedEventHandler(DicomConnection Connection);
    public delegate void AssociationClosedEventHandler(DicomConnection Connection);

    /// <summary>
    /// A DICOM listener (acceptor). Each association runs on its own background thread and the
    /// events are raised on that thread, one event at a time for the whole server. C-ECHO is
    /// answered here; the normalised requests (N-GET, N-SET, N-ACTION, N-CREATE, N-DELETE,
    /// N-EVENT-REPORT) go to NormalisedReceived.
    /// </summary>
    public class DicomServer
    {
        /// <summary>Abstract syntaxes accepted: verification and the print management classes.</summary>
        static readonly string[] Supported =
        {
            "1.2.840.10008.1.1",                                     // Verification
            "1.2.840.10008.5.1.1.9", "1.2.840.10008.5.1.1.18",       // Basic Grayscale / Color Print Management Meta
            "1.2.840.10008.5.1.1.9.1", "1.2.840.10008.5.1.1.18.1",   // Referenced Grayscale / Color Print Meta
            "1.2.840.10008.5.1.1.1", "1.2.840.10008.5.1.1.2",        // Film Session, Film Box
            "1.2.840.10008.5.1.1.4", "1.2.840.10008.5.1.1.4.1",      // Grayscale / Color Image Box
            "1.2.840.10008.5.1.1.14", "1.2.840.10008.5.1.1.15",      // Print Job, Annotation Box
            "1.2.840.10008.5.1.1.16", "1.2.840.10008.5.1.1.16.376",  // Printer, Printer Configuration Retrieval
            "1.2.840.10008.5.1.1.22", "1.2.840.10008.5.1.1.23",      // VOI LUT Box, Presentation LUT
            "1.2.840.10008.5.1.1.24", "1.2.840.10008.5.1.1.24.1",    // Image Overlay Box, Print Image Overlay Box
        };

        readonly Dictionary<int, TcpListener> listeners = new Dictionary<int, TcpListener>();
        internal readonly object EventLock = new object();
        static int associations;

        [DllImport("libc")]
        static extern int setsockopt(int socket, int level, int name, ref int value, int length);

        public event AssociationRequestEventHandler AssociationRequest;
        public event AssociationRequest2EventHandler AssociationRequest2;
        public event NormalisedReceivedEventHandler NormalisedReceived;
        public event AssociationClosedEventHandler AssociationClosed;

        /// <summary>Listens on the port (all interfaces); false when the port cannot be bound.</summary>
        public bool Listen(int port)
        {
            TcpListener l = new TcpListener(IPAddress.Any, port);
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    // SO_REUSEADDR only (Mono's ReuseAddress also sets SO_REUSEPORT): binds past TIME_WAIT as on Windows
                    int one = 1;
                    setsockopt(l.Server.Handle.ToInt32(), 1, 2, ref one, 4);
                }
                l.Start();
            }
            catch (SocketException ex)
            {
                DicomGlobal.Log("Listen " + port + " failed: " + ex.Message);
                return false;
            }
            lock (listeners)
            {
                listeners[port] = l;
            }
            Thread t = new Thread(() => AcceptLoop(l));
            t.IsBackground = true;
            t.Name = "DICOM listener " + port;
            t.Start();
            DicomGlobal.Log("Listening on " + port);
            return true;
        }

        public void Unlisten(int port)
        {
            TcpListener l;
            lock (listeners)
            {
                if (!listeners.TryGetValue(port, out l)) return;
                listeners.Remove(port);
            }
            l.Stop();
            DicomGlobal.Log("Stopped listening on " + port);
        }

        void AcceptLoop(TcpListener l)
        {
            while (true)
            {
                Socket s;
                try
                {
                    s = l.AcceptSocket();
                }
                catch (Exception)
                {
                    return;
                }
                DicomConnection c = new DicomConnection(this, s, Interlocked.Increment(ref associations));
                Thread t = new Thread(c.Run);
                t.IsBackground = true;
                t.Name = "DICOM association " + c.Association;
                t.Start();
            }
        }

        internal static bool IsSupported(string abstractSyntax)
        {
            return Array.IndexOf(Supported, abstractSyntax) >= 0;
        }

        internal bool RaiseAssociationRequest(DicomConnection c, DicomContexts contexts)
        {
            bool ok = true;
            lock (EventLock)
            {
                AssociationRequestEventHandler h1 = AssociationRequest;
                if (h1 != null) h1(c.CallingAET, c.CalledAET, c.RemoteIP, c.Association, ref ok, contexts);
                AssociationRequest2EventHandler h2 = AssociationRequest2;
                if (h2 != null) h2(c, ref ok);
            }
            return ok;
        }

        internal bool RaiseNormalisedReceived(DicomConnection c)
        {
            lock (EventLock)
            {
                NormalisedReceivedEventHandler h = NormalisedReceived;
                if (h == null) return false;
                h(c);
                return true;
            }
        }

        internal void RaiseAssociationClosed(DicomConnection c)
        {
            lock (EventLock)
            {
                AssociationClosedEventHandler h = AssociationClosed;
                if (h != null) h(c);
            }
        }
    }

    public class DicomServerClass : DicomServer
    {
    }

    /// <summary>
    /// One association. While NormalisedReceived runs, Command and Request hold the current
    /// request; SendData or SendStatus answers it (once: later calls for the same request send
    /// nothing). A request left unanswered by the handler gets a failure status.
    /// </summary>
    public class DicomConnection
    {
        readonly DicomServer server;
        readonly Socket socket;
        UlAssociation link;
        DimseMessage current;
        bool responded;

        public readonly int Association;
        internal string CalledAET = string.Empty;

        internal DicomConnection(DicomServer server, Socket socket, int association)
        {
            this.server = server;
            this.socket = socket;
            Association = association;
            IPEndPoint ep = socket.RemoteEndPoint as IPEndPoint;
            RemoteIP = ep == null ? string.Empty : ep.Address.ToString();
        }

        public string CallingAET { get; private set; }
        public string RemoteIP { get; private set; }
        /// <summary>The accepted presentation contexts (during the association request, all proposed).</summary>
        public DicomContexts Contexts { get; private set; }
        public DicomDataSet Command { get; private set; }
        public DicomDataSet Request { get; private set; }

        internal void Run()
        {
            bool associated = false;
            link = new UlAssociation(socket);
            try
            {
                if (!link.ReadRequest()) return;
                CallingAET = link.CallingAE;
                CalledAET = link.CalledAE;
                List<DicomContext> proposed = new List<DicomContext>();
                foreach (PContext pc in link.Contexts) proposed.Add(new DicomContext(pc));
                Contexts = new DicomContexts(new List<DicomContext>(proposed));
                if (!server.RaiseAssociationRequest(this, Contexts))
                {
                    DicomGlobal.Log("Association " + Association + " from " + CallingAET + "@" + RemoteIP + " rejected");
                    link.Reject(1, 1, 1);
                    return;
                }
                List<DicomContext> accepted = new List<DicomContext>();
                foreach (DicomContext c in proposed)
                {
                    if (!Contexts.List.Contains(c)) c.Raw.Result = 1;
                    else if (!DicomServer.IsSupported(c.AbstractSyntax)) c.Raw.Result = 3;
                    else if (c.Raw.AcceptLittleEndian()) accepted.Add(c);
                }
                Contexts = new DicomContexts(accepted);
                link.Accept();
                associated = true;
                DicomGlobal.Log("Association " + Association + " from " + CallingAET + "@" + RemoteIP + " to " + CalledAET + " accepted, " + accepted.Count + " of " + proposed.Count + " contexts");
                DimseMessage m;
                while ((m = link.Receive()) != null)
                {
                    Handle(m);
                }
                DicomGlobal.Log("Association " + Association + (link.Released ? " released" : " aborted"));
            }
            catch (Exception ex)
            {
                DicomGlobal.Log("Association " + Association + " error: " + ex);
                link.Abort(2, 0);
            }
            finally
            {
                link.Dispose();
                if (associated)
                {
                    try
                    {
                        server.RaiseAssociationClosed(this);
                    }
                    catch (Exception ex)
                    {
                        DicomGlobal.Log("AssociationClosed handler: " + ex);
                    }
                }
            }
        }

        void Handle(DimseMessage m)
        {
            int field = m.Command.GetInt(0x00000100, 0);
            DicomGlobal.Log("Received command 0x" + field.ToString("X4") + " " + m.Command.GetString(0x00000002) + m.Command.GetString(0x00000003)
                + " " + m.Command.GetString(0x00001000) + m.Command.GetString(0x00001001));
            current = m;
            responded = false;
            if (field == Dimse.CCancelRq) return;
            if (field == Dimse.CEchoRq)
            {
                SendStatus(Dimse.Success);
                return;
            }
            ushort status = Dimse.UnrecognizedOperation;
            if (field == Dimse.NEventReportRq || (field >= Dimse.NGetRq && field <= Dimse.NDeleteRq && (field & 0x000F) == 0))
            {
                Command = DicomDataSet.Wrap(m.Command);
                DDataSet data = m.Data ?? new DDataSet();
                if (data.TransferSyntax == null)
                {
                    PContext pc = link.Context(m.ContextId);
                    data.TransferSyntax = pc == null ? Uids.ImplicitLE : pc.TransferSyntax;
                }
                Request = DicomDataSet.Wrap(data);
                try
                {
                    server.RaiseNormalisedReceived(this);
                }
                catch (Exception ex)
                {
                    DicomGlobal.Log("NormalisedReceived handler: " + ex);
                    status = Dimse.ProcessingFailure;
                }
            }
            if (!responded) SendStatus(status);
        }

        /// <summary>Answers the current request with a data set and a status.</summary>
        public void SendData(DicomDataSet DataSet, int Status)
        {
            Respond(DataSet == null ? null : DataSet.Raw, Status);
        }

        /// <summary>Answers the current request with a status only.</summary>
        public void SendStatus(int Status)
        {
            Respond(null, Status);
        }

        void Respond(DDataSet data, int status)
        {
            if (current == null || responded) return;
            responded = true;
            DDataSet rsp = Dimse.Response(current.Command, (ushort)status, data != null);
            link.Send(current.ContextId, rsp, data);
            DicomGlobal.Log("Sent response 0x" + rsp.GetInt(0x00000100, 0).ToString("X4") + " status 0x" + status.ToString("X4") + (data != null ? " with data" : string.Empty));
        }
    }

    /// <summary>Presentation contexts, indexed by position from 1.</summary>
    public class DicomContexts
    {
        internal readonly List<DicomContext> List;
        readonly DicomContextsExists exists;

        internal DicomContexts(List<DicomContext> list)
        {
            List = list;
            exists = new DicomContextsExists(list);
        }

        /// <summary>Exists[i]: whether there is an i-th context.</summary>
        public DicomContextsExists Exists
        {
            get { return exists; }
        }

        public DicomContext this[int index]
        {
            get { return List[index - 1]; }
        }

        /// <summary>Removes the i-th context; a removed proposed context is rejected.</summary>
        public void Remove(int index)
        {
            List.RemoveAt(index - 1);
        }
    }

    public class DicomContextsExists
    {
        readonly List<DicomContext> list;

        internal DicomContextsExists(List<DicomContext> list)
        {
            this.list = list;
        }

        public bool this[int index]
        {
            get { return index >= 1 && index <= list.Count; }
        }
    }

    public class DicomContext
    {
        internal readonly PContext Raw;

        internal DicomContext(PContext raw)
        {
            Raw = raw;
        }

        public string AbstractSyntax
        {
            get { return Raw.AbstractSyntax ?? string.Empty; }
        }
    }
}
