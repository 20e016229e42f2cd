namespace NetMeetClient
{
    partial class FrmVoteChart
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.DataVisualization.Charting.Chart chart;
        private System.Windows.Forms.Panel pnlTools;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.RadioButton rbtChartTypePie;
        private System.Windows.Forms.RadioButton rbtChartTypeBar;
        private System.Windows.Forms.RadioButton rbtChartTypeColumn;
        private System.Windows.Forms.Label lblFont;
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.chart = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.pnlTools = new System.Windows.Forms.Panel();
            this.lblFont = new System.Windows.Forms.Label();
            this.rbtChartTypePie = new System.Windows.Forms.RadioButton();
            this.rbtChartTypeBar = new System.Windows.Forms.RadioButton();
            this.rbtChartTypeColumn = new System.Windows.Forms.RadioButton();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.chart)).BeginInit();
            this.pnlTools.SuspendLayout();
            this.SuspendLayout();
            // 
            // chart
            // 
            chartArea1.Name = "ChartArea1";
            this.chart.ChartAreas.Add(chartArea1);
            this.chart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chart.Location = new System.Drawing.Point(0, 0);
            this.chart.Name = "chart";
            series1.ChartArea = "ChartArea1";
            series1.Name = "Series1";
            this.chart.Series.Add(series1);
            this.chart.Size = new System.Drawing.Size(794, 529);
            this.chart.TabIndex = 2;
            this.chart.Text = "chart1";
            // 
            // pnlTools
            // 
            this.pnlTools.BackColor = System.Drawing.SystemColors.Control;
            this.pnlTools.Controls.Add(this.lblFont);
            this.pnlTools.Controls.Add(this.rbtChartTypePie);
            this.pnlTools.Controls.Add(this.rbtChartTypeBar);
            this.pnlTools.Controls.Add(this.rbtChartTypeColumn);
            this.pnlTools.Controls.Add(this.btnClose);
            this.pnlTools.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlTools.Location = new System.Drawing.Point(0, 529);
            this.pnlTools.Name = "pnlTools";
            this.pnlTools.Size = new System.Drawing.Size(794, 44);
            this.pnlTools.TabIndex = 3;
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(278, 14);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(41, 12);
            this.lblFont.TabIndex = 36;
            this.lblFont.Text = "label1";
            this.lblFont.Visible = false;
            // 
            // rbtChartTypePie
            // 
            this.rbtChartTypePie.AutoSize = true;
            this.rbtChartTypePie.Location = new System.Drawing.Point(190, 14);
            this.rbtChartTypePie.Name = "rbtChartTypePie";
            this.rbtChartTypePie.Size = new System.Drawing.Size(47, 16);
            this.rbtChartTypePie.TabIndex = 35;
            this.rbtChartTypePie.TabStop = true;
            this.rbtChartTypePie.Text = "饼图";
            this.rbtChartTypePie.UseVisualStyleBackColor = true;
            this.rbtChartTypePie.CheckedChanged += new System.EventHandler(this.rbtChartType_CheckedChanged);
            // 
            // rbtChartTypeBar
            // 
            this.rbtChartTypeBar.AutoSize = true;
            this.rbtChartTypeBar.Location = new System.Drawing.Point(102, 14);
            this.rbtChartTypeBar.Name = "rbtChartTypeBar";
            this.rbtChartTypeBar.Size = new System.Drawing.Size(59, 16);
            this.rbtChartTypeBar.TabIndex = 35;
            this.rbtChartTypeBar.TabStop = true;
            this.rbtChartTypeBar.Text = "条形图";
            this.rbtChartTypeBar.UseVisualStyleBackColor = true;
            this.rbtChartTypeBar.CheckedChanged += new System.EventHandler(this.rbtChartType_CheckedChanged);
            // 
            // rbtChartTypeColumn
            // 
            this.rbtChartTypeColumn.AutoSize = true;
            this.rbtChartTypeColumn.Checked = true;
            this.rbtChartTypeColumn.Location = new System.Drawing.Point(22, 14);
            this.rbtChartTypeColumn.Name = "rbtChartTypeColumn";
            this.rbtChartTypeColumn.Size = new System.Drawing.Size(59, 16);
            this.rbtChartTypeColumn.TabIndex = 35;
            this.rbtChartTypeColumn.TabStop = true;
            this.rbtChartTypeColumn.Text = "柱状图";
            this.rbtChartTypeColumn.UseVisualStyleBackColor = true;
            this.rbtChartTypeColumn.CheckedChanged += new System.EventHandler(this.rbtChartType_CheckedChanged);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.AutoSize = true;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(652, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(130, 31);
            this.btnClose.TabIndex = 34;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FrmVoteChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(794, 573);
            this.Controls.Add(this.chart);
            this.Controls.Add(this.pnlTools);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmVoteChart";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Vote Chart";
            this.Load += new System.EventHandler(this.FrmVoteChart_Load);
            ((System.ComponentModel.ISupportInitialize)(this.chart)).EndInit();
            this.pnlTools.ResumeLayout(false);
            this.pnlTools.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
