// Stand-in for Microsoft.Office.Interop.Excel: Excel cannot run here, so this assembly holds the
// types and members that GeneralLib's ExcelOper uses. Workbooks and their cells live in memory;
// files are read and written through NPOI; a visible application shows the first sheet's cells
// in a plain window. Formatting members only keep their values, and PDF export (Excel's own
// renderer) is not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate { xlWBATWorksheet = -4167 }
    public enum XlFixedFormatType { xlTypePDF = 0 }
    public enum XlFixedFormatQuality { xlQualityStandard = 0 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlExclusive = 3 }
    public enum XlThemeColor { xlThemeColorLight2 = 4 }
    public enum XlLineStyle { xlContinuous = 1 }
    public enum XlBordersIndex { }
    public enum XlHAlign { xlHAlignLeft = -4131 }
    public enum XlVAlign { }
    public enum Constants { xlBoth = 1, xlAutomatic = -4105 }

    public class Application
    {
        public Application() { Workbooks = new Workbooks(this); }

        public Workbooks Workbooks { get; private set; }
        /// <summary>
        /// Always 16.0 here, whereas Excel reports the version that is installed.
        /// </summary>
        public string Version { get { return "16.0"; } }
        public bool DisplayAlerts { get; set; }
        public Window ActiveWindow { get; } = new Window();

        private bool mVisible;
        /// <summary>Becoming visible shows the first workbook's first sheet, as Excel shows it.</summary>
        public bool Visible
        {
            get { return mVisible; }
            set
            {
                if (value && !mVisible && Workbooks.Count > 0) ShowSheet(Workbooks[1].Worksheets.Sheet(1));
                mVisible = value;
            }
        }

        public void Quit() { Workbooks.Close(); }

        private static void ShowSheet(Worksheet sheet)
        {
            object[,] cells = sheet.UsedRange.Area();
            DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, ReadOnly = true };
            grid.ColumnCount = cells.GetLength(1);
            for (int c = 0; c < grid.ColumnCount; c++) grid.Columns[c].HeaderText = Range.ColumnName(sheet.UsedRange.Column + c);
            for (int r = 0; r < cells.GetLength(0); r++)
            {
                object[] row = new object[cells.GetLength(1)];
                for (int c = 0; c < row.Length; c++) row[c] = cells[r + 1, c + 1];
                grid.Rows.Add(row);
            }
            Form form = new Form { Text = "Excel - " + sheet.Name, Width = 800, Height = 500 };
            form.Controls.Add(grid);
            form.Show();
        }
    }

    public class Window
    {
        public bool FreezePanes { get; set; }
    }

    public class Workbooks
    {
        private readonly List<Workbook> mBooks = new List<Workbook>();
        private readonly Application mApp;
        internal Workbooks(Application app) { mApp = app; }

        public int Count { get { return mBooks.Count; } }
        public Workbook this[int index] { get { return mBooks[index - 1]; } }

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter,
            object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            // Only Filename is used: ReadOnly, Password and the other arguments have no effect,
            // and a missing file throws FileNotFoundException rather than the COM error Excel
            // raises.
            Workbook book = new Workbook(mApp, this);
            using (FileStream file = new FileStream(Filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                book.Load(WorkbookFactory.Create(file));
            mBooks.Add(book);
            return book;
        }

        /// <summary>A template file's path gives a copy of that file; anything else one blank sheet.</summary>
        public Workbook Add(object Template)
        {
            string path = Template as string;
            Workbook book = path != null && File.Exists(path) ? Open(path, null, null, null, null, null, null, null, null, null, null, null, null, null, null) : null;
            if (book != null) return book;
            book = new Workbook(mApp, this);
            book.Worksheets.Add(null, null, 1, null);
            mBooks.Add(book);
            return book;
        }

        public void Close() { mBooks.Clear(); }
        internal void Remove(Workbook book) { mBooks.Remove(book); }
    }

    public class Workbook
    {
        private readonly Workbooks mOwner;
        internal Workbook(Application app, Workbooks owner)
        {
            Application = app;
            mOwner = owner;
            Worksheets = new Sheets(this);
        }

        public Application Application { get; private set; }
        public Sheets Worksheets { get; private set; }
        public Sheets Sheets { get { return Worksheets; } }

        /// <summary>
        /// SaveChanges and Filename are ignored and nothing is written, whereas Excel saves the
        /// workbook when SaveChanges is true.
        /// </summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook) { mOwner.Remove(this); }

        internal void Load(IWorkbook source)
        {
            for (int s = 0; s < source.NumberOfSheets; s++)
            {
                ISheet from = source.GetSheetAt(s);
                Worksheet sheet = Worksheets.Append();
                sheet.Name = from.SheetName;
                foreach (IRow row in from)
                    foreach (ICell cell in row)
                    {
                        // Formula cells keep only their cached result, so the formula is lost and
                        // a later SaveAs writes the value; error and blank cells are dropped.
                        object value = CellValue(cell, cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType);
                        if (value != null) sheet.SetCell(cell.RowIndex + 1, cell.ColumnIndex + 1, value);
                    }
            }
        }

        private static object CellValue(ICell cell, CellType type)
        {
            switch (type)
            {
                case CellType.Numeric: return cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
                default: return null;
            }
        }

        /// <summary>Writes .xls as BIFF8 and any other name as .xlsx.</summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            string path = Filename.ToString();
            // FileFormat and the other arguments are ignored and no formatting is written; Excel
            // takes the format from FileFormat when it is given.
            IWorkbook target = path.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            foreach (Worksheet sheet in Worksheets)
            {
                ISheet to = target.CreateSheet(sheet.Name);
                foreach (KeyValuePair<(int Row, int Column), object> pair in sheet.CellValues)
                {
                    int r = pair.Key.Row - 1;
                    ICell cell = (to.GetRow(r) ?? to.CreateRow(r)).CreateCell(pair.Key.Column - 1);
                    if (pair.Value is double) cell.SetCellValue((double)pair.Value);
                    else if (pair.Value is bool) cell.SetCellValue((bool)pair.Value);
                    else cell.SetCellValue(Convert.ToString(pair.Value));
                }
            }
            using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
                target.Write(file);
        }

        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties,
            object IgnorePrintAreas, object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr)
        {
            throw new NotSupportedException("PDF export needs Excel's renderer, which this stand-in does not have.");
        }
    }

    public class Sheets : IEnumerable
    {
        private readonly List<Worksheet> mSheets = new List<Worksheet>();
        private readonly Workbook mBook;
        internal Sheets(Workbook book) { mBook = book; }

        public int Count { get { return mSheets.Count; } }

        /// <summary>A 1-based number or a sheet's name; an unknown one throws.</summary>
        public object this[object Index] { get { return Sheet(Index); } }

        internal Worksheet Sheet(object index)
        {
            if (index is int) return mSheets[(int)index - 1];
            Worksheet sheet = mSheets.Find(s => s.Name == Convert.ToString(index));
            if (sheet == null) throw new ArgumentException("No sheet named " + index);
            return sheet;
        }

        internal Worksheet Append() { return Insert(mSheets.Count); }

        private Worksheet Insert(int position)
        {
            Worksheet sheet = new Worksheet(mBook.Application);
            int n = mSheets.Count + 1;
            while (mSheets.Exists(s => s.Name == "Sheet" + n)) n++;
            sheet.Name = "Sheet" + n;
            mSheets.Insert(position, sheet);
            return sheet;
        }

        /// <summary>Adds Count sheets (one when missing) after After, else before Before, else first; returns the last added.</summary>
        public object Add(object Before, object After, object Count, object Type)
        {
            // With neither Before nor After the new sheets go first, whereas Excel puts them
            // before the active sheet.
            int position = After is Worksheet ? mSheets.IndexOf((Worksheet)After) + 1
                : Before is Worksheet ? mSheets.IndexOf((Worksheet)Before) : 0;
            int count = Count is int ? (int)Count : 1;
            Worksheet sheet = null;
            for (int i = 0; i < count; i++) sheet = Insert(position + i);
            return sheet;
        }

        public IEnumerator GetEnumerator() { return mSheets.GetEnumerator(); }
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int Row, int Column), object> CellValues = new Dictionary<(int Row, int Column), object>();

        internal Worksheet(Application app)
        {
            Application = app;
            Range = new RangeIndexer(this);
        }

        public string Name { get; set; }
        public Application Application { get; private set; }
        public PageSetup PageSetup { get; } = new PageSetup();
        public RangeIndexer Range { get; private set; }

        /// <summary>All cells of the sheet; Cells[row, column] is one cell, both 1-based.</summary>
        public Range Cells { get { return new Range(this, 1, 1, 1048576, 16384); } }

        /// <summary>The smallest range holding every value; A1 for an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                if (CellValues.Count == 0) return new Range(this, 1, 1, 1, 1);
                int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
                foreach ((int r, int c) in CellValues.Keys)
                {
                    r1 = Math.Min(r1, r); c1 = Math.Min(c1, c); r2 = Math.Max(r2, r); c2 = Math.Max(c2, c);
                }
                return new Range(this, r1, c1, r2, c2);
            }
        }

        internal object GetCell(int row, int col)
        {
            object value;
            CellValues.TryGetValue((row, col), out value);
            return value;
        }

        internal void SetCell(int row, int col, object value)
        {
            // Values are kept as given, so an int or a DateTime comes back from Value2 as the same
            // type, whereas Excel stores numbers as doubles and Value2 returns dates as serial
            // numbers.
            if (value == null || value as string == "") CellValues.Remove((row, col));
            else CellValues[(row, col)] = value;
        }
    }

    public class RangeIndexer
    {
        private readonly Worksheet mSheet;
        internal RangeIndexer(Worksheet sheet) { mSheet = sheet; }

        /// <summary>The range spanning both corner cells.</summary>
        public Range this[object Cell1, object Cell2]
        {
            get
            {
                // Cell1 must be a Range here; an address string such as A1 throws
                // InvalidCastException, whereas Excel accepts it.
                Range a = (Range)Cell1, b = Cell2 as Range ?? a;
                return new Range(mSheet, Math.Min(a.Row, b.Row), Math.Min(a.Column, b.Column),
                    Math.Max(a.LastRow, b.LastRow), Math.Max(a.LastColumn, b.LastColumn));
            }
        }
    }

    public class Range : IEnumerable
    {
        private readonly Worksheet mSheet;
        private readonly int mSplit; // 0 cells, 1 rows, 2 columns when enumerated

        internal Range(Worksheet sheet, int row, int col, int lastRow, int lastCol, int split = 0)
        {
            mSheet = sheet;
            Row = row; Column = col; LastRow = lastRow; LastColumn = lastCol;
            mSplit = split;
        }

        internal int Row { get; private set; }
        internal int Column { get; private set; }
        internal int LastRow { get; private set; }
        internal int LastColumn { get; private set; }

        /// <summary>The cell at a 1-based row and column counted from this range's top-left.</summary>
        public Range this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int r = Row + Convert.ToInt32(RowIndex) - 1, c = Column + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(mSheet, r, c, r, c);
            }
        }

        /// <summary>
        /// One cell gives its value; more give a 1-based [row, column] array. A 2-D array is
        /// written from the top-left cell; any other value goes into every cell.
        /// </summary>
        public object Value2
        {
            get { return Row == LastRow && Column == LastColumn ? mSheet.GetCell(Row, Column) : Area(); }
            set
            {
                Array array = value as Array;
                if (array != null && array.Rank == 2)
                {
                    int lo0 = array.GetLowerBound(0), lo1 = array.GetLowerBound(1);
                    // An array smaller than the range writes only its own cells and leaves the
                    // rest as they were, whereas Excel fills the extra cells with #N/A.
                    int rows = Math.Min(array.GetLength(0), LastRow - Row + 1), cols = Math.Min(array.GetLength(1), LastColumn - Column + 1);
                    for (int r = 0; r < rows; r++)
                        for (int c = 0; c < cols; c++)
                            mSheet.SetCell(Row + r, Column + c, array.GetValue(lo0 + r, lo1 + c));
                    return;
                }
                for (int r = Row; r <= LastRow; r++)
                    for (int c = Column; c <= LastColumn; c++)
                        mSheet.SetCell(r, c, value);
            }
        }

        internal object[,] Area()
        {
            object[,] values = (object[,])Array.CreateInstance(typeof(object),
                new[] { LastRow - Row + 1, LastColumn - Column + 1 }, new[] { 1, 1 });
            for (int r = Row; r <= LastRow; r++)
                for (int c = Column; c <= LastColumn; c++)
                    values[r - Row + 1, c - Column + 1] = mSheet.GetCell(r, c);
            return values;
        }

        internal static string ColumnName(int col)
        {
            string name = "";
            for (; col > 0; col = (col - 1) / 26) name = (char)('A' + (col - 1) % 26) + name;
            return name;
        }

        public Range Cells { get { return this; } }
        public Range Rows { get { return new Range(mSheet, Row, Column, LastRow, LastColumn, 1); } }
        public Range Columns { get { return new Range(mSheet, Row, Column, LastRow, LastColumn, 2); } }

        public IEnumerator GetEnumerator()
        {
            if (mSplit == 1) for (int r = Row; r <= LastRow; r++) yield return new Range(mSheet, r, Column, r, LastColumn);
            else if (mSplit == 2) for (int c = Column; c <= LastColumn; c++) yield return new Range(mSheet, Row, c, LastRow, c);
            else
                for (int r = Row; r <= LastRow; r++)
                    for (int c = Column; c <= LastColumn; c++) yield return new Range(mSheet, r, c, r, c);
        }

        // Formatting: values are kept only.
        public Font Font { get; } = new Font();
        /// <summary>
        /// Each Range object holds its own formatting values, so what is set through one is not
        /// seen through another Range on the same cells, unlike Excel, where formatting belongs to
        /// the cells.
        /// </summary>
        public Interior Interior { get; } = new Interior();
        public Borders Borders { get; } = new Borders();
        public double ColumnWidth { get; set; } = 8.43;
        public object WrapText { get; set; }
        public object HorizontalAlignment { get; set; }
        public object VerticalAlignment { get; set; }
        public object NumberFormatLocal { get; set; }
        public object AutoFit() { return true; }
        /// <summary>
        /// Nothing is merged here, so the cells stay separate and keep their own values.
        /// </summary>
        public object Merge(object Across) { return null; }
        public object Select() { return true; }
    }

    public class Font
    {
        public object Name { get; set; }
        public object Bold { get; set; }
        public object Color { get; set; }
    }

    public class Interior
    {
        public object Pattern { get; set; }
        public object PatternColorIndex { get; set; }
        public object ThemeColor { get; set; }
        public object TintAndShade { get; set; }
        public object Color { get; set; }
    }

    public class Border
    {
        public object LineStyle { get; set; }
    }

    public class Borders
    {
        private readonly Dictionary<XlBordersIndex, Border> mBorders = new Dictionary<XlBordersIndex, Border>();
        public object LineStyle { get; set; }

        public Border this[XlBordersIndex Index]
        {
            get
            {
                if (!mBorders.ContainsKey(Index)) mBorders[Index] = new Border();
                return mBorders[Index];
            }
        }
    }

    public class PageSetup
    {
        public bool PrintGridlines { get; set; }
    }
}
