/*
 * Lists each keypad's latest answer in a grid, one row per keypad ID. On load the grid is rebuilt
 * from the main form's DicVoteData. After that, AddData updates the matching row or appends one,
 * and ClearData empties the grid and the row lookup together.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace NetMeetClient
{
    public partial class FrmVoteDetail : Form
    {
        public FrmVoteDetail()
        {
            InitializeComponent();
        }

        private void FrmVoteDetail_Load(object sender, EventArgs e)
        {     
            ClearData();
            foreach (KeyValuePair<String,Dictionary<String,Object>> pair in VoteClient.FmMeetMain.DicVoteData)
            {
                AddData(pair.Value);
            }
        }
               
        /// <summary>
        /// Maps KeyID text to its grid row. It must be cleared whenever the rows are, or it would
        /// keep pointing at removed rows.
        /// </summary>
        Dictionary<String, DataGridViewRow> DicRow = new Dictionary<string, DataGridViewRow>();
        public void ClearData()
        {
            dgvData.Rows.Clear();
            DicRow.Clear();
        }
        public void AddData(Dictionary<String,Object> pa)
        {
            DataGridViewRow row = null;
            // Concatenating with "" turns the ID into text, and a null ID becomes the empty key.
            // Example: two answers from keypad 7 share one row, which shows the later answer.
            String strKeyID = pa["KeyID"] + "";
            if (DicRow.ContainsKey(strKeyID)) row = DicRow[strKeyID];
            else
            {
                int iNdx = dgvData.Rows.Add();
                row = dgvData.Rows[iNdx];
                DicRow.Add(strKeyID, row);
            }
            row.Cells[colKeyID.Name].Value = pa["KeyID"];
            row.Cells[colKeyValue.Name].Value = pa["KeyValue"];
            row.Cells[colKeySpeed.Name].Value = pa["Speed"];
            row.Cells[colKeyTime.Name].Value = pa["Time"];
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }

    
}
