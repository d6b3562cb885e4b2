/*
 * Stands in for the maker's registration-code check, whose scheme is not known here: IsValid
 * refuses every code, so the licence check in Program stays in force.
 */
using System;

namespace PrintServer.Utility
{
    public class License
    {
        private string company = string.Empty;
        /// <summary>
        /// OEM 厂家（DcmPrintServer.ini 中解密后的 Institution）
        /// </summary>
        public string Company
        {
            get { return company; }
            set { company = value; }
        }

        /// <summary>
        /// 验证注册码：stand-in, no code is valid.
        /// </summary>
        public bool IsValid(string sn, DateTime date, string company, string machineCode)
        {
            return false;
        }
    }
}
