/*
 * Holds two test classes for the main program. The first checks that Program.GetFileEncodeType
 * sees the settings file written by LoadIniSetting as UTF-16, and that a UTF-8 copy is told apart;
 * as IDisposable it restores the file found before each test. The second clicks the main window's
 * language menu items through reflection. It checks that every bar caption, toolbar hint and
 * description and resource string is loaded, that the choice is saved to the settings file, and
 * that log lines follow the chosen language.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;
using PrintServer.Utility;
using Xunit;

namespace PrintServer.Tests
{
    /// <summary>
    /// Program's start check on the settings file as the program writes it; the file found before is put back.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        private static readonly string ini = Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "DcmPrintServer.ini");
        /// <summary>
        /// Read when each test instance is made, before the test deletes the file; Dispose, which
        /// xUnit calls after the test, writes these bytes back or removes a file the test created.
        /// </summary>
        private readonly byte[] saved = File.Exists(ini) ? File.ReadAllBytes(ini) : null;

        public void Dispose()
        {
            if (saved == null)
                File.Delete(ini);
            else
                File.WriteAllBytes(ini, saved);
        }

        private static Encoding EncodeType(string path)
        {
            // Program is not public, so its static method is found by name and called with a null
            // target.
            return (Encoding)typeof(Frmmain).Assembly.GetType("PrintServer.Program").GetMethod("GetFileEncodeType").Invoke(null, new object[] { path });
        }

        [Fact]
        public void IniWrittenByTheProgramIsUnicode()
        {
            File.Delete(ini);
            // Because the file was deleted first, the file checked is the one LoadIniSetting
            // writes itself.
            SettingClass.LoadIniSetting();
            Assert.Equal(Encoding.Unicode, EncodeType(ini));
            // what CheckIni refuses
            File.WriteAllText(ini, File.ReadAllText(ini, Encoding.Unicode), Encoding.UTF8);
            Assert.Equal(Encoding.UTF8, EncodeType(ini));
        }
    }

    /// <summary>
    /// The language menu of the main window.
    /// </summary>
    public class MainFormLanguageTests : IClassFixture<MainFormFixture>
    {
        private readonly MainFormFixture f;

        public MainFormLanguageTests(MainFormFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Clicks a language item; every bar item caption, toolbar hint and description and RES_/MW_URD_ text
        /// must then be loaded. Returns the toolbar captions.
        /// </summary>
        private string[] Switch(string item)
        {
            // The menu handler runs on the UI thread with a null sender and null event args.
            f.Main.Invoke(new MethodInvoker(() => f.Call(item, null, null)));
            // Every private instance field is checked, and a failure names the field.
            foreach (FieldInfo field in typeof(Frmmain).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                object value = field.GetValue(f.Main);
                if (value is BarItem)
                    Assert.True(((BarItem)value).Caption != null, field.Name);
                else if (field.FieldType == typeof(string) && (field.Name.StartsWith("RES_") || field.Name.StartsWith("MW_URD_")))
                    Assert.True(value != null, field.Name);
            }
            // The toolbar items are kept in link order, so the English and Chinese arrays line up
            // index by index.
            BarItem[] toolbar = ((Bar)f.Field("bar")).LinksPersistInfo.Select(l => l.Item).ToArray();
            Assert.All(toolbar, b => Assert.False(b.Hint == null || b.Description == null, b.Name));
            return toolbar.Select(b => b.Caption).ToArray();
        }

        private string SavedLanguage()
        {
            // Returns an empty string when the key is missing.
            return new IniClass(Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "DcmPrintServer.ini")).GetString("选项", "系统语言", "");
        }

        [Fact]
        public void LanguageMenuLoadsEveryCaptionAndSavesTheChoice()
        {
            string[] en = Switch("mn_enGB_ItemClick");
            Assert.Equal("EN-GB", SavedLanguage());
            Assert.Equal("Login", en[0]);
            string[] zh = Switch("mn_zhCHS_ItemClick");
            Assert.Equal("ZH-CHS", SavedLanguage());
            Assert.Equal(en.Length, zh.Length);
            // A caption left the same in both languages fails here.
            for (int i = 0; i < en.Length; i++)
                Assert.NotEqual(en[i], zh[i]);
        }

        [Fact]
        public void LanguageMenuChoiceIsTheLanguageOfTheLog()
        {
            f.Main.Invoke(new MethodInvoker(() => f.Call("mn_enGB_ItemClick", null, null)));
            try
            {
                // a second kernel on the main port is refused with a log line in the chosen language
                f.Set("_port2", f.Port);
                f.Call("InitSecondKernel");
                Assert.Contains("Port " + f.Port + " has been used, please change the listening port!", f.Lines());
            }
            finally
            {
                f.Set("_port2", f.Port2);
                f.Main.Invoke(new MethodInvoker(() => f.Call("mn_zhCHS_ItemClick", null, null)));
            }
        }
    }
}
