/*
 * DICOM 常量：打印管理服务用到的 SOP Class UID（DICOM PS3.4 附录 H）。
 */
namespace PrintServer.Utility
{
    public static class DicomHelper
    {
        /// <summary>
        /// 打印管理 SOP Class UID
        /// </summary>
        public static class SOPClass
        {
            public const string BasicFilmSession = "1.2.840.10008.5.1.1.1";

            public const string BasicFilmBox = "1.2.840.10008.5.1.1.2";

            public const string BasicGrayscaleImageBox = "1.2.840.10008.5.1.1.4";

            public const string BasicGrayscalePrintMeta = "1.2.840.10008.5.1.1.9";

            public const string BasicColorPrintMeta = "1.2.840.10008.5.1.1.18";
        }
    }
}
