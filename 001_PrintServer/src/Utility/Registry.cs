/*
 * 注册表操作：关闭 UAC、开机自动运行。关闭 UAC 失败（如无权限）只记录；开机自动运行的失败由调用者处理。
 */
using System;
using System.Diagnostics;
using Microsoft.Win32;

namespace PrintServer.Utility
{
    public static class Registry
    {
        /// <summary>
        /// 关闭 UAC（HKLM\...\Policies\System EnableLUA=0）
        /// </summary>
        public static void DisableUAC()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Policies\System"))
                {
                    key.SetValue("EnableLUA", 0, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("DisableUAC: " + ex.Message);
            }
        }

        /// <summary>
        /// 设置或取消开机自动运行（HKCU\...\Run）
        /// </summary>
        public static void SetAutoRun(string name, string path, bool isAutoRun)
        {
            using (RegistryKey key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
            {
                if (isAutoRun)
                {
                    key.SetValue(name, "\"" + path + "\"");
                }
                else
                {
                    key.DeleteValue(name, false);
                }
            }
        }
    }
}
