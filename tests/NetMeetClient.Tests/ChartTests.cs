/*
 * Checks vote tallying and charting. SetVote puts a made-up vote into the static VoteClient state:
 * the vote parameters with an item count, and a fresh main window holding one answer per keypad.
 * Each test then reads the tally from GetVoteItemCount, draws it through FrmVoteChart, or calls
 * ChartOper.SetChartValue directly. SetVote replaces shared static state, so these tests only hold
 * when run one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace NetMeetClient.Tests
{
    public class ChartTests
    {
        private static void SetVote(int itemCount, params string[] answers)
        {
            VoteClient.DicVotePar = new Dictionary<string, object> { { "StartVote", "Vote" }, { "ItemCount", (long)itemCount } };
            // Forms are created through Ui.Call so that they belong to the one thread running the
            // message loop.
            VoteClient.FmMeetMain = Ui.Call(() => new FrmMeetMain());
            VoteClient.FmMeetMain.DicVoteData = new Dictionary<string, Dictionary<string, object>>();
            for (int i = 0; i < answers.Length; i++)
                VoteClient.FmMeetMain.DicVoteData["" + i] = new Dictionary<string, object> { { "KeyID", "" + i }, { "KeyValue", answers[i] } };
        }

        [Fact]
        public void VoteCounts_NumberEachOption_AndSkipUnknownAnswers()
        {
            // With 3 items the options are "1/A", "2/B" and "3/C". The answers A, C, A give A=2
            // and C=1, while B stays at 0. Z lies outside the options and is not counted.
            SetVote(3, "A", "C", "A", "Z");
            Assert.Equal(new Dictionary<string, double> { { "1/A", 2 }, { "2/B", 0 }, { "3/C", 1 } }, VoteClient.GetVoteItemCount());
        }

        [Fact]
        public void ChartWindow_DrawsOneColumnPerOption()
        {
            SetVote(4, "A", "A", "C");
            Ui.Call(() =>
            {
                var window = new FrmVoteChart();
                window.Show();
                window.ShowChart();
                // The chart is a private field read by reflection, and exactly one series is
                // expected.
                Series series = Their.Field<Chart>(window, "chart").Series.Single();
                Assert.Equal(new[] { "1/A", "2/B", "3/C", "4/D" }, series.Points.Select(p => p.AxisLabel));
                Assert.Equal(new[] { 2.0, 0, 1, 0 }, series.Points.Select(p => p.YValues[0]));
                Assert.True(series.IsValueShownAsLabel);
                window.Close();
            });
        }

        [Fact]
        public void ChartValues_SplitOverAreas_LeaveTheAreasPastTheValuesEmpty()
        {
            var chart = new Chart();
            for (int i = 0; i < 4; i++)
            {
                chart.ChartAreas.Add(new ChartArea("Area" + i));
                chart.Series.Add(new Series("Series" + i));
            }
            // Five values over four series are expected to fill two points per series in order, so
            // the counts are 2, 2, 1 and 0, with the last series left empty.
            ChartOper.SetChartValue(chart, new List<double> { 1, 2, 3, 4, 5 });
            Assert.Equal(new[] { 2, 2, 1, 0 }, chart.Series.Select(s => s.Points.Count));
        }

        [Fact]
        public void ChartWindow_WithNoOptions_IsEmpty()
        {
            // A vote with no items is expected to produce a chart with no series at all.
            SetVote(0);
            Ui.Call(() =>
            {
                var window = new FrmVoteChart();
                window.Show();
                window.ShowChart();
                Assert.Empty(Their.Field<Chart>(window, "chart").Series);
                window.Close();
            });
        }
    }
}
