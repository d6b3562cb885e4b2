/*
 * Holds one print job as a SOP instance UID plus a dataset with implicit VR little endian
 * encoding, and each property reads or writes one element of that dataset.
 */
using System;
using Dicom.Data;

namespace Dicom.PrintScp
{
	public class DcmPrintJob
	{
		private DicomUID _sopInst;
		private DcmDataset _dataset;

		/// <summary>
		/// A null UID, or one whose text is empty, is replaced by a newly generated UID, so
		/// SOPInstanceUID is never null.
		/// </summary>
		public DcmPrintJob(DicomUID sopInst)
		{
			_sopInst = sopInst;
			if ((_sopInst == null) || (_sopInst.UID == String.Empty))
				_sopInst = DicomUID.Generate();
			_dataset = new DcmDataset(DicomTransferSyntax.ImplicitVRLittleEndian);
		}

		public DicomUID SOPInstanceUID
		{
			get { return _sopInst; }
		}

		public DcmDataset Dataset
		{
			get { return _dataset; }
		}

		public string ExecutionStatus
		{
			// Getters return an empty string when the element is absent, and setters add the
			// element with the given value.
			get { return _dataset.GetString(DicomTags.ExecutionStatus, String.Empty); }
			set { _dataset.AddElementWithValue(DicomTags.ExecutionStatus, value); }
		}

		public string ExecutionStatusInfo
		{
			get { return _dataset.GetString(DicomTags.ExecutionStatusInfo, String.Empty); }
			set { _dataset.AddElementWithValue(DicomTags.ExecutionStatusInfo, value); }
		}

		public string PrintPriority
		{
			get { return _dataset.GetString(DicomTags.PrintPriority, String.Empty); }
			set { _dataset.AddElementWithValue(DicomTags.PrintPriority, value); }
		}

		public DateTime CreationDateTime
		{
			// Date and time are read from two separate elements; DateTime.MinValue is returned
			// when they are absent.
			get { return _dataset.GetDateTime(DicomTags.CreationDate, DicomTags.CreationTime, DateTime.MinValue); }
			set { _dataset.SetDateTime(DicomTags.CreationDate, DicomTags.CreationTime, value); }
		}

		public string PrinterName
		{
			get { return _dataset.GetString(DicomTags.PrinterName, String.Empty); }
			set { _dataset.AddElementWithValue(DicomTags.PrinterName, value); }
		}

		public string Originator
		{
			get { return _dataset.GetString(DicomTags.Originator, String.Empty); }
			set { _dataset.AddElementWithValue(DicomTags.Originator, value); }
		}
	
		public static readonly DicomUID SOPClassUID = DicomUID.PrintJobSOPClass;
	}
}
