// DICOM codec core shared by the stand-ins for DicomObjects and mDCM: the upper layer on the
// acceptor side (A-ASSOCIATE-RQ/AC/RJ, P-DATA-TF, A-RELEASE, A-ABORT) and DIMSE messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace DicomCodec
{
    /// <summary>A proposed presentation context and the answer to it.</summary>
    internal class PContext
    {
        public byte Id;
        public string AbstractSyntax;
        public List<string> Proposed = new List<string>();
        /// <summary>0 acceptance, 1 user rejection, 2 no reason, 3 abstract syntax not supported, 4 transfer syntaxes not supported.</summary>
        public byte Result = 3;
        public string TransferSyntax;

        /// <summary>Accepts with the first proposed implicit or explicit VR little endian syntax.</summary>
        public bool AcceptLittleEndian()
        {
            foreach (string ts in Proposed)
            {
                // Only implicit and explicit VR little endian are taken. A context that proposes
                // only other syntaxes the standard allows, such as compressed ones, is answered
                // with result 4.
                if (ts == Uids.ImplicitLE || ts == Uids.ExplicitLE)
                {
                    TransferSyntax = ts;
                    Result = 0;
                    return true;
                }
            }
            Result = 4;
            return false;
        }
    }

    /// <summary>One DIMSE message: command set, data set (null when none) and its context.</summary>
    internal class DimseMessage
    {
        public byte ContextId;
        public DDataSet Command;
        public DDataSet Data;
    }

    internal static class Dimse
    {
        public const ushort CEchoRq = 0x0030, NEventReportRq = 0x0100, NGetRq = 0x0110, NSetRq = 0x0120,
            NActionRq = 0x0130, NCreateRq = 0x0140, NDeleteRq = 0x0150, CCancelRq = 0x0FFF;
        public const ushort NoDataSet = 0x0101, DataSetPresent = 0x0102;
        public const ushort Success = 0x0000, ProcessingFailure = 0x0110, UnrecognizedOperation = 0x0211;

        /// <summary>
        /// The response command to a request: command field with bit 15 set, message ID being
        /// responded to, affected SOP class and instance (the affected ones of the request, else
        /// the requested ones), action or event type, data set type and status.
        /// </summary>
        public static DDataSet Response(DDataSet rq, ushort status, bool withData)
        {
            DDataSet r = new DDataSet();
            int field = rq.GetInt(0x00000100, 0);
            string cls = rq.GetString(0x00000002);
            if (string.IsNullOrEmpty(cls)) cls = rq.GetString(0x00000003);
            string inst = rq.GetString(0x00001000);
            if (string.IsNullOrEmpty(inst)) inst = rq.GetString(0x00001001);
            if (!string.IsNullOrEmpty(cls)) r.Set(0x00000002, cls);
            r.Set(0x00000100, field | 0x8000);
            r.Set(0x00000120, rq.GetInt(0x00000110, 0));
            r.Set(0x00000800, withData ? DataSetPresent : NoDataSet);
            r.Set(0x00000900, status);
            if (!string.IsNullOrEmpty(inst)) r.Set(0x00001000, inst);
            if (field == NActionRq && rq.Get(0x00001008) != null) r.Set(0x00001008, rq.GetInt(0x00001008, 0));
            if (field == NEventReportRq && rq.Get(0x00001002) != null) r.Set(0x00001002, rq.GetInt(0x00001002, 0));
            return r;
        }
    }

    /// <summary>
    /// The acceptor side of one association over a connected socket. Not thread-safe except that
    /// Send may be called from another thread than Receive.
    /// </summary>
    internal class UlAssociation : IDisposable
    {
        readonly Socket socket;
        readonly NetworkStream stream;
        readonly object sendLock = new object();
        byte[] reserved = new byte[32];
        MemoryStream command, data;
        DDataSet pendingCommand;
        byte pendingContext;

        public string CalledAE = string.Empty, CallingAE = string.Empty;
        public List<PContext> Contexts = new List<PContext>();
        /// <summary>Largest P-DATA-TF the peer receives (0: no limit).</summary>
        public uint PeerMaxPdu;
        /// <summary>Largest P-DATA-TF we receive, sent in the A-ASSOCIATE-AC.</summary>
        public uint OwnMaxPdu = 32768;
        public string PeerImplementationClass, PeerImplementationVersion;
        /// <summary>Set when the peer released the association, or aborted it.</summary>
        public bool Released, Aborted;

        public UlAssociation(Socket s)
        {
            socket = s;
            stream = new NetworkStream(s, false);
        }

        public PContext Context(byte id)
        {
            foreach (PContext pc in Contexts) if (pc.Id == id) return pc;
            return null;
        }

        // ---------------------------------------------------------------- PDUs

        void ReadFully(byte[] b, int n)
        {
            int got = 0;
            while (got < n)
            {
                int r = stream.Read(b, got, n - got);
                if (r <= 0) throw new EndOfStreamException("DICOM: connection closed");
                got += r;
            }
        }

        /// <summary>Reads one PDU; returns its type and body.</summary>
        byte ReadPdu(out byte[] body)
        {
            byte[] h = new byte[6];
            ReadFully(h, 6);
            uint len = (uint)(h[2] << 24 | h[3] << 16 | h[4] << 8 | h[5]);
            // PDU bodies are capped at 256 MiB, while the upper layer allows any 32-bit length. A
            // larger PDU throws InvalidDataException instead of being read.
            if (len > 256 * 1024 * 1024) throw new InvalidDataException("DICOM: PDU too long");
            body = new byte[len];
            ReadFully(body, (int)len);
            return h[0];
        }

        void WritePdu(byte type, byte[] body)
        {
            byte[] p = new byte[6 + body.Length];
            p[0] = type;
            p[2] = (byte)(body.Length >> 24); p[3] = (byte)(body.Length >> 16); p[4] = (byte)(body.Length >> 8); p[5] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, p, 6, body.Length);
            lock (sendLock)
            {
                stream.Write(p, 0, p.Length);
                stream.Flush();
            }
        }

        static void Item(MemoryStream ms, byte type, byte[] value)
        {
            ms.WriteByte(type); ms.WriteByte(0);
            ms.WriteByte((byte)(value.Length >> 8)); ms.WriteByte((byte)value.Length);
            ms.Write(value, 0, value.Length);
        }

        static string Ascii(byte[] b, int off, int len)
        {
            return Encoding.ASCII.GetString(b, off, len).Trim(' ', '\0');
        }

        static byte[] AE(string ae)
        {
            return Encoding.ASCII.GetBytes((ae ?? string.Empty).PadRight(16).Substring(0, 16));
        }

        /// <summary>
        /// Reads the A-ASSOCIATE-RQ. Any other PDU, or a protocol version without bit 0, gets an
        /// A-ASSOCIATE-RJ or A-ABORT and false.
        /// </summary>
        public bool ReadRequest()
        {
            byte[] b;
            byte type = ReadPdu(out b);
            if (type != 1 || b.Length < 68)
            {
                Abort(0, 0);
                return false;
            }
            if ((b[1] & 1) == 0)
            {
                Reject(1, 2, 2);
                return false;
            }
            CalledAE = Ascii(b, 4, 16);
            CallingAE = Ascii(b, 20, 16);
            Buffer.BlockCopy(b, 36, reserved, 0, 32);
            int pos = 68;
            while (pos + 4 <= b.Length)
            {
                byte it = b[pos];
                int len = b[pos + 2] << 8 | b[pos + 3];
                int start = pos + 4, end = Math.Min(start + len, b.Length);
                if (it == 0x20)
                {
                    PContext pc = new PContext();
                    pc.Id = b[start];
                    for (int p = start + 4; p + 4 <= end; )
                    {
                        int sl = b[p + 2] << 8 | b[p + 3];
                        string uid = Ascii(b, p + 4, Math.Min(sl, end - p - 4));
                        if (b[p] == 0x30) pc.AbstractSyntax = uid;
                        else if (b[p] == 0x40) pc.Proposed.Add(uid);
                        p += 4 + sl;
                    }
                    Contexts.Add(pc);
                }
                else if (it == 0x50)
                {
                    for (int p = start; p + 4 <= end; )
                    {
                        int sl = b[p + 2] << 8 | b[p + 3];
                        // Only maximum length (0x51), implementation class (0x52) and
                        // implementation version name (0x55) are read. Other user information
                        // sub-items the standard defines, such as role selection, are skipped, and
                        // Accept answers none of them.
                        if (b[p] == 0x51 && sl >= 4) PeerMaxPdu = (uint)(b[p + 4] << 24 | b[p + 5] << 16 | b[p + 6] << 8 | b[p + 7]);
                        else if (b[p] == 0x52) PeerImplementationClass = Ascii(b, p + 4, Math.Min(sl, end - p - 4));
                        else if (b[p] == 0x55) PeerImplementationVersion = Ascii(b, p + 4, Math.Min(sl, end - p - 4));
                        p += 4 + sl;
                    }
                }
                pos = start + len;
            }
            return true;
        }

        /// <summary>Sends the A-ASSOCIATE-AC with each context's Result and TransferSyntax.</summary>
        public void Accept()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(0); ms.WriteByte(1); ms.WriteByte(0); ms.WriteByte(0);
            ms.Write(AE(CalledAE), 0, 16);
            ms.Write(AE(CallingAE), 0, 16);
            ms.Write(reserved, 0, 32);
            Item(ms, 0x10, Encoding.ASCII.GetBytes(Uids.ApplicationContext));
            foreach (PContext pc in Contexts)
            {
                MemoryStream p = new MemoryStream();
                p.WriteByte(pc.Id); p.WriteByte(0); p.WriteByte(pc.Result); p.WriteByte(0);
                Item(p, 0x40, Encoding.ASCII.GetBytes(pc.Result == 0 ? pc.TransferSyntax : Uids.ImplicitLE));
                Item(ms, 0x21, p.ToArray());
            }
            MemoryStream u = new MemoryStream();
            Item(u, 0x51, new[] { (byte)(OwnMaxPdu >> 24), (byte)(OwnMaxPdu >> 16), (byte)(OwnMaxPdu >> 8), (byte)OwnMaxPdu });
            Item(u, 0x52, Encoding.ASCII.GetBytes(Uids.ImplementationClass));
            Item(u, 0x55, Encoding.ASCII.GetBytes(Uids.ImplementationVersion));
            Item(ms, 0x50, u.ToArray());
            WritePdu(2, ms.ToArray());
        }

        /// <summary>A-ASSOCIATE-RJ: result 1 permanent / 2 transient, source 1 user / 2 ACSE / 3 presentation, reason.</summary>
        public void Reject(byte result, byte source, byte reason)
        {
            WritePdu(3, new byte[] { 0, result, source, reason });
        }

        /// <summary>A-ABORT: source 0 user / 2 provider, reason.</summary>
        public void Abort(byte source, byte reason)
        {
            try
            {
                WritePdu(7, new byte[] { 0, 0, source, reason });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The next complete DIMSE message, or null when the peer released (the A-RELEASE-RP is
        /// sent) or aborted the association, or closed the connection.
        /// </summary>
        public DimseMessage Receive()
        {
            while (true)
            {
                byte[] b;
                byte type;
                try
                {
                    type = ReadPdu(out b);
                }
                catch (IOException)
                {
                    Aborted = true;
                    return null;
                }
                if (type == 5)
                {
                    WritePdu(6, new byte[4]);
                    Released = true;
                    // the requestor closes the connection first (ARTIM: wait up to 2 s)
                    try
                    {
                        socket.ReceiveTimeout = 2000;
                        stream.Read(new byte[1], 0, 1);
                    }
                    catch (Exception)
                    {
                    }
                    return null;
                }
                if (type == 7)
                {
                    Aborted = true;
                    return null;
                }
                if (type != 4)
                {
                    Abort(2, 2);
                    Aborted = true;
                    return null;
                }
                DimseMessage m = null;
                int pos = 0;
                while (pos + 6 <= b.Length)
                {
                    int len = b[pos] << 24 | b[pos + 1] << 16 | b[pos + 2] << 8 | b[pos + 3];
                    byte pcid = b[pos + 4], mch = b[pos + 5];
                    if (len < 2 || pos + 4 + len > b.Length) throw new InvalidDataException("DICOM: bad PDV");
                    MemoryStream target;
                    if ((mch & 1) != 0) target = command ?? (command = new MemoryStream());
                    else target = data ?? (data = new MemoryStream());
                    target.Write(b, pos + 6, len - 2);
                    pos += 4 + len;
                    if ((mch & 2) == 0) continue;
                    if ((mch & 1) != 0)
                    {
                        byte[] c = command.ToArray();
                        command = null;
                        pendingCommand = DicomIO.Decode(c, 0, c.Length, false);
                        pendingCommand.TransferSyntax = Uids.ImplicitLE;
                        pendingContext = pcid;
                        if (pendingCommand.GetInt(0x00000800, Dimse.NoDataSet) == Dimse.NoDataSet)
                            m = Complete(null);
                    }
                    else if (pendingCommand != null)
                    {
                        byte[] d = data.ToArray();
                        data = null;
                        PContext pc = Context(pendingContext);
                        string ts = pc != null && pc.TransferSyntax != null ? pc.TransferSyntax : Uids.ImplicitLE;
                        DDataSet ds = DicomIO.Decode(d, 0, d.Length, ts != Uids.ImplicitLE);
                        ds.TransferSyntax = ts;
                        m = Complete(ds);
                    }
                }
                if (m != null) return m;
            }
        }

        DimseMessage Complete(DDataSet ds)
        {
            DimseMessage m = new DimseMessage();
            m.ContextId = pendingContext;
            m.Command = pendingCommand;
            m.Data = ds;
            pendingCommand = null;
            return m;
        }

        /// <summary>
        /// Sends a message on a presentation context: the command set (its data set type is set
        /// here), then the data set in the context's transfer syntax, in PDVs that fit the peer's
        /// maximum PDU length.
        /// </summary>
        public void Send(byte contextId, DDataSet cmd, DDataSet ds)
        {
            cmd.Set(0x00000800, ds == null ? Dimse.NoDataSet : Dimse.DataSetPresent);
            SendFragments(contextId, DicomIO.EncodeCommand(cmd), true);
            if (ds != null)
            {
                PContext pc = Context(contextId);
                string ts = pc != null && pc.TransferSyntax != null ? pc.TransferSyntax : Uids.ImplicitLE;
                SendFragments(contextId, DicomIO.Encode(ds, ts != Uids.ImplicitLE, false), false);
            }
        }

        void SendFragments(byte contextId, byte[] bytes, bool isCommand)
        {
            // In the standard a peer limit of 0 means no limit, but here fragments are still
            // capped at 1 MiB, and so are larger limits. The 6 bytes subtracted are the PDV
            // length, context ID and header byte. For a PeerMaxPdu of 16384 the chunk is 16378,
            // and the mask keeps it even.
            int max = PeerMaxPdu == 0 || PeerMaxPdu > 1024 * 1024 ? 1024 * 1024 : (int)PeerMaxPdu;
            int chunk = Math.Max(max - 6, 2) & ~1;
            int pos = 0;
            do
            {
                int n = Math.Min(chunk, bytes.Length - pos);
                bool last = pos + n >= bytes.Length;
                byte[] body = new byte[6 + n];
                int len = n + 2;
                body[0] = (byte)(len >> 24); body[1] = (byte)(len >> 16); body[2] = (byte)(len >> 8); body[3] = (byte)len;
                body[4] = contextId;
                body[5] = (byte)((isCommand ? 1 : 0) | (last ? 2 : 0));
                Buffer.BlockCopy(bytes, pos, body, 6, n);
                WritePdu(4, body);
                pos += n;
            }
            while (pos < bytes.Length);
        }

        public void Dispose()
        {
            try
            {
                stream.Dispose();
                socket.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
