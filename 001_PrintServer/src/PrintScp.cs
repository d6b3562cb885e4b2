/*
 * Runs a DICOM print service class provider on the DicomObjects COM server. It accepts
 * associations, answers N-GET, N-CREATE, N-SET, N-ACTION and N-DELETE requests, and keeps the film
 * sessions, film boxes and image boxes they create in memory until a print action hands them to
 * subscribers. The constructor wires the server's association, request and close events to
 * handlers in this class, and Start then opens the listening port. N-CREATE fills Sessions,
 * Datasets and ConnectionSessions. N-SET writes image data into image boxes found through
 * Datasets, and N-ACTION gathers film boxes and raises FilmBoxPrinting. When an association
 * closes, the Remove overloads drop the film sessions it created and the film boxes filed under
 * them. HostsLut must be assigned before the first request arrives.
 */
using PrintServer.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace PrintServer
{
    /// <summary>
    /// One instance owns one DicomServer and all print state created through it. Port, HostsLut and
    /// LogType are read while requests are handled, so set them before calling Start.
    /// </summary>
    public class PrintScp
    {
        /// <summary>
        /// Start passes this port to Listen and Stop passes it to Unlisten, so changing it while
        /// listening makes Stop unlisten the new value.
        /// </summary>
        int port;
        string aETitle;
        /// <summary>
        /// When true, server_AssociationRequest strips a fixed set of abstract syntaxes from the
        /// contexts proposed in each association request.
        /// </summary>
        bool compatibilityMode;

        /// <summary>
        /// ip aet,printname
        /// </summary>
        Dictionary<string, string> hostsLut;




        /// <summary>
        /// Built once by MakePrinterDataSet and sent unchanged as the reply to every N-GET.
        /// </summary>
        internal DicomObjects.DicomDataSet PrinterObject;



        /// <summary>
        /// The dictionaries are created here but hostsLut is not, so HostsLut must be supplied
        /// before the first N-request, which reads it.
        /// </summary>
        public PrintScp()
        {
            g = new DicomObjects.DicomGlobalClass();
            server = new DicomObjects.DicomServerClass();
            Datasets = new Dictionary<string, List<DicomObjects.DicomDataSet>>();
            Sessions = new Dictionary<string, DicomObjects.DicomDataSet>();
            ConnectionSessions = new Dictionary<string, List<string>>();
            // AssociationRequest filters contexts, AssociationRequest2 accepts and opens a
            // per-association session list, NormalisedReceived carries the N-commands, and
            // AssociationClosed drops that association's film sessions.
            server.AssociationRequest += server_AssociationRequest;
            server.AssociationRequest2 += server_AssociationRequest2;
            server.NormalisedReceived += server_NormalisedReceived;
            server.AssociationClosed += server_AssociationClosed;
            MakePrinterDataSet();
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public string AETitle
        {
            get { return aETitle; }
            set { aETitle = value; }
        }

        public bool CompatibilityMode
        {
            get { return compatibilityMode; }
            set { compatibilityMode = value; }
        }

        /// <summary>
        /// Keys take the form RemoteIP + "_" + calling AE title, matching the key built in
        /// server_NormalisedReceived. Only key presence is checked; a missing key raises
        /// UnknownModalityPrint but the request is still served.
        /// </summary>
        public Dictionary<string, string> HostsLut
        {
            get { return hostsLut; }
            set { hostsLut = value; }
        }

        /// <summary>
        /// Acts only in compatibility mode, and only by removing contexts. It never sets isOK.
        /// </summary>
        private void server_AssociationRequest(string CallingAE, string CalledAE, string CallingIPAddress, int Association, ref bool isOK, DicomObjects.DicomContexts Contexts)
        {
            if (compatibilityMode)
            {
                // Walks indices from 255 down to 1 so that, if removing a context shifts later
                // entries, no entry still to be checked is skipped. Exists guards the indices that
                // hold no context.
                for (Int16 i = 255; i >= 1; i--)
                {
                    if (Contexts.Exists[i])
                    {
                        DicomObjects.DicomContext dicomContext = Contexts[i];
                        if (this.LogType == 2)
                        {
                            LogMan.LogInfo(LogType, "[" + i.ToString() + "]  " + dicomContext.AbstractSyntax);
                        }
                        // Any context whose abstract syntax equals one of these five UIDs is
                        // removed; every other context is kept.
                        if (dicomContext.AbstractSyntax == "1.2.840.10008.5.1.1.15" ||
                            dicomContext.AbstractSyntax == "1.2.840.10008.5.1.1.23" ||
                            dicomContext.AbstractSyntax == "1.2.840.10008.5.1.1.14" ||
                            dicomContext.AbstractSyntax == "1.2.840.10008.5.1.1.16.376"
                            || dicomContext.AbstractSyntax == "1.2.840.10008.5.1.1.24.1"
                            )
                        {
                            Contexts.Remove(i);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Returns whatever Listen reports for the configured port.
        /// </summary>
        public bool Start()
        {
            return server.Listen(port);
        }

        /// <summary>
        /// Unlistens whatever value Port holds at the time of the call.
        /// </summary>
        public void Stop()
        {
            server.Unlisten(port);
        }

        string _dataSavePath;

        public string DataSavePath
        {
            get { return _dataSavePath; }
            set {
                if (_dataSavePath != value)
                {
                    _dataSavePath = value;
                }
            }
        }
        /// <summary>
        /// A value of 2 turns on LogDetail output, the per-context log lines and the request dumps
        /// in WriteRequest; other values are only passed through to LogMan.
        /// </summary>
        int _logType;

        public int LogType
        {
            get { return _logType; }
            set { _logType = value; }
        } 
        /// <summary>
        /// Builds a new dataset holding the same group, element and value triples as ds, walking
        /// the 1-based attribute index. A null input gives null.
        /// </summary>
        private DicomObjects.DicomDataSet CopyDicomDataSet(DicomObjects.DicomDataSet ds)
        {
            if (ds == null)
            {
                return null;
            }
            else
            {
                DicomObjects.DicomDataSet dsc = new DicomObjects.DicomDataSetClass();
                // The Int16 counter matches the index type of get_ItemByIndex, and the loop runs
                // from 1 to Count inclusive.
                for (Int16 i = 1; i <= ds.Attributes.Count; i++)
                {
                    DicomObjects.DicomAttribute attr = ds.Attributes.get_ItemByIndex(i);
                    dsc.Attributes.Add(attr.Group, attr.Element, attr.Value);
                }
                return dsc;
            }
        }

        /// <summary>
        /// Removes the stored object. For a film session it also takes the UID out of the
        /// association list under key, so that server_AssociationClosed does not remove it a second
        /// time. key must use the RemoteIP_AET_Association form that ConnectionSessions uses.
        /// </summary>
        public void RemoveImages(string key,string rclass, string ruid)
        {
            
            if (rclass == DicomHelper.SOPClass.BasicFilmSession)
            {
                this.Remove(rclass, ruid);
                if (ConnectionSessions.Keys.Contains(key) && ConnectionSessions[key].Contains(ruid))
                {
                    ConnectionSessions[key].Remove(ruid);
                }
            }
            else
            {
                this.Remove(rclass, ruid);
            }

        }

        void LogDetail(string msg)
        {
           
                if (LogType == 2)
                {
                    LogMan.LogInfo(LogType, msg);
                }
            
        }

        /// <summary>
        /// When LogType is 2, dumps the raw command and request of an N-request to files in a fixed
        /// debug folder, named by a timestamp stem plus the command name. For a command outside the
        /// five cases, fileName stays the folder path, so the dumps become that path plus .req and
        /// .cmd.
        /// </summary>
        private void WriteRequest(DicomObjects.DicomConnection con)
        {

      
                if (LogType == 2)
                {
                    int command = (int)con.Command.Attributes[0, 0x0100].Value;
                    string fileName = @"d:\debug";
                    if (!Directory.Exists(fileName))
                    {
                        Directory.CreateDirectory(fileName);
                    }
                    // Both dump files share one timestamp stem, so the .req and .cmd files for a
                    // single request sit side by side.
                    switch (command)
                    {
                        //N-GET
                        case 0x0110:
                            fileName = Path.Combine(fileName,
                                DateTime.Now.ToString("yyyyMMdd_HHmmssss_ffff") + "_N_GET");
                            break;
                        //N-CREATE
                        case 0x0140:
                            fileName = Path.Combine(fileName,
                                DateTime.Now.ToString("yyyyMMdd_HHmmssss_ffff") + "_N_CREATE");
                            break;
                        //N-ACTION
                        case 0x0130:
                            fileName = Path.Combine(fileName,
                                 DateTime.Now.ToString("yyyyMMdd_HHmmssss_ffff") + "_N_ACTION");
                            break;
                        //N-DELETE
                        case 0x0150:
                            fileName = Path.Combine(fileName,
                                  DateTime.Now.ToString("yyyyMMdd_HHmmssss_ffff") + "_N_DELETE");
                            break;
                        //N-SET
                        case 0x0120:
                            fileName = Path.Combine(fileName,
                                  DateTime.Now.ToString("yyyyMMdd_HHmmssss_ffff") + "_N_SET");
                            break;


                    }

                    // A COM failure while writing the request goes back to
                    // server_NormalisedReceived, which logs it and still handles the request; the
                    // .cmd file is then not written.
                    try
                    {
                        con.Request.WriteFile(fileName + ".req", true,
                    con.Request.ReceivedSyntax, 100
                    );
                  
                    }
                    catch (COMException ex)
                    {
                        throw ex;
                    }
                    con.Command.WriteFile(fileName + ".cmd", true,
                    con.Request.ReceivedSyntax, 100
                    );
                    
                }
 

        }

        /// <summary>
        /// Handles one N-request. After the optional dump it identifies the caller, reads the
        /// command fields and branches on the command code. Each branch sends its own reply, and
        /// only COMException is caught around the body.
        /// </summary>
        private void server_NormalisedReceived(DicomObjects.DicomConnection Connection)
        {
            // Dump failures are logged and swallowed, so debug output does not stop the reply.
            try
            {
                WriteRequest(Connection);
            }
            catch (Exception ex)
            {
                LogMan.LogException(LogType, "WriteRequest(Connection)", ex);
            }
            try
            {

            // Trimming and stripping CRLF and NUL normalise the padded AE title, so it matches the
            // keys built in the association handlers.
            string callingAet = Connection.CallingAET.Trim().Replace("\r\n", String.Empty).Replace("\0", String.Empty).Trim();

            // This device key carries no association number, the same form as the hostsLut keys.
            string key = Connection.RemoteIP.Trim() + "_" + callingAet;
            if (!hostsLut.Keys.Contains(key))
            {
                RaiseUnknownModalityPrint(Connection.RemoteIP.Trim(), callingAet);
            }
            


            DicomObjects.DicomDataSet ds = null;
            DicomObjects.DicomDataSet dds = null;
            DicomObjects.DicomAttribute attr = null;


            int command;
            string classUid = string.Empty;
            string instanceUid = string.Empty;
            string sopClassUid = string.Empty;
            string auid = string.Empty;


       
            string logText;

            DicomObjects.DicomDataSets pds = null;
            DicomObjects.DicomDataSet currentDataset = null;
            string session = string.Empty;

            ds = Connection.Command;

            // Command fields read here: (0000,0100) command field, (0000,0003) requested SOP
            // class, (0000,1001) requested SOP instance, (0000,0002) affected SOP class and
            // (0000,1000) affected SOP instance.
            command = (int)ds.Attributes[0, 0x0100].Value;
            classUid = ds.Attributes[0, 0x0003].Value.ToString();
            instanceUid = ds.Attributes[0, 0x1001].Value.ToString();
            sopClassUid = ds.Attributes[0, 0x0002].Value.ToString();
            auid = ds.Attributes[0, 0x1000].Value.ToString();

            switch (command)
            {
                //N-GET

                case 0x0110:
                    LogMan.LogInfo(1, "N-GET");
                    // N-GET answers with the fixed PrinterObject and status 0, whatever class or
                    // instance was asked for.
                    Connection.SendData(PrinterObject, 0);
                    Connection.SendStatus(0);

                    break;

                //N-CREATE
                case 0x0140:
                    // The numbered LogDetail steps in this branch only appear when LogType is 2.
                    LogDetail("N-CREATE  1");

                    // The reply starts with the SOP class (0008,0016), and the SOP instance
                    // (0008,0018) is added below. This gives the caller the instance UID it must
                    // use in later N-SET and N-ACTION requests.
                    dds = new DicomObjects.DicomDataSetClass();
                    dds.Attributes.Add(0x0008, 0x0016, sopClassUid);

                    // When the caller proposes no instance UID, one is minted with NewUID.
                    if (auid == string.Empty)
                    {
                        auid = g.NewUID();
                        Console.WriteLine("N-CREATE  UID= " + auid);
                        LogMan.LogInfo(1, "N-CREATE  UID= " + auid);
                    }
                    LogDetail("N-CREATE  2");

                    dds.Attributes.Add(0x0008, 0x0018, auid);

                    // Writing auid into the command keeps the command dataset's affected instance
                    // UID the same as the one in the reply.
                    Connection.Command.Attributes.Add(0x0000, 0x1000, auid);
                    LogDetail("N-CREATE  3");

                    LogDetail("N-CREATE  auid=" + auid);

                    // Film session: every request attribute except those with VR UN is copied into
                    // the reply, which is then stored under auid and tied to this association.
                    if (sopClassUid == DicomHelper.SOPClass.BasicFilmSession)
                    {
                        LogMan.LogInfo(1, "N-CREATE   SOP_BasicFilmSession");
                        //base-film-session
                        for (Int16 i = 1; i <= Connection.Request.Attributes.Count; i++)
                        {
                            attr = Connection.Request.Attributes.get_ItemByIndex(i);

                            // Sequence values arrive as COM objects. They are expanded only for
                            // console output and are then copied whole, like any other value.
                            if (attr.Value.GetType().ToString() == "System.__ComObject")
                            {
                                Console.WriteLine(attr.Group.ToString("x") + " " + attr.Element.ToString("x") + " " + attr.Description + "  " + attr.Value.ToString());
                                pds = (DicomObjects.DicomDataSets)attr.Value;
                                for (int j = 1; j <= pds.Count; j++)
                                {
                                    for (int k = 1; k <= pds[j].Attributes.Count; k++)
                                    {
                                        DicomObjects.DicomAttribute attrs = pds[j].Attributes.get_ItemByIndex((Int16)k);
                                        Console.WriteLine("    ->" + attrs.Group.ToString("x") + " " + attrs.Element.ToString("x") + " " + attrs.Description + "  " + attrs.Value.ToString());
                                    }
                                }
                            }
                            else
                            {
                                Console.WriteLine(attr.Group.ToString("x") + " " + attr.Element.ToString("x") + " " + attr.Description + "  " + attr.Value.ToString());
                            }

                            //进一步确认Attributes正确性
                            if (attr.VR == "UN")
                            {
                                // Attributes with VR UN are left out, so only attributes with a
                                // known VR reach the stored and returned dataset.
                                LogMan.LogInfo(1, "N-CREATE   Unknown VR - UN");
                                continue;
                            }

                            dds.Attributes.Add(attr.Group, attr.Element, attr.Value);
                        }

                        // Dictionary.Add throws on a duplicate key, so a second film session with
                        // the same auid ends in an exception at this point.
                        Sessions.Add(auid, dds);
                        LogDetail("N-CREATE  4 SOP_BasicFilmSession   Sessions.Add(auid, ds);[OK]");
                        // Film sessions are kept per association, which ends them when it closes.
                        string connectionKey = key + "_" + Connection.Association;
                        // The list normally already exists from server_AssociationRequest2.
                        // Creating it here covers a missing entry, and the Contains check keeps a
                        // UID from being listed twice.
                        if (!ConnectionSessions.ContainsKey(connectionKey))
                        {
                            ConnectionSessions.Add(connectionKey, new List<string>() { auid });
                        }
                        else if (!ConnectionSessions[connectionKey].Contains(auid))
                        {
                            ConnectionSessions[connectionKey].Add(auid);
                        }

                        //返回数值中需要附加SOPInstanceUID
                        dds.Attributes.Add(0x0000, 0x1000, auid);

                        try
                        {
                            // A send failure is only logged; the session stays stored either way.
                            Connection.SendData(dds, 0);
                        }
                        catch (COMException pe)
                        {
                            LogMan.LogException(LogType, "N-CREATE SOP_BasicFilmSession  Connection.SendData(ds, 0);", pe);

                        }
                        LogDetail("N-CREATE  5 SOP_BasicFilmSession   Connection.SendData(ds, 0);[OK]");

                        


                    }
                    else if (sopClassUid == DicomHelper.SOPClass.BasicFilmBox)
                    {

                        LogMan.LogInfo(1, "N-CREATE   SOP_BasicFilmBox");

                        // (2010,0500) is the referenced film session sequence. A blank reference
                        // UID in its first item is replaced with a fresh one.
                        if (Connection.Request.Attributes[0x2010, 0x0500].Exists)
                        {
                            pds = (DicomObjects.DicomDataSets)(Connection.Request.Attributes[0x2010, 0x0500].Value);
                            if (pds[1].Attributes[0x8, 0x1155].Exists && pds[1].Attributes[0x8, 0x1155].Value.ToString().Trim() == string.Empty)
                            {
                                pds[1].Attributes.Add(0x8, 0x1155, g.NewUID());
                            }
                        }
                         LogDetail("N-CREATE  6 SOP_BasicFilmBox  dds[1].Attributes.Add(0x8, 0x1155, g.NewUID());[OK]");

                        // Uses the same copy-and-skip-UN loop as for film sessions, this time
                        // filling the film box reply.
                        for (Int16 i = 1; i <= Connection.Request.Attributes.Count; i++)
                        {
                            attr = Connection.Request.Attributes.get_ItemByIndex(i);

                            if ( attr.Value.GetType().ToString() == "System.__ComObject")
                            {
                                Console.WriteLine( attr.Group.ToString("x") + " " + attr.Element.ToString("x") + " " + attr.Description + "  " + attr.Value.ToString());
                                pds = (DicomObjects.DicomDataSets )attr.Value;
                                for (int j = 1; j <= pds.Count; j++)
                                {
                                    for (int k = 1; k <= pds[j].Attributes.Count; k++)
                                    {
                                        DicomObjects.DicomAttribute attrs = pds[j].Attributes.get_ItemByIndex((Int16)k);
                                        Console.WriteLine("    ->" + attrs.Group.ToString("x") + " " + attrs.Element.ToString("x") + " " + attrs.Description + "  " + attrs.Value.ToString());
                                   }
                                }
                            }
                            else
                            {
                                Console.WriteLine(attr.Group.ToString("x") + " " + attr.Element.ToString("x") + " " + attr.Description + "  " + attr.Value.ToString());

                            }
                            //进一步确认Attributes正确性
                            if (attr.VR == "UN")
                            {
                                LogMan.LogInfo(1, "N-CREATE   Unknown VR - UN");
                                continue;
                            }
                            dds.Attributes.Add(attr.Group, attr.Element, attr.Value);
                        }
                          LogDetail("N-CREATE  7 SOP_BasicFilmBox  ds.Attributes.Add(a.Group, a.Element, a.Value);[OK]");
                        //创建ImageBox
                        if (sopClassUid == DicomHelper.SOPClass.BasicFilmBox)//基础胶片上类型的SopClass需要增加ReferencedImageBoxSequence
                        {
                            // Items collected here become the referenced image box sequence of the
                            // film box.
                            DicomObjects.DicomDataSets pdsimages = new DicomObjects.DicomDataSetsClass();
                            //Image Box 有多种类型如，Image Box, Basic Grayscale Image Box, Basic Color Image Box等
                            string imageSOP = string.Empty;
                            string metaType = string.Empty;
                            //SCP支持的MetaSOPClass ConstSOPClass.BasicGrayscalePrintMeta || ConstSOPClass.BasicColorPrintMeta
                            metaType = GetMetaSOPClass(Connection.Contexts);
                            // The image box class follows the print meta class proposed on the
                            // association. A grayscale meta class, or none found, gives the
                            // grayscale image box class; otherwise the other image box UID is
                            // used.
                            if (metaType == DicomHelper.SOPClass.BasicGrayscalePrintMeta || metaType == string.Empty) { imageSOP = DicomHelper.SOPClass.BasicGrayscaleImageBox; }
                            else { imageSOP = "1.2.840.10008.5.1.1.4.1"; }

                            // The count comes from image display format (2010,0010). For example,
                            // STANDARD\2,3 gives 6 image boxes and ROW\2,1 gives 3.
                            int imagesCount = GetImagesCount(dds.Attributes[0x2010, 0x0010].Value.ToString().Trim());
                            // A count of zero or less creates no image boxes, leaving the sequence
                            // empty.
                            for (int i = 1; i <= imagesCount; i++)
                            {
                                // Each item gets a new instance UID, a referenced SOP instance
                                // (0008,1155) and a referenced SOP class (0008,1150). N-SET later
                                // finds the box by this UID through GetImageBox.
                                currentDataset = new DicomObjects.DicomDataSetClass();
                                currentDataset.InstanceUID = g.NewUID();
                                currentDataset.Attributes.Add(0x8, 0x1155, currentDataset.InstanceUID);
                                currentDataset.Attributes.Add(0x8, 0x1150, imageSOP);
                                //Note: can populate image box module at this time...

                                pdsimages.Add(currentDataset);

                            }

                            // The referenced image box sequence (2010,0510) is added before the
                            // reply is sent, so the caller learns every image box UID.
                            dds.Attributes.Add(0x2010, 0x0510, pdsimages);
                            Connection.SendData(dds, 0);
                            

                            // After sending, the film box is filed in Datasets under the film
                            // session UID taken from its reference sequence. Without (0008,1155),
                            // the key stays the empty string.
                            if (dds.Attributes[0x2010, 0x0500].Exists)
                            {
                                pds = (DicomObjects.DicomDataSets)(dds.Attributes[0x2010, 0x0500].Value);
                                // Only the first item of the reference sequence is consulted.
                                currentDataset = pds[1];
                                if (currentDataset.Attributes[0x8, 0x1155].Exists && currentDataset.Attributes[0x8, 0x1155].Value != null)
                                {
                                    session = currentDataset.Attributes[0x8, 0x1155].Value.ToString().Trim();
                                }

                                List<DicomObjects.DicomDataSet> pdss = null;
                                if (Datasets.ContainsKey(session))
                                {
                                    pdss = Datasets[session];
                                    pdss.Add(dds);
                                }
                                else
                                {
                                    pdss = new List<DicomObjects.DicomDataSet>();
                                    pdss.Add(dds);
                                    Datasets.Add(session, pdss);
                                }

                                // Session attributes are merged into the stored film box only
                                // after SendData. They therefore travel with it to FilmBoxPrinting
                                // but never appear in the reply.
                                if (Sessions.ContainsKey(session))
                                {
                                    currentDataset = Sessions[session];
                                    if (currentDataset != null)
                                    {
                                        for (Int16 i = 1; i <= currentDataset.Attributes.Count; i++)
                                        {
                                            attr = currentDataset.Attributes.get_ItemByIndex(i);

                                            // The session's own class and instance UIDs are
                                            // skipped so that the film box keeps its own identity.
                                            if (attr.Group == 0x08 && (attr.Element == 0x0016 || attr.Element == 0x0018))
                                            {
                                                continue;
                                            }

                                            //进一步确认Attributes正确性
                                            if (attr.VR == "UN")
                                            {
                                                LogMan.LogInfo(1, "N-CREATE   Unknown VR - UN");
                                                continue;
                                            }
                                            dds.Attributes.Add(attr.Group, attr.Element, attr.Value);
                                        }
                                    }
                                }

                            }
                        }

                             LogDetail("N-CREATE  8 SOP_BasicFilmBox  END;");
                      
                    }
                    else
                    {
                        //其它类型命令的创建
                        LogMan.LogInfo(1, "N-CREATE   OTHER ACLASS=" + sopClassUid + " AUID=" + auid);
                        // Any other class is echoed back: request attributes other than UN are
                        // copied into the reply and sent, but nothing is stored.
                        for (Int16 i = 1; i <= Connection.Request.Attributes.Count; i++)
                        {
                            attr = Connection.Request.Attributes.get_ItemByIndex(i);
                            if (attr.Value.GetType().ToString() == "System.__ComObject")
                            {
                                Console.WriteLine(attr.Group.ToString("x") + " " + attr.Element.ToString("x") + " " + attr.Description + "  " + attr.Value.ToString());
                                pds = (DicomObjects.DicomDataSets)attr.Value;
                                for (int j = 1; j <= pds.Count; j++)
                                {
                                    for (int k = 1; k <= pds[j].Attributes.Count; k++)
                                    {
                                        DicomObjects.DicomAttribute attrs = pds[j].Attributes.get_ItemByIndex((Int16)k);
                                        Console.WriteLine("    ->" + attrs.Group.ToString("x") + " " + attrs.Element.ToString("x") + " " + attrs.Description + "  " + attrs.Value.ToString());
                                    }
                                }
                            }
                            else
                            {
                                Console.WriteLine(attr.Group.ToString("x") + " " + attr.Element.ToString("x") + " " + attr.Description + "  " + attr.Value.ToString());
                            }
                            //进一步确认Attributes正确性
                            if (attr.VR == "UN")
                            {
                                LogMan.LogInfo(1, "N-CREATE   Unknown VR - UN");
                                continue;
                            }
                            dds.Attributes.Add(attr.Group, attr.Element, attr.Value);
                        }
                        Connection.SendData(dds, 0);
                    }
                    LogDetail("N-CREATE  9 END");
                    break;

                //N-ACTION
                case 0x0130:
                    // Status 0 goes out before the print data is gathered. The FilmBoxPrinting
                    // handlers therefore run after the caller already has its reply and cannot
                    // change it.
                    LogMan.LogInfo(1, "N-ACTION  CLASS=" + classUid + "    UID=" + instanceUid);
                    // 处理N-ACTION请求
                    Connection.SendStatus(0);

                     // A film session UID yields every film box filed under it; any other class
                     // yields the boxes whose InstanceUID equals the requested UID.
                     List<DicomObjects.DicomDataSet> printPdss = GetPrintDataset(classUid, instanceUid);

                     // For a session, handlers receive the live list held in Datasets, so anything
                     // they keep from it can be emptied when the session is removed.
                     RaiseFilmBoxPrinting(printPdss, Connection.RemoteIP, callingAet,classUid, instanceUid);

                    break;

                //N-DELETE
                case 0x0150:
                    LogMan.LogInfo(1, "N-DELETE  CLASS=" + classUid + "    UID=" + instanceUid);

                    // N-DELETE only acknowledges. Stored sessions and boxes are released when the
                    // association closes, or through RemoveImages and Remove.
                    Connection.SendStatus(0);
                    break;

                //N-SET
                case 0x0120:
                   LogMan.LogInfo(1, "N-SET");

                    // Looks up the image box created during the film box N-CREATE by its requested
                    // instance UID; the request's attributes are then added to it. A null result,
                    // meaning an unknown UID, makes the Add calls below throw.
                    dds = GetImageBox(instanceUid);

                    Console.WriteLine("N-SET ");
                    // Each request attribute is logged at level 1 and then, unless its VR is UN,
                    // added to the image box.
                    for (Int16 i = 1; i <= Connection.Request.Attributes.Count; i++)
                    {
                        attr = Connection.Request.Attributes.get_ItemByIndex(i);
                        logText = attr.Group.ToString("x") + " " + attr.Element.ToString("x") + " " + attr.Description + "  " + attr.Value.ToString();
                        Console.WriteLine(logText);
                        LogMan.LogInfo(1, "         -->" + logText);
                     
                        

                        //进一步确认Attributes正确性
                        if (attr.VR == "UN")
                        {
                            LogMan.LogInfo(1, "N-CREATE   Unknown VR - UN");
                            continue;
                        }
                        dds.Attributes.Add(attr.Group, attr.Element, attr.Value);


                    }
                    LogDetail("N-SET[OK]");


                    Connection.SendStatus(0);

                    break;



            }

        }
            catch (COMException e)
            {

                // Only COM errors are caught and logged here; any other exception leaves the
                // handler.
                LogMan.LogException(LogType, "[" + Connection.CallingAET + "]server_NormalisedReceived Error ! " + e.Message, e);

            }
        }



        private bool isSave;
        public bool IsSave
        {
            get { return isSave; }
            set { isSave = value; }
        }



        





        /// <summary>
        /// Releases and forgets every stored film box and film session. Iterating over ToList
        /// snapshots lets entries be removed from the dictionaries inside the loops.
        /// </summary>
        private void Remove()
        {
            foreach (KeyValuePair<string, List<DicomObjects.DicomDataSet>> kvp in Datasets.ToList())
            {
                // Each list is emptied from its end, releasing each COM dataset, and its key is
                // removed once the list is empty.
                for (int i = kvp.Value.Count - 1; i >= 0; i--)
                {
                    DicomObjects.DicomDataSet ds = kvp.Value[i];
                    // Marshal.ReleaseComObject drops the runtime callable wrapper's reference at
                    // once, rather than waiting for garbage collection.
                    if (Marshal.IsComObject(ds)) Marshal.ReleaseComObject(ds);
                    kvp.Value.RemoveAt(i);
                   
                    if (kvp.Value.Count == 0)
                    {
                        Datasets[kvp.Key] = null;
                        Datasets.Remove(kvp.Key);
                    }
                }
            }
      

            foreach (KeyValuePair<string, DicomObjects.DicomDataSet> kvp in Sessions.ToList())
            {
                if (Marshal.IsComObject(kvp.Value)) Marshal.ReleaseComObject(kvp.Value);
                Sessions.Remove(kvp.Key);
            }
        }

        /// <summary>
        /// Ends every film session listed for an association key. The list is not changed during
        /// the loop, so enumerating it is allowed, and the caller removes the key afterwards.
        /// </summary>
        private void Remove(string key)
        {
            if (ConnectionSessions.ContainsKey(key))
            {
                foreach (string autoKey in ConnectionSessions[key])
                {
                    Remove(DicomHelper.SOPClass.BasicFilmSession, autoKey);
                }
            }

        }

        /// <summary>
        /// For a film box, finds it by InstanceUID and unfiles it. If it was its session's last
        /// box, the session is also released and the Datasets entry dropped. For a film session,
        /// releases the session and empties and drops its film box list. Errors are logged, not
        /// thrown.
        /// </summary>
        public void Remove(string rclass, string ruid)
        {
            try
            {
                if (rclass == DicomHelper.SOPClass.BasicFilmBox)
                {

                    foreach (var items in Datasets)
                    {
                        for (int i = 0; i < items.Value.Count; i++)
                        {
                            DicomObjects.DicomDataSet ds = items.Value[i];
                            if (ds.InstanceUID == ruid)
                            {

                                // Removing inside these loops works only because the method
                                // returns right after. The foreach must not continue once Datasets
                                // has changed.
                                items.Value.RemoveAt(i);

                                if (items.Value.Count == 0)
                                {
                                    if (Sessions.ContainsKey(items.Key))
                                    {
                                        if (Marshal.IsComObject(Sessions[items.Key])) Marshal.ReleaseComObject(Sessions[items.Key]);
                                        Sessions.Remove(items.Key);
                                    }
                                    Datasets[items.Key] = null;
                                    Datasets.Remove(items.Key);
                                }

                                return;
                            }
                        }
                    }

                }
                if (rclass == DicomHelper.SOPClass.BasicFilmSession)
                {
                    if (Sessions.ContainsKey(ruid))
                    {
                        if (Marshal.IsComObject(Sessions[ruid])) Marshal.ReleaseComObject(Sessions[ruid]);
                        Sessions.Remove(ruid);
                    }
                    if (!Datasets.ContainsKey(ruid))
                    {
                        return;
                    }
                    List<DicomObjects.DicomDataSet> items = Datasets[ruid];
                    for (int i = items.Count - 1; i >= 0; i--)
                    {
                        items.RemoveAt(i);
                    }
                }
                // Reached for every class except a film box that was found. The indexer adds ruid
                // if it is absent, so after this pair no Datasets entry exists under ruid; for an
                // unknown film box UID the net effect is nothing.
                Datasets[ruid] = null;
                Datasets.Remove(ruid);
            }
            catch (Exception ex)
            {
                LogMan.LogException(1, "void Remove(string rclass, string ruid)", ex);
            }
        }

        /// <summary>
        /// 根据自动生成的uid值，查找Image Box的dataset
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        DicomObjects.DicomDataSet GetImageBox(string uid)
        {
            // Searches the referenced image box sequence of every stored film box, 1-based, for an
            // item whose (0008,0018) equals uid. The first match wins, and null means none was
            // found.
            foreach (var kvp in Datasets)
            {
                foreach (var dataset in kvp.Value)
                {
                    if (dataset.Attributes[0x2010, 0x0510].Exists)
                    {
                        var sqs = (DicomObjects.DicomDataSets)dataset.Attributes[0x2010, 0x0510].Value;
                        for (int i = 1; i <= sqs.Count; i++)
                        {
                            var ds = sqs[i];
                            if (ds.Attributes[0x8, 0x18].Value.ToString() == uid)
                            {
                                return ds;
                            }
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 根据SOPClass和FilmBoxUid查找指定的Print数据集
        /// </summary>
        /// <param name="rclass"></param>
        /// <param name="uid"></param>
        /// <returns></returns>
        List<DicomObjects.DicomDataSet> GetPrintDataset(string rclass, string uid)
        {
            // A session lookup returns the stored list itself, not a copy, so changes to it by
            // handlers or by Remove are shared. An unknown UID yields an empty new list.
            List<DicomObjects.DicomDataSet> pdss = new List<DicomObjects.DicomDataSet>();

            if (rclass == DicomHelper.SOPClass.BasicFilmSession)
            {
                if (Datasets.Keys.Contains(uid))
                {
                    pdss = Datasets[uid];
                }
            }
            else
            {
                // Any other class is matched against each film box's InstanceUID across all
                // sessions.
                foreach (var kvp in Datasets)
                {
                    foreach (var dataset in kvp.Value)
                    {
                        if (dataset.InstanceUID == uid)
                        {
                            pdss.Add(dataset);
                        }
                    }
                }
            }

            return pdss;
        }

        /// <summary>
        /// Wraps a sequence in a single private (0009,0009) SQ attribute so that it can be written
        /// as one file with the given transfer syntax.
        /// </summary>
        private void SaveDataSets(DicomObjects.DicomDataSets dataSets, string filename)
        {

            DicomObjects.DicomDataSet ds = new DicomObjects.DicomDataSetClass();
            ds.Attributes.AddExplicit(0x0009, 0x0009, "SQ", dataSets);
            ds.WriteFile(filename, true, "1.2.840.10008.1.2.4.57", 100);
        }

        /// <summary>
        /// Returns the first color or grayscale print meta class among the proposed contexts, or an
        /// empty string when neither is present.
        /// </summary>
        private string GetMetaSOPClass(DicomObjects.DicomContexts Contexts)
        {
            string metaType = String.Empty;
            for (Int16 i = 1; i <= 255; i++)
            {
                // The scan stops at the first index without a context, so contexts past a gap are
                // never examined.
                if (!Contexts.Exists[i]) break;

                DicomObjects.DicomContext c = Contexts[i];

                if (c.AbstractSyntax == DicomHelper.SOPClass.BasicColorPrintMeta || c.AbstractSyntax == DicomHelper.SOPClass.BasicGrayscalePrintMeta)
                {
                    metaType = c.AbstractSyntax;
                    return metaType;
                }
            }
            return metaType;
        }



        /// <summary>
        /// Raised synchronously from the N-ACTION branch, after the success status has been sent.
        /// </summary>
        public event FilmBoxPrintingEventHandler FilmBoxPrinting;

        public delegate void FilmBoxPrintingEventHandler(object sender, FilmBoxPrintingEventArgs e);
        /// <summary>
        /// Calls the handlers only when at least one is attached.
        /// </summary>
        protected virtual void OnFilmBoxPrinting(FilmBoxPrintingEventArgs e)
        {
            if (FilmBoxPrinting != null)
                FilmBoxPrinting(this, e);
        }



        public void RaiseFilmBoxPrinting(List<DicomObjects.DicomDataSet> ds,string ip, string ae,string rclass, string ruid)
        {
            FilmBoxPrintingEventArgs e = new FilmBoxPrintingEventArgs(ds, ip, ae, rclass, ruid);
            OnFilmBoxPrinting(e);
        }

        public event UnknownModalityPrintEventHandler UnknownModalityPrint;

        public delegate void UnknownModalityPrintEventHandler(object sender, UnknownModalityPrintEventArgs e);
        protected virtual void OnUnknownModalityPrint(UnknownModalityPrintEventArgs e)
        {
            if (UnknownModalityPrint != null)
                UnknownModalityPrint(this, e);
        }



        /// <summary>
        /// Strips CRLF and trims again, so handlers get the same AE text that the keys use.
        /// </summary>
        public void RaiseUnknownModalityPrint(string ip, string ae)
        {
            ae = ae.Replace("\r\n", string.Empty).Trim();
            UnknownModalityPrintEventArgs e = new UnknownModalityPrintEventArgs(ip, ae);
            OnUnknownModalityPrint(e);
        }

        /// <summary>
        /// PrinterIP and PrinterAE receive the ip and ae arguments. From the N-ACTION branch these
        /// are the calling device's address and AE title.
        /// </summary>
        public class FilmBoxPrintingEventArgs : EventArgs
        {
            private List<DicomObjects.DicomDataSet> filmBoxes;
            public List<DicomObjects.DicomDataSet> FilmBoxes
            {
                get { return filmBoxes; }
                set { filmBoxes = value; }
            }


            private string printerAE = string.Empty;
            public string PrinterAE
            {
                get { return printerAE; }
                set { printerAE = value; }
            }

            private string printerIP = string.Empty;
            public string PrinterIP
            {
                get { return printerIP; }
                set { printerIP = value; }
            }

            private string _rclass = string.Empty;
            public string rclass
            {
                get { return _rclass; }
                set { _rclass = value; }
            }

            private string _ruid = string.Empty;
            public string ruid
            {
                get { return _ruid; }
                set { _ruid = value; }
            }

            



            public FilmBoxPrintingEventArgs(List<DicomObjects.DicomDataSet> ds, string ip, string ae, string rclass, string ruid)
            {
                this.filmBoxes = ds;
                this.printerAE = ae;
                this.printerIP = ip;
                this._rclass = rclass;
                this._ruid = ruid;
            }
        }

        /// <summary>
        /// Carries the address and AE title of a caller whose IP_AET key is missing from HostsLut.
        /// </summary>
        public class UnknownModalityPrintEventArgs : EventArgs
        {

            private string _iP = string.Empty;
            public string IP
            {
                get { return _iP; }
                set { _iP = value; }
            }

            private string _aETitle = string.Empty;
            public string AETitle
            {
                get { return _aETitle; }
                set { _aETitle = value; }
            }

            public UnknownModalityPrintEventArgs(string ip, string ae)
            {
                this._iP = ip;
                this._aETitle = ae;
            }

        }


        /// <summary>
        /// Source of the new UIDs for minted instances and image boxes.
        /// </summary>
        DicomObjects.DicomGlobal g;
        DicomObjects.DicomServer server;
        /// <summary>
        /// Maps a film session UID to the film boxes created for it, in creation order. Film box
        /// N-CREATE fills it, and the Remove overloads empty it.
        /// </summary>
        Dictionary<string, List<DicomObjects.DicomDataSet>> Datasets;

        /// <summary>
        /// Maps a film session UID (auid) to the stored film session dataset, whose attributes are
        /// merged into each film box of that session.
        /// </summary>
        Dictionary<string, DicomObjects.DicomDataSet> Sessions;

        /// <summary>
        ///Key=RemoteIP+"_"+CallingAET+"_"+Association;
        /// </summary>
        private Dictionary<string, List<string>> ConnectionSessions;
        /// <summary>
        /// Accepts every association and opens an empty film session list under
        /// RemoteIP_AET_Association. This key must be built the same way as in
        /// server_NormalisedReceived and server_AssociationClosed, or the sessions will not be
        /// released at close.
        /// </summary>
        void server_AssociationRequest2(DicomObjects.DicomConnection Connection, ref bool isOK)
        {
            isOK = true;

            //可以根据CallingAE来区分是哪台具体的打印机因为IP可能相同，如彩打与黑白打
            //DICOM standard allows the SCP to filter Associations based on the Calling AE Title instead of the Transport address. This allows the SCP to present different services to different SCUs that may be at the same Transport Address
            string callingAet = Connection.CallingAET.Replace("\r\n", String.Empty).Replace("\0", String.Empty).Trim();
            string key = Connection.RemoteIP + "_" + callingAet + "_" + Connection.Association;
            LogMan.LogInfo(LogType, "RemoteIP=" + Connection.RemoteIP + "   CallingAET=" + callingAet);
            // A repeated association number for the same device reuses the existing list instead
            // of throwing.
            if (!ConnectionSessions.ContainsKey(key))
            {
                ConnectionSessions.Add(key, new List<string>());
            }

        }

        /// <summary>
        /// Releases only the film sessions recorded for this association, together with the film
        /// boxes filed under them.
        /// </summary>
        void server_AssociationClosed(DicomObjects.DicomConnection Connection)
        {
            string callingAet = Connection.CallingAET.Replace("\r\n", String.Empty).Replace("\0", String.Empty).Trim();
            
            // Only this association's film sessions end with it; another association from the same
            // device may still be sending its film.
            string key=Connection.RemoteIP+"_"+callingAet+"_"+Connection.Association;
            // Remove(key) runs first because it reads the session list stored under this key.
            Remove(key);
            ConnectionSessions.Remove(key);
     

        }

        /// <summary>
        /// Built once from the constructor, so the calibration date and time below record when this
        /// object was created.
        /// </summary>
        void MakePrinterDataSet()
        {
            DicomObjects.DicomDataSet ds = new DicomObjects.DicomDataSetClass();
            ds.InstanceUID = "1.2.840.10008.5.1.1.17";
            ds.Attributes.Add(0x08, 0x16, "1.2.840.10008.5.1.1.16");//SOPClassUID
            ds.Attributes.Add(0x08, 0x70, "");//Manufacturer
            ds.Attributes.Add(0x08, 0x1090, "Dicom Print Server");//manufacturerModelName
            ds.Attributes.Add(0x2110, 0x10, "NORMAL");//printerStatus
            ds.Attributes.Add(0x2110, 0x20, "NORMAL");//printerStatusInfo
            ds.Attributes.Add(0x2110, 0x30, "Dicom Print Server");//printerName 

            ds.Attributes.Add(0x18, 0x1200, DateTime.Now.ToString("yyyyMMdd"));//dateOfLastCalibration
            ds.Attributes.Add(0x18, 0x1201, DateTime.Now.ToString("HHmmss"));//timeOfLastCalibration
            ds.Attributes.Add(0x18, 0x1000, "0001.X");//deviceSerialNumber
            ds.Attributes.Add(0x18, 0x1020, "2.3.0.0");//applicationVersion
            PrinterObject = ds;
            
        }

        /// <summary>
        /// Counts image boxes for an image display format after trimming and upper-casing it.
        /// STANDARD\ formats use rows times columns; any other format is summed.
        /// </summary>
        internal int GetImagesCount( string format)
        {
            int count = 0;
            format = format.Trim().ToUpper();
            if (format.IndexOf("STANDARD\\") == 0)
            {
                count = GetStandardFormatImagesCount(format);
            }
            else
            {
                count = GetSpecialFormatImagesCount(format);
            }

            return count;
        }

        /// <summary>
        /// STANDARD\2,3 gives rows 2 and cols 3, so 6. A part that does not parse becomes 0 and
        /// then 1, so STANDARD\X,4 gives 4.
        /// </summary>
        int GetStandardFormatImagesCount( string format)
        {
            format=format.ToUpper()
                .Replace("STANDARD\\","");
            int rows=1;
            int cols=1;
            // The format must hold a comma; with none, IndexOf gives -1 and Substring throws.
            int index=format.IndexOf(",");
            int.TryParse(format.Substring(0, index), out rows);
            int.TryParse(format.Substring( index+1, format.Length-index-1), out cols);
            if (rows <= 0) { rows = 1; }
            if (cols <= 0) { cols = 1; }
            // The product is taken in long so that large values cannot overflow int. It is capped
            // at 65535, so STANDARD\300,300 (90000) gives 65535.
            long total = (long)rows * cols;
            if (total > ushort.MaxValue) { total = ushort.MaxValue; }
            return (int)total;
        }


        /// <summary>
        /// Adds every comma-separated count after an optional ROW\ or COL\ prefix, so ROW\2,1 gives
        /// 3 and COL\1,2,3 gives 6. Replace removes every occurrence of the prefix text, not just
        /// the leading one.
        /// </summary>
        int GetSpecialFormatImagesCount( string format)
        {
            format=format.ToUpper()
                .Trim();
            if (format.IndexOf("ROW\\") == 0)
            {
                format = format.Replace("ROW\\", "");
            }
            else if (format.IndexOf("COL\\") == 0)
            {
                format = format.Replace("COL\\","");
            }
            long count = 0;
            string[] lineCounts = format.Split(',');
            int lineCount;
            foreach (var item in lineCounts)
            {
                lineCount = 1;
                // TryParse writes 0 on failure and such parts are skipped, while negative parts
                // are subtracted from the total.
                if (int.TryParse(item, out lineCount))
                {
                    count += lineCount;
                    // The running total is capped at 65535 after each addition, so the final cast
                    // to int cannot overflow.
                    if (count > ushort.MaxValue) { count = ushort.MaxValue; }
                }
            }
            return (int)count;
        }

    }
}
