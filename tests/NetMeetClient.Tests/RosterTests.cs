/*
 * Checks the roster path. ExcelOper must read sheet 1 of an .xlsx or .xls file into a string grid,
 * the roster must survive a save to and load from Roster.dat with its count leaving out the
 * header, and the roster window and its export must show the same cells. A roster is a dictionary
 * whose empty key holds the header row and whose other keys are IDs mapping to their row.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GeneralLib;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace NetMeetClient.Tests
{
    public class RosterTests
    {
        [Theory]
        [InlineData(".xlsx")]
        [InlineData(".xls")]
        public void RosterFile_Sheet1_IsReadAsStringGrid(string extension)
        {
            string path = Path.Combine(Path.GetTempPath(), "roster-test" + extension);
            // HSSF writes the .xls format and XSSF writes .xlsx, so the one theory covers both
            // readers.
            IWorkbook book = extension == ".xls" ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            ISheet sheet = book.CreateSheet("People");
            // A second sheet with its own cell shows that only the first sheet, picked by
            // position, is read, even though it is not named Sheet1.
            book.CreateSheet("Other").CreateRow(0).CreateCell(0).SetCellValue("not read");
            string[] names = { "Alice", "Bob", "Carol" };
            IRow header = sheet.CreateRow(0);
            header.CreateCell(0).SetCellValue("ID");
            header.CreateCell(1).SetCellValue("Name");
            for (int i = 0; i < 3; i++)
            {
                IRow row = sheet.CreateRow(i + 1);
                // IDs are stored as numbers. Under de-DE the cell in row 2 is still expected to
                // read "1002", with no decimal part or culture separator.
                row.CreateCell(0).SetCellValue(1001 + i);
                row.CreateCell(1).SetCellValue(names[i]);
            }
            using (var file = File.Create(path)) book.Write(file);

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // The culture is set before opening, and the assertion after closing checks that the
            // reader leaves the thread's culture unchanged.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            var oper = new ExcelOper();
            Assert.True(oper.OpenExcel(path));
            string[,] grid = oper.ImportToSheetBySheetNum(1);
            oper.CloseExcel();
            Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
            Thread.CurrentThread.CurrentCulture = culture;

            // Four rows are expected, the header plus three entries, each with two columns.
            Assert.Equal(4, grid.GetLength(0));
            Assert.Equal(2, grid.GetLength(1));
            Assert.Equal("ID", grid[0, 0]);
            Assert.Equal("1002", grid[2, 0]);
            Assert.Equal("Carol", grid[3, 1]);
        }

        [Fact]
        public void Roster_ComesBackFromRosterDat_AndIsCountedWithoutItsHeader()
        {
            VoteClient.DicRoster = Roster();
            VoteClient.SaveRoster();
            // The roster is cleared so that the values asserted below can only have come from the
            // file.
            VoteClient.DicRoster = null;
            VoteClient.LoadRoster();
            File.Delete(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Roster.dat"));

            Assert.Equal(new[] { "1002", "Bob" }, VoteClient.DicRoster["1002"]);
            // The dictionary has four entries, but the count is 3 because the empty-key header row
            // is not counted.
            Assert.Equal(3, VoteClient.RosterCount);
        }

        [Fact]
        public void RosterWindow_ShowsRows_AndExportShowsTheSameCells()
        {
            VoteClient.DicRoster = Roster();
            Ui.Call(() =>
            {
                var window = new FrmRoster();
                window.Show();
                DataGridView grid = Their.Field<DataGridView>(window, "dgvRoster");
                // The grid shows three data rows, and the header row becomes the column header
                // text.
                Assert.Equal(3, grid.RowCount);
                Assert.Equal("Name", grid.Columns[1].HeaderText);
                Assert.Equal("Carol", grid.Rows[2].Cells[1].Value);

                Their.Field<Button>(window, "btnExport").PerformClick();
                Form shown = Application.OpenForms.Cast<Form>().Last();
                DataGridView cells = shown.Controls.OfType<DataGridView>().Single();
                // The export puts the header back as row 0, giving 4 rows with the last entry in
                // row 3.
                Assert.Equal(4, cells.RowCount);
                Assert.Equal("Name", cells.Rows[0].Cells[1].Value);
                Assert.Equal("Carol", cells.Rows[3].Cells[1].Value);
                shown.Close();
                window.Close();
            });
        }

        private static Dictionary<string, List<string>> Roster()
        {
            return new Dictionary<string, List<string>>
            {
                { "", new List<string> { "ID", "Name" } },
                { "1001", new List<string> { "1001", "Alice" } },
                { "1002", new List<string> { "1002", "Bob" } },
                { "1003", new List<string> { "1003", "Carol" } },
            };
        }
    }
}
