/*
 * The second kernel's print SCP. DcmServer<NPrintService> makes one instance per association, so the
 * association's caller, film boxes (as DicomObjects data sets, the form PrinterManager prints) and print
 * job are kept in one NPrintState. Image boxes per display format and the Printer data set come from
 * PrintScp; printing, film counting and session saving from the main form, with the settings
 * SettingClass keeps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dicom.Data;
using Dicom.Network;
using DicomObjects;
using PrintServer;
using PrintServer.Utility;

namespace Dicom.PrintScp
{
	public class NPrintService : DcmServiceBase
	{
		/// <summary>
		/// Gives GetImagesCount and the Printer data set of MakePrinterDataSet; it never listens.
		/// </summary>
		static readonly PrintServer.PrintScp scp = new PrintServer.PrintScp();

		const string PrinterSOPClass = "1.2.840.10008.5.1.1.16";
		const string BasicColorImageBox = "1.2.840.10008.5.1.1.4.1";

		/// <summary>
		/// The main listener's checks of a print request (Frmmain.CheckPrintRequest: the dongle, film boxes,
		/// films left), handed on by Frmmain when it starts the second kernel.
		/// </summary>
		public static Func<PrintServer.PrintScp.FilmBoxPrintingEventArgs, bool> CheckPrintRequest;

		/// <summary>
		/// Made by the N-CREATE of the film session; null before it.
		/// </summary>
		NPrintState _state;

		/// <summary>
		/// The film session's attributes, copied into each film box as PrintScp does.
		/// </summary>
		DcmDataset _session;

		protected override void OnReceiveNCreateRequest(byte presentationID, ushort messageID, DicomUID affectedClass, DicomUID affectedInstance, DcmDataset dataset)
		{
			if (affectedInstance == null)
				affectedInstance = DicomUID.Generate();
			if (dataset == null)
				dataset = new DcmDataset(DicomTransferSyntax.ImplicitVRLittleEndian);
			LogMan.LogInfo(1, "N-CREATE  CLASS=" + affectedClass + "  UID=" + affectedInstance);
			if (affectedClass.UID == DicomHelper.SOPClass.BasicFilmSession)
			{
				_state = new NPrintState();
				_state.PresentationID = presentationID;
				_state.CallingIP = RemoteIP;
				_state.CallingAE = CallingAE.Replace("\r\n", string.Empty).Replace("\0", string.Empty).Trim();
				_state.FilmBoxes = new List<DicomDataSet>();
				_session = dataset;
			}
			else if (affectedClass.UID == DicomHelper.SOPClass.BasicFilmBox)
			{
				// a film box outside a film session is left unanswered: the base answers a failure
				if (_state == null)
					return;
				// the film box comes on the meta SOP class's context, which says grayscale or color
				DicomUID meta = GetAbstractSyntax(presentationID);
				string imageSOP = meta != null && meta.UID == DicomHelper.SOPClass.BasicColorPrintMeta ? BasicColorImageBox : DicomHelper.SOPClass.BasicGrayscaleImageBox;
				List<DcmDataset> imageBoxes = new List<DcmDataset>();
				int imagesCount = scp.GetImagesCount(dataset.GetString(DicomTags.ImageDisplayFormat, string.Empty));
				for (int i = 0; i < imagesCount; i++)
				{
					DcmDataset imageBox = new DcmDataset(DicomTransferSyntax.ImplicitVRLittleEndian);
					imageBox.AddElementWithValue(DicomTags.ReferencedSOPClassUID, imageSOP);
					imageBox.AddElementWithValue(DicomTags.ReferencedSOPInstanceUID, DicomUID.Generate().UID);
					imageBoxes.Add(imageBox);
				}
				dataset.AddElementWithValue(DicomTags.ReferencedImageBoxSequence, imageBoxes);
				DicomDataSet filmBox = new DicomDataSetClass();
				CopyTo(_session, filmBox);
				CopyTo(dataset, filmBox);
				filmBox.Attributes.Add(0x0008, 0x0016, affectedClass.UID);
				filmBox.InstanceUID = affectedInstance.UID;
				_state.FilmBoxes.Add(filmBox);
			}
			SendNCreateResponse(presentationID, messageID, affectedClass, affectedInstance, dataset, DcmStatus.Success);
		}

		/// <summary>
		/// Puts the image box's attributes (its image sequence with the pixel data) into its item of
		/// the film box.
		/// </summary>
		protected override void OnReceiveNSetRequest(byte presentationID, ushort messageID, DicomUID requestedClass, DicomUID requestedInstance, DcmDataset dataset)
		{
			LogMan.LogInfo(1, "N-SET  CLASS=" + requestedClass + "  UID=" + requestedInstance);
			DicomDataSet imageBox = FindImageBox(requestedInstance);
			if (imageBox == null)
			{
				SendNSetResponse(presentationID, messageID, requestedClass, requestedInstance, null, DcmStatus.NoSuchObjectInstance);
				return;
			}
			if (dataset != null)
				CopyTo(dataset, imageBox);
			SendNSetResponse(presentationID, messageID, requestedClass, requestedInstance, null, DcmStatus.Success);
		}

		/// <summary>
		/// The Printer answers PrintScp's Printer data set, the print job its status fields.
		/// </summary>
		protected override void OnReceiveNGetRequest(byte presentationID, ushort messageID, DicomUID requestedClass, DicomUID requestedInstance)
		{
			LogMan.LogInfo(1, "N-GET  CLASS=" + requestedClass + "  UID=" + requestedInstance);
			DcmDataset dataset = null;
			if (requestedClass.UID == PrinterSOPClass)
			{
				dataset = new DcmDataset(DicomTransferSyntax.ImplicitVRLittleEndian);
				for (int i = 1; i <= scp.PrinterObject.Attributes.Count; i++)
				{
					DicomAttribute attr = scp.PrinterObject.Attributes.get_ItemByIndex(i);
					dataset.AddElementWithValue(new DicomTag((ushort)attr.Group, (ushort)attr.Element), attr.Value);
				}
			}
			else if (requestedClass.UID == DcmPrintJob.SOPClassUID.UID && _state != null && _state.Job != null
				&& requestedInstance != null && requestedInstance.UID == _state.Job.SOPInstanceUID.UID)
			{
				dataset = _state.Job.Dataset;
			}
			SendNGetResponse(presentationID, messageID, requestedClass, requestedInstance, dataset, dataset == null ? DcmStatus.NoSuchObjectInstance : DcmStatus.Success);
		}

		/// <summary>
		/// Print of the film session (all its film boxes) or of one film box: the answer names the new
		/// print job, then the boxes are printed on this association's thread.
		/// </summary>
		protected override void OnReceiveNActionRequest(byte presentationID, ushort messageID, DicomUID requestedClass, DicomUID requestedInstance, ushort actionTypeID, DcmDataset dataset)
		{
			LogMan.LogInfo(1, "N-ACTION  CLASS=" + requestedClass + "  UID=" + requestedInstance);
			if (_state == null)
				return;
			List<DicomDataSet> filmBoxes = _state.FilmBoxes;
			if (requestedClass.UID == DicomHelper.SOPClass.BasicFilmBox)
				filmBoxes = _state.FilmBoxes.FindAll(fb => fb.InstanceUID == requestedInstance.UID);
			DcmPrintJob job = new DcmPrintJob(null);
			job.ExecutionStatus = "PENDING";
			job.ExecutionStatusInfo = "NORMAL";
			job.PrintPriority = _session.GetString(DicomTags.PrintPriority, "MED");
			job.CreationDateTime = DateTime.Now;
			job.Originator = _state.CallingAE;
			_state.Job = job;
			DcmDataset reference = new DcmDataset(DicomTransferSyntax.ImplicitVRLittleEndian);
			reference.AddElementWithValue(DicomTags.ReferencedSOPClassUID, DcmPrintJob.SOPClassUID.UID);
			reference.AddElementWithValue(DicomTags.ReferencedSOPInstanceUID, job.SOPInstanceUID.UID);
			DcmDataset reply = new DcmDataset(DicomTransferSyntax.ImplicitVRLittleEndian);
			reply.AddElementWithValue(DicomTags.ReferencedPrintJobSequence, new DcmDataset[] { reference });
			SendNActionResponse(presentationID, messageID, requestedClass, requestedInstance, actionTypeID, reply, DcmStatus.Success);
			Print(filmBoxes, job);
		}

		protected override void OnReceiveNDeleteRequest(byte presentationID, ushort messageID, DicomUID requestedClass, DicomUID requestedInstance)
		{
			LogMan.LogInfo(1, "N-DELETE  CLASS=" + requestedClass + "  UID=" + requestedInstance);
			if (_state != null && requestedClass.UID == DicomHelper.SOPClass.BasicFilmSession)
				_state.FilmBoxes.Clear();
			else if (_state != null && requestedInstance != null)
				_state.FilmBoxes.RemoveAll(fb => fb.InstanceUID == requestedInstance.UID);
			SendNDeleteResponse(presentationID, messageID, requestedClass, requestedInstance, DcmStatus.Success);
		}

		/// <summary>
		/// After CheckPrintRequest, prints each film box with images as Frmmain.PrintFilmBoxes does, with SettingClass's
		/// settings, or with SettingClass.IsSave saves it through Frmmain.SaveSession for the print
		/// timer. Frmmain.m_PrintFinish counts each sheet. The job ends DONE when every box reached the
		/// printer, PENDING (QUEUED) when saved, FAILURE otherwise.
		/// </summary>
		void Print(List<DicomDataSet> filmBoxes, DcmPrintJob job)
		{
			job.ExecutionStatus = "FAILURE";
			Frmmain main = null;
			foreach (Form f in Application.OpenForms)
			{
				if (f is Frmmain)
					main = (Frmmain)f;
			}
			if (main == null)
			{
				LogMan.LogInfo(1, "NPrintService: the main form is not running, print cancel!");
				return;
			}
			if (!CheckPrintRequest(new PrintServer.PrintScp.FilmBoxPrintingEventArgs(filmBoxes, _state.CallingIP, _state.CallingAE, string.Empty, string.Empty)))
				return;
			int count = 0;
			int printed = 0;
			foreach (DicomDataSet filmBox in filmBoxes)
			{
				if (main.GetImagesCount(filmBox) == 0)
				{
					LogMan.LogInfo(1, "PrinterIP=" + _state.CallingIP + "  AETitle=" + _state.CallingAE + "   It does not include image data, print cancel!");
					continue;
				}
				count++;
				try
				{
					if (SettingClass.IsSave)
					{
						main.SaveSession(filmBox, _state.CallingIP, _state.CallingAE);
						continue;
					}
					using (PrinterManager m = new PrinterManager(main))
					{
						m.IsEnglish = ("EN-GB" == main.Lang);
						m.DicOffset = SettingClass.DicOffset;
						m.IsPrintColorBlock = SettingClass.isPrintColorBlock;
						m.ImageCellPercent = SettingClass.imageCellPercent;
						m.IsDrawBlackWholePrintable = SettingClass.isDrawBlackWholePrintable;
						m.IS_STRETCH_PRINT = SettingClass.IS_STRETCH_PRINT;
						m.IS_STRETCH_IMAGE = SettingClass.IS_STRETCH_IMAGE;
						m.SessionUID = filmBox.InstanceUID;
						m.HeaderPercent = SettingClass.headerPercent;
						m.IS_LANDSCAPE_HEADER = SettingClass.IS_LANDSCAPE_HEADER;
						m.IsFlipPrint = SettingClass.isFlipPrint;
						m.DictionaryPaperSource = SettingClass.DicPaperSource;
						m.DicGroupPrinter = SettingClass.dicGroupPrinter;
						m.DicLut = SettingClass.dicLut;
						m.IsSaveBmp = SettingClass.isSaveBmp;
						m.ActualUsed = SettingClass.actualUsed;
						m.HospitalName = Program.hospitalName;
						m.DictionaryModality = SettingClass.dictionaryModality;
						m.HostsLut = SettingClass.hostsLut;
						m.DictionaryPrintSetting = SettingClass.dictionaryPrintSetting;
						// before m_PrintFinish, whose warnings may throw
						m.PrintFinish += (sender, e) => { printed++; job.PrinterName = e.Printer; };
						m.PrintFinish += main.m_PrintFinish;
						m.Print(filmBox, _state.CallingIP, _state.CallingAE);
					}
				}
				catch (Exception ex)
				{
					LogMan.LogException(1, "NPrintService Print Error", ex);
				}
			}
			if (count > 0 && SettingClass.IsSave)
			{
				job.ExecutionStatus = "PENDING";
				job.ExecutionStatusInfo = "QUEUED";
			}
			else if (count > 0 && printed == count)
			{
				job.ExecutionStatus = "DONE";
			}
		}

		DicomDataSet FindImageBox(DicomUID uid)
		{
			if (_state == null || uid == null)
				return null;
			foreach (DicomDataSet filmBox in _state.FilmBoxes)
			{
				DicomDataSets imageBoxes = filmBox.Attributes[0x2010, 0x0510].Value as DicomDataSets;
				if (imageBoxes == null)
					continue;
				for (int i = 1; i <= imageBoxes.Count; i++)
				{
					if (imageBoxes[i].Attributes[0x0008, 0x1155].Value.ToString() == uid.UID)
						return imageBoxes[i];
				}
			}
			return null;
		}

		/// <summary>
		/// Copies the elements into a DicomObjects data set, sequences item by item; like PrintScp it
		/// leaves out those of unknown VR (UN).
		/// </summary>
		static void CopyTo(DcmDataset from, DicomDataSet to)
		{
			foreach (DcmItem e in from.Elements)
			{
				if (e.VR == "UN")
					continue;
				List<DcmDataset> items = e.SequenceItems;
				if (items == null)
				{
					to.Attributes.AddExplicit(e.Tag.Group, e.Tag.Element, e.VR, e.RawValue);
					continue;
				}
				DicomDataSets sequence = new DicomDataSetsClass();
				foreach (DcmDataset item in items)
				{
					DicomDataSet ds = new DicomDataSetClass();
					CopyTo(item, ds);
					sequence.Add(ds);
				}
				to.Attributes.AddExplicit(e.Tag.Group, e.Tag.Element, "SQ", sequence);
			}
		}
	}
}
