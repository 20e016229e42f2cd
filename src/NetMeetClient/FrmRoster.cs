/*
 * Shows VoteClient.DicRoster in a grid. The entry with an empty key supplies the column headers,
 * and every other entry becomes one row tagged with its key. Import reloads the roster through
 * VoteClient and redraws the grid. Export flattens the grid into a string array with a header row
 * and passes it to ExcelOper. Static helpers convert between a grid and a 2D string array and set
 * row heights.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ProService;
using NetLib;

using GeneralLib;

namespace NetMeetClient
{
    public class FrmRoster : Form
    {
        private DataGridView dgvRoster;
        private Button btnClose;
        private Button btnExport;
        private Button btnImport;
        private System.ComponentModel.IContainer components = null;

        //初始化
        public FrmRoster()
        {
            InitializeComponent();
        }

        #region FormEvent---------------------------------------

        private void FrmRoster_Load(object sender, EventArgs e)
        {
            ShowRoster();
        }


        //私有方法---------------------------------------
        private void ShowRoster()
        {
            // Both rows and columns are cleared so that a redraw after import starts from scratch.
            dgvRoster.Rows.Clear();
            dgvRoster.Columns.Clear();
            // A null roster leaves the grid empty.
            if (VoteClient.DicRoster == null) return;
            foreach (KeyValuePair<string, List<string>> item in VoteClient.DicRoster)
            {
                // Columns come only from this entry, so a data row can fill only as many cells as
                // columns have already been added.
                if (item.Key == "")
                {
                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        dgvRoster.Columns.Add("C" + (i + 1), item.Value[i]);
                    }
                }
                else
                {
                    int index = dgvRoster.Rows.Add();
                    DataGridViewRow row = dgvRoster.Rows[index];
                    // The row keeps its roster key in Tag.
                    row.Tag = item.Key;

                    for (int i = 0; i < item.Value.Count; i++)
                    {
                        row.Cells[i].Value = item.Value[i];
                    }
                }
            }
        }
        #endregion
 
        #region BtnClick-----------------------------------

        //入会登记
        private void btnImport_Click(object sender, EventArgs e)
        {
            VoteClient.ImportRoster();
            ShowRoster();
        }

        //导出数据
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Shows a wait cursor while the array is built and exported.
            this.Cursor = Cursors.WaitCursor;
            string[,] ary = AryFromDataGrid(dgvRoster);
            ExcelOper.ExportArrayToExcel(ary, "");
            this.Cursor = Cursors.Default;
        }

        //关闭窗体
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion




        //将DataGridView转为字符串数组
        public static string[,] AryFromDataGrid(DataGridView grid)
        {
            string[,] ret = null;
            // One extra row holds the headers. For example, 3 grid rows and 2 columns give a 4×2
            // array, where row i holds grid row i−1. With no columns the method returns null.
            int rowscount = grid.RowCount + 1;
            int colscount = grid.ColumnCount;
            if (rowscount > 0 && colscount > 0)
            {
                ret = new string[rowscount, colscount];
                for (int j = 0; j < colscount; j++)
                    ret[0, j] = grid.Columns[j].HeaderText;
                for (int i = 1; i < rowscount; i++)
                    for (int j = 0; j < colscount; j++)
                    {
                        try
                        {
                            // Null cells become "".
                            if (grid.Rows[i - 1].Cells[j].Value != null)
                                ret[i, j] = grid.Rows[i - 1].Cells[j].Value.ToString();
                            else
                                ret[i, j] = "";
                        }
                        catch (Exception ex)
                        {
                            // A failing cell is reported and its array entry stays null.
                            MessageBox.Show("" + ex);
                        }
                    }
            }
            return ret;
        }

        //将字符串数组存放到DataGridView
        public static void AryToDataGrid(DataGridView grid, string[,] aryTable)
        {
            grid.Rows.Clear();
            grid.Columns.Clear();
            // This is the inverse of AryFromDataGrid: array row 0 supplies the headers. For
            // example, a 4×2 array gives 3 grid rows and 2 columns.
            int rowNo = aryTable.GetLength(0); //取得数组行数
            int colNo = aryTable.GetLength(1); //取得数据制表列数
            if (rowNo > 0 && colNo > 0)
            {
                grid.RowCount = rowNo - 1;  //设置DataGridView行数
                grid.ColumnCount = colNo;     //设置DataGridView列数
                for (int j = 0; j < colNo; j++)  //表头初始化
                    grid.Columns[j].HeaderText = aryTable[0, j];
                for (int i = 1; i < rowNo; i++)
                    for (int j = 0; j < colNo; j++)
                        grid.Rows[i - 1].Cells[j].Value = aryTable[i, j];
                // Afterwards every row is as tall as the header.
                SetGridRowH(grid);
            }
        }



        /// <summary>
        /// //设置行高
        /// </summary>
        /// <param name="fillGrid">是显示全行，还是默认表头的行高</param>
        public static void SetGridRowH(DataGridView grid, bool fillGrid = false)
        {
            // By default rows match the header height. With fillGrid, the grid height minus the
            // header and 4 pixels is split evenly by integer division; for example, (300 − 24 − 4)
            // / 4 gives 68 for 4 rows.
            int rowH = grid.ColumnHeadersHeight;
            if (fillGrid) rowH = (grid.Height - grid.ColumnHeadersHeight - 4) / grid.RowCount;
            for (int i = 0; i < grid.Rows.Count; i++) grid.Rows[i].Height = rowH;
        }

        #region Designer-------------------------------------------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Users cannot add, delete or edit rows, so the grid changes only through ShowRoster.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvRoster = new DataGridView();
            this.btnClose = new Button();
            this.btnExport = new Button();
            this.btnImport = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvRoster)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvRoster
            // 
            this.dgvRoster.AllowUserToAddRows = false;
            this.dgvRoster.AllowUserToDeleteRows = false;
            this.dgvRoster.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.dgvRoster.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvRoster.EditMode = DataGridViewEditMode.EditProgrammatically;
            this.dgvRoster.Location = new Point(12, 12);
            this.dgvRoster.Name = "dgvRoster";
            this.dgvRoster.RowTemplate.Height = 23;
            this.dgvRoster.Size = new Size(800, 495);
            this.dgvRoster.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnClose.AutoSize = true;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(682, 518);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(130, 31);
            this.btnClose.TabIndex = 33;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnExport.AutoSize = true;
            this.btnExport.Location = new Point(546, 518);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(130, 31);
            this.btnExport.TabIndex = 32;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new EventHandler(this.btnExport_Click);
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnImport.AutoSize = true;
            this.btnImport.Location = new Point(410, 518);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new Size(130, 31);
            this.btnImport.TabIndex = 31;
            this.btnImport.Text = "Import";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new EventHandler(this.btnImport_Click);
            // 
            // FrmRoster
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(824, 561);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.dgvRoster);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "FrmRoster";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Roster";
            this.Load += new EventHandler(this.FrmRoster_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgvRoster)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
