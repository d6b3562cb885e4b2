/*
 * Tests how the settings and film-count utilities read and write two files kept beside the running
 * executable. The static fields fix both paths once for the class. Each test instance takes a
 * snapshot of the existing file bytes when it is built, and xUnit disposes the instance after the
 * test, so Dispose puts the snapshots back or deletes files that were absent. Each test either
 * deletes the count file or overwrites the settings file as UTF-16 text, then calls the utilities
 * and checks the returned values and the bytes written.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using PrintServer.Utility;
using Xunit;

namespace PrintServer.Tests
{
    /// <summary>
    /// The film count file (DcmPrintServer.db) and the settings file (DcmPrintServer.ini) as the program keeps
    /// them beside its executable; the files found there before a test are put back after it.
    /// </summary>
    public class UtilityTests : IDisposable
    {
        /// <summary>
        /// The directory of the current process's main module, where the utilities are expected to
        /// keep both files.
        /// </summary>
        private static readonly string dir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
        private static readonly string db = Path.Combine(dir, "DcmPrintServer.db");
        private static readonly string ini = Path.Combine(dir, "DcmPrintServer.ini");
        /// <summary>
        /// Field initializers run on each construction, and xUnit creates a new instance per test,
        /// so every test gets its own snapshot. Null records that the file did not exist.
        /// </summary>
        private readonly byte[] savedDb = File.Exists(db) ? File.ReadAllBytes(db) : null;
        private readonly byte[] savedIni = File.Exists(ini) ? File.ReadAllBytes(ini) : null;

        public void Dispose()
        {
            Restore(db, savedDb);
            Restore(ini, savedIni);
        }

        private static void Restore(string path, byte[] data)
        {
            // A null snapshot means the file was absent before the test, so any file the test
            // created is removed.
            if (data == null)
                File.Delete(path);
            else
                File.WriteAllBytes(path, data);
        }

        private static void WriteIni(string text)
        {
            // Encoding.Unicode is UTF-16 little-endian, and WriteAllText writes its FF FE byte
            // order mark first, the same form the utilities are checked to write back.
            File.WriteAllText(ini, text, Encoding.Unicode);
        }

        [Fact]
        public void FilmCountIsKeptInTheCountFile()
        {
            // Deleting the file first makes the zero count come from a missing file rather than
            // from state left by another test.
            File.Delete(db);
            Assert.Equal(0, SettingClass.GetPaperCount());

            // bought two days ago: every later write puts the file's times back to that moment
            Assert.True(SettingClass.NewFilmIni("Test Hospital", DateTime.Now.AddDays(-2), 100, "KEY-0001"));
            Assert.Equal(100, SettingClass.GetPaperCount());

            // m_PrintFinish after a print
            Assert.True(SettingClass.SavePaperCount(SettingClass.GetPaperCount() - 1));
            Assert.Equal(99, SettingClass.GetPaperCount());
            // Both classes must report the same count from the one file.
            Assert.Equal(99, PaperCountClass.GetPaperCount());

            Assert.True(SettingClass.KeyHasSaved("KEY-0001"));
            Assert.False(SettingClass.KeyHasSaved("KEY-0002"));
            byte[] bytes = File.ReadAllBytes(db);
            // The count file is written as UTF-16 little-endian, which its leading FF FE byte
            // order mark shows.
            Assert.Equal(0xFF, bytes[0]);
            Assert.Equal(0xFE, bytes[1]);
        }

        [Fact]
        public void ChangedCountFileReadsZero()
        {
            Assert.True(SettingClass.NewFilmIni("Test Hospital", DateTime.Now, 50, "KEY-0003"));
            Assert.True(SettingClass.IsIniFileOk());

            // an edit by hand moves the file's times away from the stored moment
            new IniClass(db).WriteValue("0x0411", "1104", "5000");
            // Setting the write time ten minutes ahead is enough to fail the check, after which
            // both readers return zero and saving a count is refused.
            File.SetLastWriteTime(db, DateTime.Now.AddMinutes(10));
            Assert.False(SettingClass.IsIniFileOk());
            Assert.Equal(0, SettingClass.GetPaperCount());
            Assert.Equal(0, PaperCountClass.GetPaperCount());
            Assert.False(SettingClass.SavePaperCount(49));
        }

        [Fact]
        public void LoadIniSettingWritesMissingDefaultsAndKeepsTheRest()
        {
            // The Institution key and the port are present but the other option keys are missing.
            // Loading must add the missing keys without repeating the section or dropping existing
            // values.
            WriteIni("[OEM]\r\nInstitution=\r\n\r\n[选项]\r\n监听端口=5104\r\n");

            SettingClass.LoadIniSetting();

            Assert.Equal(0.98, SettingClass.actualUsed, 6);
            Assert.Equal(0.5, SettingClass.headerPercent, 6);
            Assert.False(SettingClass.IsSave);
            byte[] bytes = File.ReadAllBytes(ini);
            Assert.Equal(0xFF, bytes[0]);
            Assert.Equal(0xFE, bytes[1]);
            string text = File.ReadAllText(ini, Encoding.Unicode);
            Assert.Contains("实际使用纸张的百分比=0.98", text);
            Assert.Contains("页眉占空白区域的比例=0.5", text);
            Assert.Contains("以黑色填充整个可打印区域=False", text);
            Assert.Contains("监听端口=5104", text);
            Assert.Contains("[OEM]\r\nInstitution=\r\n", text);
            // The first and last index are equal only if the section header appears exactly once.
            Assert.Equal(text.IndexOf("[选项]"), text.LastIndexOf("[选项]"));
        }

        [Fact]
        public void PaperPercentWrittenAsWholeNumber()
        {
            // The spaces around the key and the value are accepted, and the whole number 98 is
            // read as 0.98.
            WriteIni("[选项]\r\n实际使用纸张的百分比 = 98 \r\n存储打印数据=True\r\n");

            SettingClass.LoadIniSetting();

            Assert.Equal(0.98, SettingClass.actualUsed, 6);
            Assert.True(SettingClass.IsSave);
        }

        [Fact]
        public void OemInstitutionIsDecryptedOrDropped()
        {
            // The lowercase section and key names still match. A plain, unencrypted value then
            // yields an empty string.
            WriteIni("[oem]\r\ninstitution=" + new Encrypt().EncryptString("Test Hospital") + "\r\n");
            Assert.Equal("Test Hospital", PaperCountClass.GetCompany());

            WriteIni("[OEM]\r\nInstitution=Test Hospital\r\n");
            Assert.Equal(string.Empty, PaperCountClass.GetCompany());
        }
    }
}
