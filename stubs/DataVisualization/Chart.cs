// Stand-in for System.Windows.Forms.DataVisualization.Charting: Mono's chart control throws on its
// first ChartAreas.Add, so this assembly holds the types and members that ChartOper and the
// chart form use. The Chart control is a plain renderer: it paints each area's series as columns
// scaled to the area's AxisY.Maximum inside the area's Position (percent of the control), each
// column in its point's Color, with the X labels and, where IsValueShownAsLabel, the values.
// Every other member only keeps its value.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum AntiAliasingStyles { None = 0, Text = 1, Graphics = 2, All = 3 }
    public enum AxisEnabled { Auto, True, False }
    public enum ChartDashStyle { NotSet, Dash, DashDot, DashDotDot, Dot, Solid }
    public enum SeriesChartType { Column = 10 }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            ChartAreas = new ChartElementCollection<ChartArea>(this);
            Series = new ChartElementCollection<Series>(this);
        }

        public ChartElementCollection<ChartArea> ChartAreas { get; private set; }
        public ChartElementCollection<Series> Series { get; private set; }
        public Collection<object> Titles { get; } = new Collection<object>();
        public Collection<object> Legends { get; } = new Collection<object>();
        public AntiAliasingStyles AntiAliasing { get; set; } = AntiAliasingStyles.All;

        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            if ((AntiAliasing & AntiAliasingStyles.Graphics) != 0) g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            foreach (ChartArea area in ChartAreas)
            {
                // Position is used as given even while Auto is true, whereas the real Chart lays
                // out an auto-positioned area by itself.
                RectangleF bounds = new RectangleF(Width * area.Position.X / 100, Height * area.Position.Y / 100,
                    Width * area.Position.Width / 100, Height * area.Position.Height / 100);
                // Every series is painted as columns whatever its ChartType, whereas the real
                // Chart draws each series in its own chart type.
                foreach (Series series in Series.Where(s => s.ChartArea == area.Name)) PaintColumns(g, area, series, bounds);
            }
        }

        private static void PaintColumns(Graphics g, ChartArea area, Series series, RectangleF bounds)
        {
            int count = series.Points.Count;
            if (count == 0) return;
            Font fontX = area.AxisX.LabelStyle.Font ?? Control.DefaultFont;
            Font fontV = series.Font ?? Control.DefaultFont;
            float labelHeight = area.AxisX.Enabled == AxisEnabled.False ? 0 : fontX.GetHeight(g) + 4;
            float plotHeight = bounds.Height - labelHeight;
            // With Maximum left at NaN, the top of the scale is exactly this series' largest Y
            // value, whereas the real Chart works out an automatic scale itself; for values 3 and
            // 6 the 6 column fills the whole plot height here.
            double max = double.IsNaN(area.AxisY.Maximum) ? series.Points.Max(p => p.YValues[0]) : area.AxisY.Maximum;
            float slot = bounds.Width / count;
            double pointWidth;
            if (!double.TryParse(series["PointWidth"], Globalization.NumberStyles.Float, Globalization.CultureInfo.InvariantCulture, out pointWidth)) pointWidth = 0.8;
            float width = (float)(slot * pointWidth);
            StringFormat center = new StringFormat { Alignment = StringAlignment.Center };
            for (int i = 0; i < count; i++)
            {
                DataPoint point = series.Points[i];
                float height = max > 0 ? (float)(Math.Min(point.YValues[0], max) / max * plotHeight) : 0;
                float x = bounds.X + slot * i + (slot - width) / 2, bottom = bounds.Y + plotHeight;
                using (SolidBrush brush = new SolidBrush(point.Color)) g.FillRectangle(brush, x, bottom - height, width, height);
                if (labelHeight > 0) g.DrawString(point.AxisLabel, fontX, Brushes.Black, new RectangleF(bounds.X + slot * i, bottom + 2, slot, labelHeight), center);
                if (!series.IsValueShownAsLabel) continue;
                float valueHeight = fontV.GetHeight(g);
                using (SolidBrush brush = new SolidBrush(series.LabelForeColor))
                    g.DrawString(point.YValues[0].ToString(), fontV, brush, new RectangleF(bounds.X + slot * i, bottom - height - valueHeight, slot, valueHeight), center);
            }
        }
    }

    /// <summary>A chart's areas or series; a change redraws the chart.</summary>
    public class ChartElementCollection<T> : Collection<T>
    {
        private readonly Chart mChart;
        internal ChartElementCollection(Chart chart) { mChart = chart; }

        protected override void InsertItem(int index, T item)
        {
            Series series = item as Series;
            if (series != null) series.Chart = mChart;
            base.InsertItem(index, item);
            // Only inserting and clearing redraw here; removing or replacing an area or series
            // does not invalidate the chart, while the real control redraws on any change.
            mChart.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            mChart.Invalidate();
        }
    }

    public class ElementPosition
    {
        public ElementPosition() { }
        public ElementPosition(float x, float y, float width, float height)
        {
            X = x; Y = y; Width = width; Height = height;
        }

        public bool Auto { get; set; } = true;
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; } = 100;
        public float Height { get; set; } = 100;
    }

    public class ChartArea
    {
        public ChartArea() { }
        public ChartArea(string name) { Name = name; }

        public string Name { get; set; }
        public ElementPosition Position { get; set; } = new ElementPosition();
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public ChartArea3DStyle Area3DStyle { get; } = new ChartArea3DStyle();
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
    }

    public class ChartArea3DStyle
    {
        public bool Enable3D { get; set; }
        public int Rotation { get; set; }
        public int Inclination { get; set; }
    }

    public class Axis
    {
        /// <summary>NaN means the largest value.</summary>
        public double Maximum { get; set; } = double.NaN;
        public AxisEnabled Enabled { get; set; }
        public Grid MajorGrid { get; } = new Grid();
        public TickMark MajorTickMark { get; } = new TickMark();
        public Color LineColor { get; set; }
        public LabelStyle LabelStyle { get; } = new LabelStyle();
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public ChartDashStyle LineDashStyle { get; set; }
    }

    public class TickMark
    {
        public bool Enabled { get; set; } = true;
    }

    public class LabelStyle
    {
        public Font Font { get; set; }
        public double Interval { get; set; }
    }

    public class Series
    {
        private readonly Dictionary<string, string> mCustom = new Dictionary<string, string>();

        public Series() { Points = new DataPointCollection(this); }
        public Series(string name) : this() { Name = name; }

        internal Chart Chart { get; set; }
        public string Name { get; set; }
        public string ChartArea { get; set; }
        public bool IsValueShownAsLabel { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Font Font { get; set; }
        public Color LabelForeColor { get; set; } = Color.Black;
        public DataPointCollection Points { get; private set; }

        /// <summary>Custom attributes such as PointWidth.</summary>
        public string this[string name]
        {
            get { string value; return mCustom.TryGetValue(name, out value) ? value : null; }
            set { mCustom[name] = value; }
        }
    }

    public class DataPoint
    {
        public string AxisLabel { get; set; } = "";
        public double[] YValues { get; set; } = { 0 };
        /// <summary>
        /// Points default to SteelBlue here, whereas a real DataPoint's Color is empty by default
        /// and the series or palette colour is drawn.
        /// </summary>
        public Color Color { get; set; } = Color.SteelBlue;
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series mSeries;
        internal DataPointCollection(Series series) { mSeries = series; }

        /// <summary>One point per X value, labelled with it, with the first Y list's values.</summary>
        public void DataBindXY(IEnumerable xValue, params IEnumerable[] yValues)
        {
            Bind(xValue.Cast<object>().Select(x => "" + x).ToList(), yValues[0]);
        }

        public void DataBindY(params IEnumerable[] yValue)
        {
            Bind(null, yValue[0]);
        }

        private void Bind(List<string> labels, IEnumerable yValues)
        {
            Clear();
            int i = 0;
            foreach (object y in yValues)
            {
                Add(new DataPoint { AxisLabel = labels != null && i < labels.Count ? labels[i] : "", YValues = new[] { Convert.ToDouble(y) } });
                i++;
            }
            // Only binding redraws here: points added one by one through Add do not invalidate the
            // chart, unlike the real control.
            mSeries.Chart?.Invalidate();
        }
    }
}
