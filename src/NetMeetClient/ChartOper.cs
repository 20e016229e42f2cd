/*
 * Builds a single-area column chart from a name-to-value dictionary, sizing the axis and
 * value-label fonts by fitting sample strings into a label used as a ruler. SetChart first clears
 * the chart, then creates one area and one series, scales the Y maximum for label headroom, binds
 * the data and colours the columns from SeriesColorsInit. SetChartValue later spreads a new list
 * of values over the chart's existing areas and series in order, pairing area i with series i.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;

namespace NetMeetClient
{
    public class ChartOper
    {
        /// <summary>
        /// The label is used only to measure text: AutoSize makes its Width follow the text at each
        /// trial size, and it keeps the fitted font afterwards.
        /// </summary>
        public static Font AutoFontSize(Label lblFont, string s, int wMax)
        {
            lblFont.AutoSize = true;
            lblFont.Text = s;
            float fs = 9F;
            lblFont.Font = new Font(lblFont.Font.Name, fs, lblFont.Font.Style);
            // Growing first and then shrinking ends on the largest step whose width does not
            // exceed wMax, e.g. 9, 9.75, 10.5 overshoot, then back to 9.75; shrinking stops at
            // 0.75 pt. Each font replaced in the loops is one made here and is disposed.
            while (lblFont.Width < wMax)
            {
                fs += 0.75F;
                using (lblFont.Font) lblFont.Font = new Font(lblFont.Font.Name, fs, lblFont.Font.Style);
            }
            while (lblFont.Width > wMax && fs > 0.75F)
            {
                fs -= 0.75F;
                using (lblFont.Font) lblFont.Font = new Font(lblFont.Font.Name, fs, lblFont.Font.Style);
            }
           // A separate copy is returned, so the caller's font is not the label's font, which
           // later sizing calls replace.
           return new Font(lblFont.Font.Name, lblFont.Font.Size, lblFont.Font.Style);
        }

        public static void SetChart(Label lblFont, Chart cha, Dictionary<string, double> dicItem,
                                    string fontDemoItem = "AB", string fontDemoValue = "99",
                                    int xStart = 0, int yStart = 0)
        {
            try
            {
                cha.Series.Clear();
                cha.ChartAreas.Clear();
                cha.Titles.Clear();
                cha.Legends.Clear();
                
                int cnt = dicItem.Count;
                // An empty dictionary leaves the chart fully cleared.
                if (cnt < 1) return;
                
                cha.AntiAliasing = AntiAliasingStyles.All;
                cha.BackColor = Color.Transparent;
                
                // xStart and yStart are margins in percent on each side, so the area spans 100
                // minus twice the margin.
                int ys = 100 - yStart * 2;
                int xs = 100 - xStart * 2;
                int PY = cha.Height * ys / 100;
                // PX is half of one of cnt + 2 equal slots, in integer pixels: width 600, xStart 0
                // and 4 items give 600 / 6 / 2 = 50.
                int PX = cha.Width * xs / 100 / (cnt + 2) / 2;
                
                Font fontX = AutoFontSize(lblFont, fontDemoItem, PX);
                // Heights are read right after each sizing, so hX and hV are the label heights at
                // the fitted item and value fonts.
                int hX = lblFont.Height;
                Font fontV = AutoFontSize(lblFont, fontDemoValue, PX);
                int hV = lblFont.Height;
                // A Dictionary's Keys and Values enumerate in matching order, so item i lines up
                // with value i.
                List<string> lstItem = dicItem.Keys.ToList();
                List<double> lstValue = dicItem.Values.ToList();

                ChartArea area = null;
                Series series = null;
                area = new ChartArea("Area1");
                area.Position.Auto = false;
                // ElementPosition takes percentages of the chart, the same units as the margins
                // above.
                area.Position = new ElementPosition(xStart, yStart, xs, ys);
                area.BackColor = Color.Transparent;
                area.Area3DStyle.Enable3D = false;             //设置3D外观可用  
                area.Area3DStyle.Rotation = 0;                //设置Y方向旋转角度  
                area.Area3DStyle.Inclination = 25;            //设置X方向旋转角度 
                // The Y maximum is raised so that the tallest column leaves hX + hV pixels of
                // headroom for its labels. With PY 300, hX 20, hV 20, max 50: 50 * 300/260 ≈ 57.7.
                // A plot no taller than the labels gets no headroom.
                area.AxisY.Maximum = lstValue.Max() * (PY > hX + hV ? (double)PY / (PY - hX - hV) : 1); //获取绘图区域的PY坐标比例
                cha.ChartAreas.Add(area);

                series = new Series("Series1");
                series.ChartArea = area.Name;
                series.IsValueShownAsLabel = true;
                series.ChartType = SeriesChartType.Column;
                series["DrawingStyle"] = "Emboss";
                series["PointWidth"] = "0.5";

                cha.Series.Add(series);

                area.AxisX.LabelStyle.Font = fontX;
                series.Font = fontV;
                series.LabelForeColor = Color.Black;
                series["LabelStyle"] = "Top";

                // Only one area exists here, and index also selects the series, which matches
                // because one area and one series were added.
                for (int index = 0; index < cha.ChartAreas.Count; index++)
                {
                    area = cha.ChartAreas[index];

                    // Axis titles and labels
                    area.AxisX.Enabled = AxisEnabled.True;
                    // The Y axis is hidden; values show only as labels on top of the columns.
                    area.AxisY.Enabled = AxisEnabled.False;
                    area.AxisX.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
                    area.AxisY.MajorGrid.LineDashStyle = ChartDashStyle.NotSet;
                    area.AxisX.MajorGrid.Enabled = false;
                    area.AxisX.MajorTickMark.Enabled = false;
                    area.AxisX.LineColor = Color.Transparent;   //设置为Transparent就隐藏了坐标轴
                    area.AxisX.LabelStyle.Interval = 1;
                    area.BorderColor = Color.Transparent;
                    area.BorderDashStyle = ChartDashStyle.Solid;

                    // Bind data
                    cha.Series[index].Points.DataBindXY(lstItem, lstValue);

                    // Set color of specific points
                    for (int i = 0; i < cha.Series[index].Points.Count; i++)
                    {
                        // Colours cycle through the palette: with 10 colours, point 10 gets the
                        // first colour again.
                        int colorIdx = i % SeriesColorsInit.Length;
                        cha.Series[index].Points[i].Color = SeriesColorsInit[colorIdx];
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error is shown, and the chart may be left partly built.
                MessageBox.Show(string.Concat(ex));
            }
        }

        /// <summary>
        /// Public and mutable, so changes affect every later SetChart call.
        /// </summary>
        public static Color[] SeriesColorsInit = 
        { 
            Color.FromArgb(65,140,240),
            Color.FromArgb(224,64,10),
            Color.FromArgb(252,180,65),
            Color.FromArgb(5,100,146),
            Color.FromArgb(191,191,191),
            Color.FromArgb(26,59,105),
            Color.FromArgb(255,227,130),
            Color.FromArgb(18,156,221),
            Color.FromArgb(202,107,75),
            Color.FromArgb(0,92,219)
        }; 

        /// <summary>
        /// Assumes at least one area and one series per area, indexed alike.
        /// </summary>
        public static void SetChartValue(Chart cha, List<double> lstValue, double maxVal=0)
        {
            int cntValue = lstValue.Count;

            int cntArea = cha.ChartAreas.Count;
            int cntCol = cntValue / cntArea;
            // This rounds up: 7 values over 3 areas give 3 columns each, so the areas get 3, 3 and
            // 1.
            if((cntCol * cntArea) < cntValue) cntCol++;

            double[] dblValue = null;
            int StartIndex = 0;
            for (int index = 0; index < cha.ChartAreas.Count; index++)
            {
                int SubLen = 0;  
                // When the columns run out, SubLen is zero for the later areas, which stay empty.
                if((StartIndex + cntCol) <= cntValue)  SubLen = cntCol;
                else SubLen = cntValue - StartIndex;

                dblValue = new double[SubLen];
                lstValue.CopyTo(StartIndex,dblValue,0,SubLen);
                
                // maxVal is set from the whole list on the first pass and then reused, so every
                // area shares one scale; a passed maxVal overrides it.
                if(maxVal == 0) maxVal = lstValue.Max();
                // The factor 1.2 leaves room above the tallest column.
                cha.ChartAreas[index].AxisY.Maximum = maxVal * 1.2;
                cha.Series[index].Points.DataBindY(dblValue);

                // Math.Min keeps StartIndex inside the list once the columns run out.
                StartIndex = Math.Min(StartIndex + cntCol, cntValue);
                // Set color of specific points
                for (int i = 0; i < cha.Series[index].Points.Count; i++)
                {
                    // Columns alternate between two colours, starting at the first.
                    cha.Series[index].Points[i].Color = 
                        i % 2==0 ? Color.FromArgb(255,192,0):Color.FromArgb(255,0,0);
                }
            }
        }
    }
}
