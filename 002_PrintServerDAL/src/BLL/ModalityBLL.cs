/*
 * Forwards modality calls to ModalityDAL without change, with GetListArray taking a raw SQL
 * condition.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PrintServer.DAL;
using PrintServer.Model;
namespace PrintServer.BLL
{
	/// <summary>
	/// 业务逻辑类:ModalityBLL 设备
	/// </summary>
	public static class ModalityBLL
	{
		public static bool Add(Modality model)
		{
			return ModalityDAL.Add(model);
		}

		public static bool Delete(int ModalityID)
		{
			return ModalityDAL.Delete(ModalityID);
		}

		/// <summary>
		/// Changes only the grayscale LUT name of the modality with this ID; UpdateCLUT does the
		/// same for the colour LUT name.
		/// </summary>
		public static bool UpdateLUT(int modalityID, string lut)
		{
			return ModalityDAL.UpdateLUT(modalityID, lut);
		}

		public static bool UpdateCLUT(int modalityID, string clut)
		{
			return ModalityDAL.UpdateCLUT(modalityID, clut);
		}

		public static List<Modality> GetListArray(string strWhere)
		{
			return ModalityDAL.GetListArray(strWhere);
		}
	}
}
