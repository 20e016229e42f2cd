/*
 * Checks GeneralLib helpers. Rounding to a string follows the current culture, a colour set on an
 * Excel range is stored with red in the low byte, and exporting an object array with an empty
 * title still shows the sheet's cells in a grid window.
 */
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GeneralLib;
using Xunit;

namespace NetMeetClient.Tests
{
    public class GeneralLibTests
    {
        [Fact]
        public void Round45String_PadsTheCulturesOwnDecimalPlaces()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // A comma-decimal culture shows whether the separator and the padding to two places
            // come from the current culture. The old culture is restored in finally so later tests
            // are unaffected.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("2,50", ConvertOper.Round45String(2.5, 2));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TextColour_GoesToExcelAsBlueGreenRed()
        {
            var excel = new ExcelOper();
            excel.NewExcel();
            var range = ExcelOper.GetRange(excel.GetSheetByNum(1), 1, 1, 1, 1);
            ExcelOper.SetRangeTextColor(range, Color.FromArgb(255, 0, 0));
            excel.CloseExcel();
            // Red, FromArgb(255, 0, 0), is expected back as 0x0000FF, so red sits in the lowest
            // byte. The mask keeps only the 24 colour bits.
            Assert.Equal(0x0000FF, (int)range.Font.Color & 0xFFFFFF);
        }

        [Fact]
        public void ObjectArrayExport_WithNoTitle_KeepsTheSheetAndItsCells()
        {
            Ui.Call(() =>
            {
                ExcelOper.ExportArrayToExcel(new object[,] { { "ID", "Name" }, { 1001.0, "Alice" } }, "", true);
                Form shown = Application.OpenForms.Cast<Form>().Last();
                // With no title given, the window caption is expected to fall back to the sheet
                // name.
                Assert.Equal("Excel - Sheet1", shown.Text);
                Assert.Equal("Alice", shown.Controls.OfType<DataGridView>().Single().Rows[1].Cells[1].Value);
                shown.Close();
            });
        }
    }
}
