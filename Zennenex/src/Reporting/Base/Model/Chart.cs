using System.Collections.Generic;

namespace Zennenex.Reporting.Base.Model
{
    /// <summary>
    /// A named chart with one or more series.
    /// </summary>
    public class Chart
    {
        public string Name { get; set; }

        public List<ChartSeri> Series { get; set; }

        public Chart()
        {
            Series = new List<ChartSeri>();
        }
    }

    /// <summary>
    /// One series of a chart.
    /// </summary>
    public class ChartSeri
    {
        public string Name { get; set; }

        public List<ChartPoint> Points { get; set; }

        public ChartSeri()
        {
            Points = new List<ChartPoint>();
        }
    }

    /// <summary>
    /// One labelled value of a series.
    /// </summary>
    public class ChartPoint
    {
        public string Name { get; set; }

        public double Value { get; set; }

        public ChartPoint()
        {
        }

        public ChartPoint(string name, double value)
        {
            Name = name;
            Value = value;
        }
    }
}
