// Replacement for the mDCM library's network part (Dicom.Network, Dicom.Network.Server: a listener that runs
// one service object per association, and the service base with the DIMSE N-service hooks), which no
// registry serves here; built on the shared DICOM codec in stubs/DicomCodec.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Dicom.Data;
using DicomCodec;

namespace Dicom.Network
{
    public enum DcmSocketType
    {
        TCP
    }

    public class DcmStatus
    {
        DcmStatus(ushort code)
        {
            Code = code;
        }

        public ushort Code { get; private set; }

        public static readonly DcmStatus Success = new DcmStatus(0x0000);
        public static readonly DcmStatus ProcessingFailure = new DcmStatus(0x0110);
        public static readonly DcmStatus NoSuchObjectInstance = new DcmStatus(0x0112);
    }

    /// <summary>
    /// The acceptor side of one association. It accepts verification and the print management
    /// contexts in implicit or explicit VR little endian, answers C-ECHO, and hands each N-CREATE,
    /// N-SET, N-GET, N-ACTION and N-DELETE request to its hook, on the association's thread, one at a
    /// time. A hook answers with the matching Send method; a request it leaves unanswered (or an
    /// exception) gets a processing failure.
    /// </summary>
    public abstract class DcmServiceBase
    {
        static readonly string[] Supported =
        {
            "1.2.840.10008.1.1",                                     // Verification
            "1.2.840.10008.5.1.1.9", "1.2.840.10008.5.1.1.18",       // Basic Grayscale / Color Print Management Meta
            "1.2.840.10008.5.1.1.14", "1.2.840.10008.5.1.1.15",      // Print Job, Annotation Box
            "1.2.840.10008.5.1.1.16", "1.2.840.10008.5.1.1.23",      // Printer, Presentation LUT
        };

        UlAssociation link;
        bool responded;

        public string CallingAE { get; private set; }
        public string RemoteIP { get; private set; }

        /// <summary>The abstract syntax of an accepted presentation context, or null.</summary>
        protected DicomUID GetAbstractSyntax(byte presentationID)
        {
            PContext pc = link.Context(presentationID);
            return pc == null ? null : new DicomUID(pc.AbstractSyntax);
        }

        internal void Run(Socket socket)
        {
            IPEndPoint ep = socket.RemoteEndPoint as IPEndPoint;
            RemoteIP = ep == null ? string.Empty : ep.Address.ToString();
            link = new UlAssociation(socket);
            try
            {
                if (!link.ReadRequest()) return;
                CallingAE = link.CallingAE;
                foreach (PContext pc in link.Contexts)
                    if (Array.IndexOf(Supported, pc.AbstractSyntax) >= 0) pc.AcceptLittleEndian();
                link.Accept();
                DimseMessage m;
                while ((m = link.Receive()) != null) Handle(m);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("DcmServiceBase: " + ex);
                link.Abort(2, 0);
            }
            finally
            {
                link.Dispose();
            }
        }

        static DicomUID Uid(DDataSet cmd, uint affected, uint requested)
        {
            string s = cmd.GetString(affected);
            if (string.IsNullOrEmpty(s)) s = cmd.GetString(requested);
            return string.IsNullOrEmpty(s) ? null : new DicomUID(s);
        }

        void Handle(DimseMessage m)
        {
            DDataSet c = m.Command;
            int field = c.GetInt(0x00000100, 0);
            ushort id = (ushort)c.GetInt(0x00000110, 0);
            DicomUID cls = Uid(c, 0x00000002, 0x00000003), inst = Uid(c, 0x00001000, 0x00001001);
            DcmDataset data = m.Data == null ? null : new DcmDataset(m.Data);
            responded = false;
            if (field == Dimse.CCancelRq) return;
            try
            {
                switch (field)
                {
                    case Dimse.CEchoRq: Respond(m.ContextId, field, id, cls, null, null, DcmStatus.Success, -1); break;
                    case Dimse.NCreateRq: OnReceiveNCreateRequest(m.ContextId, id, cls, inst, data); break;
                    case Dimse.NSetRq: OnReceiveNSetRequest(m.ContextId, id, cls, inst, data); break;
                    case Dimse.NGetRq: OnReceiveNGetRequest(m.ContextId, id, cls, inst); break;
                    case Dimse.NActionRq: OnReceiveNActionRequest(m.ContextId, id, cls, inst, (ushort)c.GetInt(0x00001008, 0), data); break;
                    case Dimse.NDeleteRq: OnReceiveNDeleteRequest(m.ContextId, id, cls, inst); break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("DcmServiceBase: " + ex);
            }
            if (!responded) link.Send(m.ContextId, Dimse.Response(c, Dimse.ProcessingFailure, false), null);
        }

        protected virtual void OnReceiveNCreateRequest(byte presentationID, ushort messageID, DicomUID affectedClass, DicomUID affectedInstance, DcmDataset dataset)
        {
        }

        protected virtual void OnReceiveNSetRequest(byte presentationID, ushort messageID, DicomUID requestedClass, DicomUID requestedInstance, DcmDataset dataset)
        {
        }

        protected virtual void OnReceiveNGetRequest(byte presentationID, ushort messageID, DicomUID requestedClass, DicomUID requestedInstance)
        {
        }

        protected virtual void OnReceiveNActionRequest(byte presentationID, ushort messageID, DicomUID requestedClass, DicomUID requestedInstance, ushort actionTypeID, DcmDataset dataset)
        {
        }

        protected virtual void OnReceiveNDeleteRequest(byte presentationID, ushort messageID, DicomUID requestedClass, DicomUID requestedInstance)
        {
        }

        protected void SendNCreateResponse(byte presentationID, ushort messageID, DicomUID affectedClass, DicomUID affectedInstance, DcmDataset dataset, DcmStatus status)
        {
            Respond(presentationID, Dimse.NCreateRq, messageID, affectedClass, affectedInstance, dataset, status, -1);
        }

        protected void SendNSetResponse(byte presentationID, ushort messageID, DicomUID affectedClass, DicomUID affectedInstance, DcmDataset dataset, DcmStatus status)
        {
            Respond(presentationID, Dimse.NSetRq, messageID, affectedClass, affectedInstance, dataset, status, -1);
        }

        protected void SendNGetResponse(byte presentationID, ushort messageID, DicomUID affectedClass, DicomUID affectedInstance, DcmDataset dataset, DcmStatus status)
        {
            Respond(presentationID, Dimse.NGetRq, messageID, affectedClass, affectedInstance, dataset, status, -1);
        }

        protected void SendNActionResponse(byte presentationID, ushort messageID, DicomUID affectedClass, DicomUID affectedInstance, ushort actionTypeID, DcmDataset dataset, DcmStatus status)
        {
            Respond(presentationID, Dimse.NActionRq, messageID, affectedClass, affectedInstance, dataset, status, actionTypeID);
        }

        protected void SendNDeleteResponse(byte presentationID, ushort messageID, DicomUID affectedClass, DicomUID affectedInstance, DcmStatus status)
        {
            Respond(presentationID, Dimse.NDeleteRq, messageID, affectedClass, affectedInstance, null, status, -1);
        }

        void Respond(byte presentationID, int field, ushort messageID, DicomUID cls, DicomUID inst, DcmDataset dataset, DcmStatus status, int actionTypeID)
        {
            DDataSet r = new DDataSet();
            if (cls != null) r.Set(0x00000002, cls.UID);
            r.Set(0x00000100, field | 0x8000);
            r.Set(0x00000120, messageID);
            r.Set(0x00000900, status.Code);
            if (inst != null) r.Set(0x00001000, inst.UID);
            if (actionTypeID >= 0) r.Set(0x00001008, actionTypeID);
            link.Send(presentationID, r, dataset == null ? null : dataset.Raw);
            responded = true;
        }
    }
}

namespace Dicom.Network.Server
{
    /// <summary>Listens on its ports (all interfaces) and runs a new T on its own thread for each association.</summary>
    public class DcmServer<T> where T : DcmServiceBase, new()
    {
        readonly List<int> ports = new List<int>();
        readonly List<TcpListener> listeners = new List<TcpListener>();

        public void AddPort(int port, DcmSocketType type)
        {
            ports.Add(port);
        }

        /// <summary>Starts listening; a port that cannot be bound is left out.</summary>
        public void Start()
        {
            foreach (int port in ports)
            {
                TcpListener l = new TcpListener(IPAddress.Any, port);
                try
                {
                    l.Start();
                }
                catch (SocketException ex)
                {
                    Trace.WriteLine("DcmServer: port " + port + ": " + ex.Message);
                    continue;
                }
                lock (listeners) listeners.Add(l);
                Thread t = new Thread(() => AcceptLoop(l));
                t.IsBackground = true;
                t.Start();
            }
        }

        public void Stop()
        {
            lock (listeners)
            {
                foreach (TcpListener l in listeners) l.Stop();
                listeners.Clear();
            }
        }

        static void AcceptLoop(TcpListener l)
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
                T service = new T();
                Thread t = new Thread(() => service.Run(s));
                t.IsBackground = true;
                t.Start();
            }
        }
    }
}
