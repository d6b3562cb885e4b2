using System;
using System.Data;
using System.IO;
using System.Linq;
using Maticsoft.DBUtility;
using PrintServer.BLL;
using PrintServer.Model;
using Xunit;

namespace PrintServer.Tests
{
    /// <summary>
    /// A fresh database file, DataTests.db in the test folder, made from the schema script shipped with the
    /// program; left behind after the run for a look with sqlite3.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        private readonly string saved = DbHelperSQL.connectionString;

        public DatabaseFixture()
        {
            string dir = Path.GetDirectoryName(typeof(DatabaseFixture).Assembly.Location);
            string db = Path.Combine(dir, "DataTests.db");
            // Deleting the file first means each run starts from the schema script alone, so rows
            // left by an earlier run cannot make a later Single call fail. File.Delete does not
            // throw when the file is absent.
            File.Delete(db);
            // The schema script path climbs three folders up from the test assembly's folder to
            // reach the program's project folder.
            DbHelperSQL.connectionString = "Data Source=" + db + ";Schema Script="
                + Path.GetFullPath(Path.Combine(dir, "../../../001_PrintServer/DcmPrintServer.sql"));
        }

        public void Dispose()
        {
            DbHelperSQL.connectionString = saved;
        }
    }

    public class DataTests : IClassFixture<DatabaseFixture>
    {
        /// <summary>
        /// The new row is read back by IP to get the ModalityID the database assigned. Single fails
        /// if another row has the same IP, so each test uses its own address.
        /// </summary>
        private static Modality AddModality(string ip, string ae)
        {
            Assert.True(ModalityBLL.Add(new Modality { IP = ip, AETitle = ae }));
            return ModalityBLL.GetListArray("IP='" + ip + "'").Single();
        }

        /// <summary>
        /// Reads the row back by SessionUID for the same reason AddModality reads by IP: the caller
        /// needs the stored row, not the object it passed in.
        /// </summary>
        private static Session AddSession(string uid)
        {
            Assert.True(SessionBLL.Add(new Session { SessionUID = uid, IP = "10.0.3.1", AETitle = "DR1", FilmSize = "14INX17IN", Copies = 1, FileName = "/tmp/" + uid }));
            return SessionBLL.GetModels("SessionUID='" + uid + "'").Single();
        }

        [Fact]
        public void NewDatabaseNeedsNoUpgrade()
        {
            // what Program.CheckDatabase asks
            Assert.True(DbHelperSQL.ColumnExist("PrintSetting", "PrintType"));
            Assert.True(DbHelperSQL.ColumnExist("Session", "PrintType"));
            Assert.True(DbHelperSQL.TableExist("Offset"));
            Assert.False(DbHelperSQL.ColumnExist("Session", "NoSuchColumn"));
            Assert.False(DbHelperSQL.TableExist("NoSuchTable"));
        }

        [Fact]
        public void DeviceAddListLutDelete()
        {
            // The AE title goes in with a trailing CR LF, and the test expects the stored title to
            // come back as plain "CT1".
            Modality m = AddModality("10.0.1.1", "CT1\r\n");
            Assert.Equal("CT1", m.AETitle);
            Assert.True(ModalityBLL.UpdateLUT(m.ModalityID, "Linear"));
            Assert.True(ModalityBLL.UpdateCLUT(m.ModalityID, "Warm"));
            // Reloads the full list and picks this modality by ID, so the two LUT values checked
            // below come from the database rather than from the object in memory.
            m = ModalityBLL.GetListArray(string.Empty).Single(x => x.ModalityID == m.ModalityID);
            Assert.Equal("Linear", m.Lut);
            Assert.Equal("Warm", m.CLut);
            Assert.True(ModalityBLL.Delete(m.ModalityID));
            Assert.Empty(ModalityBLL.GetListArray("IP='10.0.1.1'"));
        }

        [Fact]
        public void PrintSettingAddExistsUpdateListDelete()
        {
            Modality m = AddModality("10.0.2.1", "MR1");
            PrintSetting ps = new PrintSetting { ModalityID = m.ModalityID, FilmSize = "14INX17IN", Printer = "PDF", Paper = "A4", PrintType = "Grayscale" };
            Assert.True(PrintSettingBLL.Add(ps));
            Assert.True(PrintSettingBLL.Exists(m.ModalityID, "14INX17IN", "Grayscale"));
            // Exists matches on modality, film size and print type together. The same modality and
            // size with "Color" does not match a "Grayscale" row.
            Assert.False(PrintSettingBLL.Exists(m.ModalityID, "14INX17IN", "Color"));

            ps.Paper = "A3";
            Assert.True(PrintSettingBLL.Update(ps));
            // the filters FrmModality and FrmHeader pass
            PrintSetting read = PrintSettingBLL.GetListArray("PrintType='Grayscale' and PrintSetting.modalityid=" + m.ModalityID).Single();
            Assert.Equal("A3", read.Paper);
            Assert.Equal(m.ModalityID, read.ModalityID);
            Assert.Equal("10.0.2.1_MR1", read.ModalityKey);
            Assert.Single(PrintSettingBLL.GetListArray("Modality.ModalityID=" + m.ModalityID));

            Assert.True(PrintSettingBLL.DeleteByModalityID(m.ModalityID));
            Assert.False(PrintSettingBLL.Exists(m.ModalityID, "14INX17IN", "Grayscale"));
        }

        [Fact]
        public void SessionsChosenForPrintingAndForDeleting()
        {
            // frmmain.cs DoPrint and DeleteSessionFiles
            const string toPrint = "  PrintStatus='未打印' and  DATEDIFF('h', CreateDateTime,Now() )<=12 order by createdatetime";
            // The toDelete filter selects printed sessions not yet flagged as deleted whose age in
            // days is at least DeleteDays. With DeleteDays = 15, a session 20 days old qualifies
            // and one created today does not.
            int DeleteDays = 15;
            string toDelete = " delFlag=0 and PrintStatus='已打印' and  DATEDIFF('D', CreateDateTime,Now() )>=" + DeleteDays;

            Session fresh = AddSession("1.2.3.1");
            Session old = AddSession("1.2.3.2");
            // Thirteen hours back puts this session one hour outside the 12-hour toPrint window.
            // The fresh session, 0 hours old, stays inside it.
            old.CreateDateTime = DateTime.Now.AddHours(-13);
            old.Copies = 2;
            Assert.True(SessionBLL.Update(old));
            Assert.Equal(2, SessionBLL.GetModels("SessionUID='1.2.3.2'").Single().Copies);
            // Only the unprinted session inside the window is expected. The StartsWith filter
            // limits the comparison to this test's UIDs.
            Assert.Equal(new[] { "1.2.3.1" }, SessionBLL.GetModels(toPrint).Select(s => s.SessionUID).Where(u => u.StartsWith("1.2.3.")));

            // The fresh session is now printed but 0 days old, so it must stay out of the toDelete
            // result below.
            Assert.True(SessionBLL.UpdatePrintStatus(fresh.SessionUID, "已打印"));
            Session printed = AddSession("1.2.3.3");
            printed.CreateDateTime = DateTime.Now.AddDays(-20);
            Assert.True(SessionBLL.Update(printed));
            Assert.True(SessionBLL.UpdatePrintStatus(printed.SessionUID, "已打印"));
            Assert.Equal(new[] { "1.2.3.3" }, SessionBLL.GetList(toDelete).Tables[0].Rows.Cast<DataRow>().Select(r => r["SessionUID"].ToString()));

            // Once delFlag is set, the 20-day-old printed session no longer matches "delFlag=0",
            // which leaves toDelete empty.
            Assert.True(SessionBLL.UpdateDelFlag(printed.SessionUID, true));
            Assert.Empty(SessionBLL.GetList(toDelete).Tables[0].Rows);
        }

        [Fact]
        public void CounterCountsEachFilmSize()
        {
            // Counts build up in the database shared by the whole class, so it is emptied first to
            // make the expected values exact.
            CounterBLL.DeleteAll();
            CounterBLL.NewCount("14INX17IN");
            CounterBLL.NewCount("14INX17IN");
            CounterBLL.NewCount("8INX10IN");
            DataTable dt = CounterBLL.GetList(string.Empty).Tables[0];
            // Two NewCount calls for one film size give a single row with Value 2, and the other
            // size's single call gives 1. The counter keeps one row per size and counts the calls.
            Assert.Equal(2, dt.Select("FilmSize='14INX17IN'").Single()["Value"]);
            Assert.Equal(1, dt.Select("FilmSize='8INX10IN'").Single()["Value"]);
        }

        [Fact]
        public void GroupWithPrintersAndItsDeletion()
        {
            Assert.True(GroupBLL.Add(new Group { GroupName = "G1" }));
            Assert.True(GroupBLL.Exists("GroupName='G1'"));
            Group g = GroupBLL.GetModel("GroupName='G1'");
            Assert.True(GroupPrinterBLL.Add(new GroupPrinter { GroupID = g.GroupID, Printer = "PDF" }));
            Assert.True(GroupPrinterBLL.Add(new GroupPrinter { GroupID = g.GroupID, Printer = "P2" }));
            Assert.True(GroupPrinterBLL.Exists("GroupID=" + g.GroupID + " and Printer='P2'"));
            // A Delete with a filter string removes only the row it matches, so PDF remains as the
            // group's one printer.
            Assert.True(GroupPrinterBLL.Delete("GroupID=" + g.GroupID + " and Printer='P2'"));
            Assert.Equal("PDF", GroupPrinterBLL.GetListArray(" GroupID=" + g.GroupID).Single().Printer);

            // FrmGroup: the group's printers, then the group
            Assert.True(GroupPrinterBLL.Delete(g.GroupID));
            Assert.True(GroupBLL.Delete(g.GroupID));
            Assert.Empty(GroupPrinterBLL.GetListArray(" GroupID=" + g.GroupID));
            Assert.False(GroupBLL.Exists("GroupName='G1'"));
        }

        [Fact]
        public void TextIsComparedWithoutCase()
        {
            // FrmGroup refuses a new name that a group has in other case, as Access does
            Assert.True(GroupBLL.Add(new Group { GroupName = "GRP-A" }));
            Assert.True(GroupBLL.Exists("GroupName='grp-a'"));
        }

        [Fact]
        public void PaperSourcePerPrinterAndSize()
        {
            Assert.True(PaperSourceEntityBLL.Add(new PaperSourceEntity { Printer = "PDF", PaperSize = "A4", PaperSource = "Tray1" }));
            Assert.True(PaperSourceEntityBLL.Add(new PaperSourceEntity { Printer = "PDF", PaperSize = "A4", PaperSource = "Tray2" }));
            // The Update changes the Tray1 row's size from A4 to A3. Delete then removes Tray2 by
            // printer and source, which leaves the single row checked below.
            Assert.True(PaperSourceEntityBLL.Update(new PaperSourceEntity { Printer = "PDF", PaperSize = "A3", PaperSource = "Tray1" }));
            Assert.True(PaperSourceEntityBLL.Delete("PDF", "Tray2"));
            PaperSourceEntity tray = PaperSourceEntityBLL.GetListArray("Printer='PDF'").Single();
            Assert.Equal("Tray1", tray.PaperSource);
            Assert.Equal("A3", tray.PaperSize);
        }

        [Fact]
        public void OffsetPerPrinter()
        {
            Assert.True(OffsetBLL.Add(new Offset { Printer = "PDF", X = 5, Y = -3 }));
            // The update finds the row by printer and changes X from 5 to 7. Y stays at -3.
            Assert.True(OffsetBLL.Update(new Offset { Printer = "PDF", X = 7, Y = -3 }));
            Offset o = OffsetBLL.GetListArray(string.Empty).Single(x => x.Printer == "PDF");
            Assert.Equal(7, o.X);
            Assert.Equal(-3, o.Y);
        }
    }
}
