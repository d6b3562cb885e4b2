/*
 * Holds one print request's presentation ID, job, caller IP, AE title and film boxes.
 */
using DicomObjects;
using System.Collections.Generic;

namespace Dicom.PrintScp
{
	internal class NPrintState
	{
		public byte PresentationID;

		public DcmPrintJob Job;

		public string CallingIP;

		public string CallingAE;

		public List<DicomDataSet> FilmBoxes;
	}
}
