/*
 * Drives Excel through COM automation. The constructor switches the calling thread's culture to
 * en-US and starts Excel. OpenExcel or NewExcel must then set the shared fields app, wbs and wb
 * before any instance method that reads wb. Instance helpers pick a sheet by number or name, write
 * or read 2D arrays through a range's Value2, and style ranges, while static helpers do the same
 * on a worksheet or range the caller already holds. A session ends through SaveExcel, CloseExcel
 * or ShowExcel(true), which drop the COM references and put back the culture when run on the
 * thread that changed it. Most methods log failures through SystemLog and return false, zero or
 * null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
// Excel 帮助类

namespace GeneralLib
{
    /// <summary>
    /// Excel操作
    /// </summary>
    public class ExcelOper
    {
        /// <summary>
        /// 当前操作Excel的文件名
        /// </summary>
        private string _FileName;
        /// <summary>
        /// Excel文件的存储路径及文件名称或文件流
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
            set { _FileName = value; }
        }
        /// <summary>
        /// Excel 对象
        /// </summary>
        public Excel.Application app;
        /// <summary>
        /// Excel对象
        /// </summary>
        private Excel.Workbooks wbs;
        /// <summary>
        /// Excel对象
        /// </summary>
        public Excel.Workbook wb;
        /// <summary>
        /// Excel工作表
        /// </summary>
        private Excel.Worksheet ws;
        //为解决Excel.dll包的调用错误，把当前系统Culture暂时改为en-US
        /// <summary>
        /// 保存原始CultureInfo
        /// </summary>
        private System.Globalization.CultureInfo originalCultureInfo = null;
        /// <summary>
        /// 改了Culture的线程
        /// </summary>
        private System.Threading.Thread cultureThread = null;


        /// <summary>
        /// 构造函数
        /// </summary>
        public ExcelOper()
        {
            //为解决Excel.dll包的调用错误，把当前系统Culture暂时改为en-US
            SetCurrentCultureAsENU();

            try
            {
                // Starts the Excel application. If Excel is missing the error is logged and app
                // stays null, so any later call fails.
                app = new Excel.Application();
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, false, "");
            }
        }

        /// <summary>
        /// 析构函数
        /// </summary>
        ~ExcelOper()
        {
            // The finalizer runs on the finalizer thread, so this leaves that thread as it is; the
            // changed thread gets its culture back in CloseExcel, SaveExcel and ShowExcel(true).
            RestoreCurrentCulture();
        }


        // Excel相关操作

        /// <summary>
        /// 将当前系统Culture暂时改为en-US (For Excel DLL used)
        /// </summary>
        private void SetCurrentCultureAsENU()
        {
            // Both the culture and the thread are recorded so that RestoreCurrentCulture can put
            // the culture back only on this same thread.
            originalCultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
            cultureThread = System.Threading.Thread.CurrentThread;
            // change current Culture
            System.Threading.Thread.CurrentThread.CurrentCulture
                = new System.Globalization.CultureInfo("en-US");
        }

        //恢复当前系统Culture
        private void RestoreCurrentCulture()
        {
            // Culture is per thread, so setting it from any other thread, such as the finalizer's,
            // would change that thread instead; the check makes the call do nothing there.
            // Repeated calls on the right thread just assign the same saved culture again.
            if (cultureThread != System.Threading.Thread.CurrentThread) return;
            System.Threading.Thread.CurrentThread.CurrentCulture = originalCultureInfo;
        }

        /// <summary>
        /// 按照给编号设置取工作表
        /// </summary>
        /// <param name="SheetNum">数字</param>
        /// <returns></returns>
        public Excel.Worksheet GetSheetByNum(int SheetNum)
        {
            // Worksheet indexes are 1-based. When SheetNum is past the count, the gap is filled
            // after the last sheet: with 1 sheet and SheetNum 3, it adds 3 - 1 = 2 sheets after
            // sheet 1, so index 3 exists. The chosen sheet is also kept in ws.
            if (wb.Worksheets.Count < SheetNum)
            {
                // Excel默认必须要有一个工作表,这里多增加
                wb.Worksheets.Add(System.Type.Missing, wb.Worksheets[wb.Worksheets.Count],
                    SheetNum - wb.Worksheets.Count, Excel.XlWBATemplate.xlWBATWorksheet);
            }
            // There is no catch here, so a null wb or an index the collection rejects throws to
            // the caller; most callers catch and log it.
            ws = (Excel.Worksheet)wb.Worksheets[SheetNum];
            return ws;
        }

        /// <summary>
        /// 按照给出的工作表名取工作表
        /// </summary>
        /// <param name="SheetName"></param>
        /// <returns></returns>
        public Excel.Worksheet GetSheetByName(string SheetName)
        {
            Excel.Worksheet sheet = null;
            // Indexing Worksheets by a name that does not exist throws. The empty catch turns
            // that, and any other failure, into a null return that callers test for.
            try
            {
                sheet = (Excel.Worksheet)wb.Worksheets[SheetName];
            }
            catch { }
            return sheet;
        }

        /// <summary>
        /// 增加工作表
        /// </summary>
        /// <param name="SheetName"></param>
        /// <returns></returns>
        private Excel.Worksheet AddSheetByName(string SheetName)
        {
            // Add with every argument missing inserts one new worksheet before the active sheet.
            // The name is set afterwards, and a duplicate or invalid name throws to the caller
            // because there is no catch.
            Excel.Worksheet sheet = (Excel.Worksheet)wb.Worksheets.Add(System.Type.Missing,
                System.Type.Missing, System.Type.Missing, System.Type.Missing);
            sheet.Name = SheetName;
            return sheet;
        }

        /// <summary>
        /// 打开Excel文件
        /// </summary>
        /// <param name="path">文件名</param>
        /// <returns>操作是否成功</returns>
        public bool OpenExcel(string path)
        {
            try
            {
                // Open is retried in a loop until wb is set or about 5 seconds pass, with DoEvents
                // pumping the UI message queue between tries. If a workbook is already held in wb,
                // the loop is skipped, and the method records path as FileName and reports true
                // for that workbook.
                wbs = app.Workbooks;
                var myTimer = System.Diagnostics.Stopwatch.StartNew();
                while (wb == null)
                {
                    try
                    {
                        wb = wbs.Open(path, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                            Type.Missing, Type.Missing, Type.Missing
                            );
                    }
                    catch { }
                    // The timeout is checked after each attempt, so at least one Open is always
                    // tried.
                    if (myTimer.ElapsedMilliseconds > 5 * 1000) break;
                    System.Windows.Forms.Application.DoEvents();
                }
                // FileName is set even when opening timed out, so only the return value tells
                // whether wb is usable.
                FileName = path;
                return (wb != null);
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
                return false;
            }
        }

        /// <summary>
        /// 打开Excel文件
        /// </summary>
        /// <param name="path">文件对次给位置及名称</param>
        /// <param name="version">Excel的版本</param>
        /// <returns>操作是否成功</returns>
        public bool OpenExcel(string path, out string version)
        {
            // version stays empty when no workbook opened. Otherwise it is the running Excel's
            // version string from app.Version, not the file's format.
            version = "";
            bool result = false;
            try
            {
                result = OpenExcel(path);
                if (wb != null) version = app.Version;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
            return result;
        }

        /// <summary>
        /// 新建Excel文件
        /// </summary>
        /// <returns>操作是否成功</returns>
        public bool NewExcel()
        {
            try
            {
                wbs = app.Workbooks;
                // xlWBATWorksheet creates a workbook with a single worksheet, so sheet 1 exists
                // and GetSheetByNum(1) needs no insert. FileName is left unchanged here.
                wb = wbs.Add(Excel.XlWBATemplate.xlWBATWorksheet);
                return true;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
                return false;
            }
        }

        /// <summary>
        /// 新建Excel文件
        /// </summary>
        /// <param name="path">文件对次给位置及名称</param>
        /// <returns>操作是否成功</returns>
        public bool NewExcel(string path)
        {
            try
            {
                wbs = app.Workbooks;
                // Workbooks.Add with a path uses that file as a template, so the new workbook is a
                // copy. FileName still records path, and that is where SaveAs writes.
                wb = wbs.Add(path);
                FileName = path;
                return true;
            }
            catch (Exception e)
            {
                SystemLog.WriterLog(e, "");
                return false;
            }
        }

        /// <summary>
        /// Picks the file extension from Excel's version. The string ConvertOper.DoNumberString
        /// returns for app.Version is parsed as a double: a value of 12 or above gives xlsx, and
        /// anything lower gives xls. Any failure, including a null app, is logged and falls back to
        /// xls.
        /// </summary>
        public string ExtName
        {
            get
            {
                try
                {
                    return Convert.ToDouble(ConvertOper.DoNumberString(app.Version)) >= 12 ? "xlsx" : "xls";                    
                }
                catch(Exception ex)
                {
                    SystemLog.WriterLog(ex, false, "");
                    return "xls";
                }
            }
        }

        /// <summary>
        /// 显示Excel文件
        /// </summary>
        /// <param name="isFreeObj"></param>
        public void ShowExcel(bool isFreeObj)
        {
            // Making Excel visible hands the workbook to the user. With isFreeObj true, the
            // wrapper drops its COM references without closing anything, so Excel keeps running,
            // and the culture is restored. After that, instance methods that use app or wb fail
            // until a new instance is made.
            app.Visible = true;
            if (!isFreeObj) return;
            wb = null;
            wbs = null;
            app = null;
            RestoreCurrentCulture();
        }


        /// <summary>
        /// 保存Excel文件
        /// </summary>
        /// <param name="fileSave">保存文件名</param>
        /// <param name="PrintGridlines">PDF打印时带有网格线</param>
        public void SaveExcel(string fileSave, bool PrintGridlines = true)
        {
            try
            {
                //先删除旧文件再保存
                System.IO.File.Delete(fileSave);
                // The last four characters choose the format. A name ending in .pdf in any case,
                // such as Report.PDF, is exported as PDF; anything else goes to SaveAs with no
                // file format given. A name shorter than four characters makes Substring throw,
                // which lands in the catch.
                if (fileSave.Substring(fileSave.Length - 4).ToLower() == ".pdf")
                {
                    foreach (Excel.Worksheet sheet in wb.Worksheets)
                    {
                        // Gridline printing is set on every worksheet because the PDF export
                        // renders the print layout, and that layout only shows gridlines when
                        // PageSetup asks for them.
                        sheet.PageSetup.PrintGridlines = PrintGridlines;
                    }
                    //另存为PDF
                    wb.ExportAsFixedFormat(Excel.XlFixedFormatType.xlTypePDF,
                        fileSave, Excel.XlFixedFormatQuality.xlQualityStandard,
                        true, false, Type.Missing, Type.Missing,
                        Type.Missing, Type.Missing);
                }
                else
                {
                    // The two false arguments fill ReadOnlyRecommended and CreateBackup, and
                    // xlNoChange keeps the current access mode.
                    wb.SaveAs(fileSave,
                        Missing.Value, Missing.Value, Missing.Value,
                        false, false, Excel.XlSaveAsAccessMode.xlNoChange,
                        Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                        Missing.Value);
                }

                // Excel is quit right after saving, and WaitExcelClose then polls for up to 3
                // seconds until its workbooks are gone. The session ends here, so no CloseExcel
                // call is needed afterwards.
                app.Quit();
                WaitExcelClose(3000);
            }
            catch
            {
                // On any failure, Excel is shown so the workbook stays open for the user. Either
                // way, the references are dropped below and this object can do no further work.
                app.Visible = true;
            }
            wb = null;
            wbs = null;
            app = null;
            RestoreCurrentCulture();
        }
        /// <summary>
        /// 等待指定毫秒，直到Excel程序完全退出
        /// </summary>
        /// <param name="msOutTime">超时时间(毫秒)</param>
        public void WaitExcelClose(int msOutTime)
        {
            // DoEvents runs between checks, and the do-while runs its body once before reading
            // Workbooks.Count. The loop ends when the count reaches zero or when msOutTime
            // milliseconds have passed.
            var myTimer = System.Diagnostics.Stopwatch.StartNew();
            do
            {
                System.Windows.Forms.Application.DoEvents();
                if (myTimer.ElapsedMilliseconds >= msOutTime) break;
            } while (app.Workbooks.Count > 0);
        }


        /// <summary>
        /// 关闭Excel文件
        /// </summary>
        public void CloseExcel()
        {
            try
            {
                // The workbook is closed first, then the collection, then the application, and
                // only then are the fields nulled. Close with missing arguments leaves the
                // save-changes choice to Excel. GC.Collect lets the runtime release the COM
                // wrappers so the Excel process can exit.
                wb.Close(Type.Missing, Type.Missing, Type.Missing);
                wbs.Close();
                app.Quit();
                wb = null;
                wbs = null;
                app = null;
                GC.Collect();
            }
            catch (Exception ex)
            {
                // If any step throws, the later fields keep their values, so app may still hold a
                // running Excel. The culture is restored either way.
                SystemLog.WriterLog(ex, "");
            }
            RestoreCurrentCulture();
        }


        /// <summary>
        /// 另存为
        /// </summary>
        /// <returns></returns>
        public bool SaveAs()
        {
            try
            {
                // With alerts off, SaveAs overwrites an existing file at FileName without asking.
                // The setting belongs to the application and stays off for the rest of the
                // session.
                wb.Application.DisplayAlerts = false;
                wb.SaveAs(this.FileName, Type.Missing, Type.Missing, Type.Missing,
                    Type.Missing, Type.Missing,
                    Excel.XlSaveAsAccessMode.xlExclusive, Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                return true;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
                return false;
            }
        }

        /// <summary>
        /// 数据存放到Excel工作表中
        /// </summary>
        /// <param name="dataArray"></param>
        /// <param name="sheetNum"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public bool ExportToSheetByArraySheetNum(string[,] dataArray, int sheetNum, int x, int y)
        {
            try
            {
                Excel.Worksheet oSheet = GetSheetByNum(sheetNum);
                // GetUpperBound gives the highest index, not the length. For a 0-based 3x2 array,
                // iSizeX is 2 and iSizeY is 1, so with x=1 and y=1 the target is rows 1..3 and
                // columns 1..2, the array's exact shape; x is the row and y the column.
                int iSizeX = dataArray.GetUpperBound(0);
                int iSizeY = dataArray.GetUpperBound(1);
                // Assigning Value2 writes the whole block in one COM call. The same range is then
                // built again for SetFontName, which applies FontNameTrySet when it is set.
                oSheet.Range[oSheet.Cells[x, y], oSheet.Cells[iSizeX + x, iSizeY + y]].Value2 = dataArray;
                SetFontName(oSheet.Range[oSheet.Cells[x, y], oSheet.Cells[iSizeX + x, iSizeY + y]]);
                return true;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
                return false;
            }
        }

        /// <summary>
        /// 数据存放到Excel工作表中
        /// </summary>
        /// <param name="dataArray"></param>
        /// <param name="sheetNum"></param>
        /// <param name="sheetName"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public bool ExportToSheetByArraySheetNum(string[,] dataArray, int sheetNum, string sheetName, int x, int y)
        {
            try
            {
                Excel.Worksheet oSheet = GetSheetByNum(sheetNum);
                // A null or empty sheetName keeps the current name. A name Excel rejects throws
                // here, so the method returns false before writing any data.
                if (!string.IsNullOrEmpty(sheetName)) oSheet.Name = sheetName;
                int iSizeX = dataArray.GetUpperBound(0);
                int iSizeY = dataArray.GetUpperBound(1);
                oSheet.Range[oSheet.Cells[x, y], oSheet.Cells[iSizeX + x, iSizeY + y]].Value2 = dataArray;
                //重设字体
                SetFontName(oSheet.Range[oSheet.Cells[x, y], oSheet.Cells[iSizeX + x, iSizeY + y]]);
                return true;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
                return false;
            }
        }

        /// <summary>
        /// 从Excel工作表中读取数据
        /// </summary>
        /// <param name="sheetNum"></param>
        public string[,] ImportToSheetBySheetNum(int sheetNum)
        {
            string[,] dataArray = null;
            try
            {
                Excel.Worksheet oSheet = GetSheetByNum(sheetNum);
                // UsedRange starts at the first used cell, not at A1, so data that begins at C3
                // lands at [0,0] of the result.
                Object[,] varr = UsedRangeValue2(oSheet);
                // A sheet with nothing in it yields null, and the method then returns null rather
                // than an empty array.
                if (varr != null)
                {
                    int iLoX = varr.GetLowerBound(0);
                    int iLoY = varr.GetLowerBound(1);
                    int iUpX = varr.GetUpperBound(0);
                    int iUpY = varr.GetUpperBound(1);
                    // Value2's array is 1-based, so the bounds are subtracted to make the result
                    // 0-based: bounds 1..4 and 1..3 give a 4x3 string array. Convert.ToString
                    // turns an empty cell's null into an empty string and writes numbers in the
                    // current culture, which the constructor set to en-US.
                    dataArray = new string[iUpX - iLoX + 1, iUpY - iLoY + 1];
                    for (int rowid = iLoX; rowid <= iUpX; rowid++)
                    {
                        for (int colid = iLoY; colid <= iUpY; colid++)
                        {
                            dataArray[rowid - iLoX, colid - iLoY] = Convert.ToString(varr[rowid, colid]);
                        }
                    }
                }
                return dataArray;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
                // On failure, dataArray may be null or partly filled, and it is returned as it is.
                return dataArray;
            }
        }

        /// <summary>
        /// 工作表UsedRange的Value2: a single used cell gives its value alone, which is put in a
        /// one-cell array based at 1 as Value2's arrays are; an empty sheet gives null.
        /// </summary>
        private static Object[,] UsedRangeValue2(Excel.Worksheet oSheet)
        {
            Object value2 = oSheet.UsedRange.Value2;
            Object[,] varr = value2 as Object[,];
            if (varr == null && value2 != null)
            {
                // Array.CreateInstance with lower bounds of 1 builds the same non-zero-based shape
                // that callers read through GetLowerBound and, in GetColList, through a fixed row
                // 1.
                varr = (Object[,])Array.CreateInstance(typeof(Object), new[] { 1, 1 }, new[] { 1, 1 });
                varr[1, 1] = value2;
            }
            return varr;
        }

        /// <summary>
        /// 获取Excel指定（两个坐标）范围区域的range
        /// </summary>
        /// <param name="oSheet">工作表</param>
        /// <param name="startX">起始坐标X</param>
        /// <param name="startY">起始坐标Y</param>
        /// <param name="endX">结束坐标X</param>
        /// <param name="endY">结束坐标Y</param>
        /// <returns>返回range</returns>
        static public Excel.Range GetRange(Excel.Worksheet oSheet, int startX, int startY, int endX, int endY)
        {
            // Cells takes the row first and then the column, so startX and endX are rows and
            // startY and endY are columns. A range built from two cells spans both, whichever
            // corner comes first.
            return oSheet.Range[oSheet.Cells[startX, startY], oSheet.Cells[endX, endY]];
        }


        /// <summary>
        /// color is read as a packed ARGB int, and its red and blue bytes are swapped into the BGR
        /// order Excel uses. For example, red 0xFF0000 becomes a Color with B=255, whose low bytes
        /// 0x0000FF Excel reads as red.
        /// </summary>
        static public void SetRangeColor(Excel.Range oRange, int color)
        {
            System.Drawing.Color c1 = System.Drawing.Color.FromArgb(color);
            oRange.Interior.Color = System.Drawing.Color.FromArgb(c1.B, c1.G, c1.R).ToArgb();
        }

        static public void SetRangeTextColor(Excel.Range oRange, System.Drawing.Color color)
        {
            // Same red/blue swap as SetRangeFontColor, to the BGR layout Excel expects.
            oRange.Font.Color = System.Drawing.Color.FromArgb(color.B, color.G, color.R).ToArgb();
        }

        /// <summary>
        /// An empty fontName keeps the current font, but Bold is always assigned, so a call with
        /// the defaults clears bold. A null fontName throws on Length.
        /// </summary>
        static public void SetRangeTextFont(Excel.Range oRange, string fontName = "", bool fontBold = false)
        {
            if (fontName.Length > 0) oRange.Font.Name = fontName;  //"Microsoft YaHei"
            oRange.Font.Bold = fontBold;
        }

        /// <summary>
        /// Only the edge named by bordersIndex, such as the bottom edge or the inside verticals,
        /// gets the given style.
        /// </summary>
        static public void SetBorderLine(Excel.Range oRange, Excel.XlLineStyle lineStyle,
            Excel.XlBordersIndex bordersIndex)
        {
            oRange.Borders[bordersIndex].LineStyle = lineStyle;
        }

        static public void SetBorderLine(Excel.Range oRange, Excel.XlBordersIndex bordersIndex)
        {
            oRange.Borders[bordersIndex].LineStyle = Excel.XlLineStyle.xlContinuous;
        }

        /// <summary>
        /// Borders with no index sets the continuous style on every border of the range, inside
        /// lines included.
        /// </summary>
        static public void SetBorderLine(Excel.Range oRange)
        {
            oRange.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
        }

        /// <summary>
        /// The format string passes through ConvertOper.DoNumberString and then goes to
        /// NumberFormatLocal, which reads format codes in the user's locale rather than the en-US
        /// codes. Failures are logged, not thrown.
        /// </summary>
        static public void SetRangeFormat(Excel.Range oRange, string sFormat)
        {
            try
            {
                sFormat = ConvertOper.DoNumberString(sFormat);
                oRange.NumberFormatLocal = sFormat;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, false, "");
            }
        }

        /// <summary>
        /// 关闭合并单元格时的提示(Merge前先调用这个)
        /// </summary>
        /// <param name="oSheet"></param>
        static public void CloseMergeDisplayAlerts(Excel.Worksheet oSheet)
        {
            // DisplayAlerts belongs to the whole Excel application, so this silences every later
            // alert in the session, not just those for this sheet.
            oSheet.Application.DisplayAlerts = false;
        }

        /// <summary>
        /// 合并单元格
        /// </summary>
        /// <param name="oRange"></param>
        static public void MergeCells(Excel.Range oRange, Excel.XlHAlign horizontalAlignment = Excel.XlHAlign.xlHAlignLeft)
        {
            // Merge(false) makes one merged cell of the whole range instead of one per row, and
            // Excel keeps only the upper-left value.
            oRange.Merge(false);
            oRange.HorizontalAlignment = horizontalAlignment;
        }

        /// <summary>
        /// 合并单元格
        /// </summary>
        /// <param name="oRange"></param>
        /// <param name="hAlign"></param>
        static public void MergeCells(Excel.Range oRange, Excel.XlHAlign hAlign, Excel.XlVAlign vAlign)
        {
            oRange.Merge(false);
            oRange.HorizontalAlignment = hAlign;
            oRange.VerticalAlignment = vAlign;
        }

        /// <summary>
        /// 在Excel中设置自动适应列宽&行高
        /// </summary>
        /// <param name="oSheet">工作表</param>
        /// <param name="autoFitCols">是否列宽</param>
        /// <param name="autoFitRows">是否自动行高</param>
        static public void SetAutoFit(Excel.Worksheet oSheet, bool autoFitCols, bool autoFitRows)
        {
            try
            {
                if (autoFitCols)
                {
                    // Columns are first set to 50 and then autofitted, and any column still wider
                    // than 60 is capped at 60. A column fitted to 85 ends at 60, while one fitted
                    // to 12 stays at 12.
                    oSheet.UsedRange.ColumnWidth = 50;
                    oSheet.UsedRange.Columns.AutoFit();
                    foreach (var col in oSheet.UsedRange.Columns)
                    {
                        var c = col as Excel.Range;
                        if (c.ColumnWidth > 60) c.ColumnWidth = 60;
                    }
                }
                if (autoFitRows)
                {
                    // WrapText is turned on before the rows are autofitted, so text in capped
                    // columns wraps and the rows grow to show it.
                    oSheet.UsedRange.Rows.WrapText = true;
                    oSheet.UsedRange.Rows.AutoFit();
                }
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
        }

        /// <summary>
        /// 将数组数据存放到Excel工作表中
        /// </summary>
        /// <param name="oSheet"></param>
        /// <param name="dataArray"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        static public int ExportArrayToSheet(Excel.Worksheet oSheet, Object[,] dataArray, int x, int y)
        {
            int iResult = 0;
            try
            {
                int iSizeX = dataArray.GetUpperBound(0);
                int iSizeY = dataArray.GetUpperBound(1);
                oSheet.Range[oSheet.Cells[x, y], oSheet.Cells[iSizeX + x, iSizeY + y]].Value2 = dataArray;
                SetFontName(oSheet.Range[oSheet.Cells[x, y], oSheet.Cells[iSizeX + x, iSizeY + y]]);
                // Returns the sheet row of the last written row. A 0-based 5-row array placed at
                // x=3 returns 4 + 3 = 7, and any failure returns 0.
                iResult = iSizeX + x;
            }

            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
            return iResult;
        }

        /// <summary>
        /// 将数组数据存放到Excel工作表中
        /// </summary>
        /// <param name="oSheet"></param>
        /// <param name="lstTable"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        static public int ExportArrayToSheet(Excel.Worksheet oSheet, List<List<object>> lstTable, int x, int y)
        {
            int iResult = 0;
            Object[,] objData = ListToArrayTable(lstTable);
            // Ragged rows are padded into a rectangle first. A null or empty list gives null, so
            // nothing is written and 0 is returned.
            if (objData != null) iResult = ExportArrayToSheet(oSheet, objData, x, y);

            return iResult;
        }

        /// <summary>
        /// Returns the length of the widest row, or 0 for an empty list. A null row throws to the
        /// caller.
        /// </summary>
        static public int GetListTableMaxCols(List<List<object>> lstTable)
        {
            int rs = lstTable.Count;
            int cs = 0;
            for (int iRow = 0; iRow < rs; iRow++)
            {
                if (cs < lstTable[iRow].Count) cs = lstTable[iRow].Count;
            }
            return cs;
        }

        /// <summary>
        /// Copies into a 0-based array of rows by widest row, and cells past the end of a shorter
        /// row stay null, which Excel writes as blank. For rows of lengths 2 and 3, the result is
        /// 2x3 with [0,2] null. A null row throws inside the try, is logged, and null is returned.
        /// </summary>
        static public Object[,] ListToArrayTable(List<List<object>> lstTable)
        {
            object[,] objData = null;
            try
            {
                if (lstTable != null)
                {
                    int rs = lstTable.Count;
                    int cs = 0;
                    for (int iRow = 0; iRow < rs; iRow++)
                    {
                        if (cs < lstTable[iRow].Count) cs = lstTable[iRow].Count;
                    }
                    if (rs > 0 && cs > 0)
                    {
                        objData = new object[rs, cs];
                        for (int iRow = 0; iRow < rs; iRow++)
                        {
                            for (int iCol = 0; iCol < cs; iCol++)
                            {
                                if (iCol < lstTable[iRow].Count) objData[iRow, iCol] = lstTable[iRow][iCol];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
            return objData;
        }


        /// <summary>
        ///     冻结工作表
        /// </summary>
        /// <param name="oSheet">工作表</param>
        /// <param name="x">行</param>
        /// <param name="y">列</param>
        static public void FreezeSheet(Excel.Worksheet oSheet, int x, int y)
        {
            // FreezePanes freezes everything above and to the left of the active cell, so the cell
            // is selected first. With x=2 and y=2, row 1 and column A stay in view. The freeze
            // goes to the application's active window.
            var oRange = oSheet.Range[oSheet.Cells[x, y], oSheet.Cells[x, y]];
            oRange.Select();
            oSheet.Application.ActiveWindow.FreezePanes = true;
        }

        /// <summary>
        /// 设置单元格backgroundcolor
        /// </summary>
        /// <param name="sheetNum"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="endX"></param>
        /// <param name="endY"></param>
        /// <param name="colorIndex"></param>
        public void SetRangeBackground(int sheetNum, int startX, int startY, int endX, int endY, int colorIndex)
        {
            try
            {
                var oSheet = GetSheetByNum(sheetNum);
                // Each property is set on a freshly built range. The cells get a patterned
                // interior with a theme colour and tint, and bold text.
                oSheet.Range[oSheet.Cells[startX, startY], oSheet.Cells[endX, endY]].Interior.Pattern = Excel.Constants.xlBoth;
                oSheet.Range[oSheet.Cells[startX, startY], oSheet.Cells[endX, endY]].Interior.PatternColorIndex = Excel.Constants.xlAutomatic;
                oSheet.Range[oSheet.Cells[startX, startY], oSheet.Cells[endX, endY]].Interior.ThemeColor = Excel.XlThemeColor.xlThemeColorLight2;
                oSheet.Range[oSheet.Cells[startX, startY], oSheet.Cells[endX, endY]].Interior.TintAndShade = 0.599993896298105;
                oSheet.Range[oSheet.Cells[startX, startY], oSheet.Cells[endX, endY]].Font.Bold = true;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
        }

        public void SetBorderLine(int sheetNum, int startX, int startY, int endX, int endY)
        {
            try
            {
                var oSheet = GetSheetByNum(sheetNum);
                // The column and row autofit below applies to the whole used range, not just the
                // bordered area.
                oSheet.Range[oSheet.Cells[startX, startY], oSheet.Cells[endX, endY]].Cells.Borders.LineStyle = Excel.XlLineStyle.xlContinuous;
                oSheet.UsedRange.ColumnWidth = 50;
                oSheet.UsedRange.Columns.AutoFit();
                oSheet.UsedRange.Rows.AutoFit();
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
        }

        /// <summary>
        /// 合并单元格
        /// </summary>
        /// <param name="sheetNum"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="endX"></param>
        /// <param name="endY"></param>
        /// <returns></returns>
        public bool MergeCells(int sheetNum, int startX, int startY, int endX, int endY)
        {
            try
            {
                var oSheet = GetSheetByNum(sheetNum);
                // Alerts are turned off for the whole application before the merge, and they stay
                // off afterwards.
                oSheet.Application.DisplayAlerts = false;
                oSheet.Range[oSheet.Cells[startX, startY], oSheet.Cells[endX, endY]].Merge(false);
                return true;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
                return false;
            }
        }


        public void SetFontColor(int sheetNum, int X, int Y, int Color)
        {
            try
            {
                var oSheet = GetSheetByNum(sheetNum);
                // Color is written unchanged, so it must already be in Excel's BGR order.
                // SetRangeFontColor, by contrast, swaps red and blue itself.
                oSheet.Range[oSheet.Cells[X, Y], oSheet.Cells[X, Y]].Font.Color = Color;
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
        }


        static public void SetRangeFontColor(Excel.Range oRange, int color)
        {
            System.Drawing.Color c1 = System.Drawing.Color.FromArgb(color);
            oRange.Font.Color = System.Drawing.Color.FromArgb(c1.B, c1.G, c1.R).ToArgb();
        }

        /// <summary>
        /// Excel文件所有工作表的列表
        /// </summary>
        /// <returns></returns>
        public string[] ExcelSheetList()
        {
            // The array is sized from Sheets.Count and filled in tab order. wb must be set, since
            // nothing here catches.
            int iCounter = wb.Sheets.Count;
            string[] strList = new string[iCounter];
            int i = 0;
            foreach (Excel.Worksheet dosheet in wb.Sheets)
            {
                strList[i] = dosheet.Name;
                i++;
            }
            return strList;
        }
        /// <summary>
        /// 查询工作表中的列数
        /// </summary>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        public string[] GetColList(string sheetName)
        {
            string[] dataArray = null;

            // GetSheetByName returns null for an unknown name, and then null is returned.
            var oSheet = GetSheetByName(sheetName);
            if (oSheet == null) return dataArray;
            Object[,] varr = UsedRangeValue2(oSheet);
            if (varr != null)
            {
                int iLoX = varr.GetLowerBound(0);
                int iLoY = varr.GetLowerBound(1);
                int iUpX = varr.GetUpperBound(0);
                int iUpY = varr.GetUpperBound(1);
                // Only the first used row is read, as column headers, and varr[1, colid] relies on
                // Value2's 1-based bounds. A used row starting with Name and Age gives
                // {"Name","Age"}, one 0-based entry per used column.
                dataArray = new string[iUpY - iLoY + 1];
                for (int colid = iLoY; colid <= iUpY; colid++)
                {
                    dataArray[colid - 1] = Convert.ToString(varr[1, colid]);
                }
            }
            return dataArray;
        }

        /// <summary>
        /// 数据存放到Excel工作表中,直接生成Excel且仅且一个工作表
        /// </summary>
        /// <param name="aryTable">二维数据表</param>
        /// <param name="title"></param>
        static public void ExportArrayToExcel(string[,] aryTable, string title = "")
        {
            try
            {
                // Runs a whole session: a new one-sheet workbook, data at A1 on a sheet named
                // after title when title is not empty, borders over the data, and then Excel shown
                // and released. The caller gets no handle back. For a 3x4 array, the border covers
                // rows 1..3 and columns 1..4.
                ExcelOper excel = new ExcelOper();
                excel.NewExcel();
                if (aryTable != null)
                {
                    excel.ExportToSheetByArraySheetNum(aryTable, 1, title, 1, 1);
                    excel.SetBorderLine(1, 1, 1, aryTable.GetUpperBound(0) + 1, aryTable.GetUpperBound(1) + 1);
                }
                excel.ShowExcel(true);
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
        }

        /// <summary>
        /// 数据存放到Excel工作表中
        /// </summary>
        /// <param name="dataArray">对象数组</param>
        /// <param name="sheetNum">工作表编号</param>
        /// <param name="sheetName">工作表名</param>
        /// <param name="x">坐标x</param>
        /// <param name="y">坐标y</param>
        /// <returns>操作是否成功</returns>
        public bool ExportToSheetByArraySheetNum(object[,] dataArray, int sheetNum, string sheetName, int x, int y)
        {
            try
            {
                Excel.Worksheet oSheet = GetSheetByNum(sheetNum);
                // As in the string overload, a null or empty sheetName keeps the sheet's name.
                if (!string.IsNullOrEmpty(sheetName)) oSheet.Name = sheetName;
                int iSizeX = dataArray.GetUpperBound(0);
                int iSizeY = dataArray.GetUpperBound(1);
                oSheet.Range[oSheet.Cells[x, y], oSheet.Cells[iSizeX + x, iSizeY + y]].Value2 = dataArray;
                SetFontName(oSheet.Range[oSheet.Cells[x, y], oSheet.Cells[iSizeX + x, iSizeY + y]]);
                return true;
            }
            catch (Exception e)
            {
                SystemLog.WriterLog(e, "");
                return false;
            }
        }

        /// <summary>
        /// 将对象数组导入到Excel中
        /// </summary>
        /// <param name="aryTable">二维数组表</param>
        /// <param name="title">文字标题</param>
        /// <param name="setBorder">设置为边框style</param>
        static public void ExportArrayToExcel(object[,] aryTable, string title, bool setBorder)
        {
            try
            {
                // Runs the same session as the string overload, but the border is drawn only when
                // setBorder is true.
                ExcelOper excel = new ExcelOper();
                excel.NewExcel();
                if (aryTable != null)
                {
                    excel.ExportToSheetByArraySheetNum(aryTable, 1, title, 1, 1);
                    if (setBorder) excel.SetBorderLine(1, 1, 1, aryTable.GetUpperBound(0) + 1, aryTable.GetUpperBound(1) + 1);
                }
                excel.ShowExcel(true);
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
        }

        /// <summary>
        /// An empty fontName falls back to FontNameTrySet, and if that is empty too, the font is
        /// left alone. A name Excel rejects is ignored without logging.
        /// </summary>
        public static void SetFontName(Excel.Font font, string fontName)
        {
            if (string.IsNullOrEmpty(fontName)) fontName = FontNameTrySet;
            if (!string.IsNullOrEmpty(fontName))
            {
                try
                {
                    font.Name = fontName;
                }
                catch { }
            }
        }

        /// <summary>
        /// SetNameOnTry
        /// </summary>
        /// <param name="oSheet"></param>
        public static void SetFontName(Excel.Worksheet oSheet, string fontName = "")
        {
            // Only the used range is changed, so cells written later keep their old font.
            SetFontName(oSheet.UsedRange.Font, fontName);
        }
        /// <summary>
        /// SetNameOnTry
        /// </summary>
        /// <param name="oRange"></param>
        public static void SetFontName(Excel.Range oRange, string fontName = "")
        {
            SetFontName(oRange.Font, fontName);
        }


        /// <summary>
        /// SetSheetName
        /// </summary>
        /// <param name="oSheet"></param>
        /// <param name="name"></param>
        public static void SetSheetName(Excel.Worksheet oSheet, string name)
        {
            try
            {
                if (oSheet == null) return;
                if (string.IsNullOrEmpty(name)) return;
                // Excel limits sheet names to 31 characters, so a 40-character name keeps its
                // first 31. If Excel still rejects the name, for instance because another sheet
                // already uses it, the inner catch ignores that and the sheet keeps its name.
                int namelength = 31;
                try
                {
                    if (name.Length > namelength)
                        oSheet.Name = name.Substring(0, namelength);
                    else
                        oSheet.Name = name;
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                SystemLog.WriterLog(ex, "");
            }
        }

        /// <summary>
        /// 设置Excel对象尝试字体名称
        /// </summary>
        public static string FontNameTrySet = "";
    }
}
