/*
 * Shows the current vote tally as a chart. ShowChart takes the per-option counts from
 * VoteClient.GetVoteItemCount and passes them, with the chart and the hidden label, to
 * ChartOper.SetChart. It runs again on every chart resize and chart-type change, and VoteClient
 * calls it when votes are cleared or a vote starts.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace NetMeetClient
{
    public partial class FrmVoteChart : Form
    {
        public FrmVoteChart()
        {
            InitializeComponent();
        }

        private void FrmVoteChart_Load(object sender, EventArgs e)
        {            
            // Hooked here rather than in the designer, so sizing done by InitializeComponent does
            // not redraw before the form has loaded.
            this.chart.Resize += Chart_Resize;

            rbtChartTypeColumn.Visible = rbtChartTypeBar.Visible = rbtChartTypePie.Visible = false;
        }

        public void ShowChart()
        {
            Dictionary<String, double> DicData = VoteClient.GetVoteItemCount();
            ChartOper.SetChart(lblFont, chart, DicData, "AB", "99", 0, 0);
        }

        private void Chart_Resize(object sender, EventArgs e)
        {
           this.ShowChart();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void rbtChartType_CheckedChanged(object sender, EventArgs e)
        {
            this.ShowChart();
        }
    }
}
