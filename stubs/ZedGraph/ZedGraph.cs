// Stand-in for the ZedGraph charting library (ZedGraph.dll), which no package registry here serves.
// Written from the calls that src/ makes, not from ZedGraph's own code: it holds only the members
// the program uses, keeps the points it is given, works out the axis ranges not set by hand,
// and paints the fill, titles, grid and each curve as a polyline scaled to the axis ranges.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZedGraph
{
    /// <summary>
    /// GraphPane holds the axes and curves. AxisChange reads a snapshot of each curve to set the
    /// automatic scales. OnPaint resets ChartRect before mapping points through Transform, so
    /// ReverseTransform works in the layout of the last paint. Real ZedGraph has many more symbol
    /// types than these three, and this stub draws none of them.
    /// </summary>
    public enum SymbolType
    {
        None,
        TriangleDown,
        VDash
    }

    /// <summary>
    /// Real ZedGraph also offers log, date and ordinal axis types. A text axis here places points
    /// at 1, 2, 3 and so on, and still labels its ticks with numbers rather than text.
    /// </summary>
    public enum AxisType
    {
        Linear,
        Text
    }

    public struct PointPair
    {
        public double X;
        public double Y;

        public PointPair(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    public interface IPointList
    {
        int Count { get; }
        PointPair this[int index] { get; }
    }

    public class PointPairList : List<PointPair>, IPointList
    {
        public void Add(double x, double y)
        {
            Add(new PointPair(x, y));
        }
    }

    /// <summary>
    /// Keeps the last points added, up to its capacity; filled by one thread while another draws it.
    /// </summary>
    public class RollingPointPairList : IPointList
    {
        private readonly Queue<PointPair> m_qPoints = new Queue<PointPair>();
        private readonly int m_i32Capacity;

        public RollingPointPairList(int capacity)
        {
            m_i32Capacity = capacity;
        }

        public int Count
        {
            get { lock (m_qPoints) { return m_qPoints.Count; } }
        }

        public PointPair this[int index]
        {
            get { lock (m_qPoints) { return System.Linq.Enumerable.ElementAt(m_qPoints, index); } }
        }

        public void Add(double x, double y)
        {
            lock (m_qPoints)
            {
                if (m_qPoints.Count == m_i32Capacity)
                {
                    m_qPoints.Dequeue();
                }
                m_qPoints.Enqueue(new PointPair(x, y));
            }
        }

        public void Clear()
        {
            lock (m_qPoints) { m_qPoints.Clear(); }
        }

        internal PointPair[] ToArray()
        {
            lock (m_qPoints) { return m_qPoints.ToArray(); }
        }
    }

    public class CurveItem
    {
        internal string Label;
        internal Color Color;
        public IPointList Points { get; internal set; }

        internal PointPair[] Snapshot()
        {
            RollingPointPairList rolling = Points as RollingPointPairList;
            if (rolling != null)
            {
                return rolling.ToArray();
            }
            PointPair[] points = new PointPair[Points.Count];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = Points[i];
            }
            return points;
        }
    }

    public class LineItem : CurveItem
    {
        internal SymbolType Symbol;
    }

    public class Fill
    {
        internal Color Color;

        public Fill(Color color)
        {
            Color = color;
        }
    }

    public class FontSpec
    {
        public float Size = 12;
    }

    public class Label
    {
        public string Text = "";
        public FontSpec FontSpec = new FontSpec();
    }

    public class MajorGrid
    {
        public bool IsVisible;
    }

    public class Scale
    {
        private double m_dMin, m_dMax = 1, m_dMajorStep = 0.1;

        internal bool MinAuto = true;
        public bool MaxAuto = true;
        public bool MajorStepAuto = true;

        public double Min
        {
            get { return m_dMin; }
            set { m_dMin = value; MinAuto = false; }
        }

        public double Max
        {
            get { return m_dMax; }
            set { m_dMax = value; MaxAuto = false; }
        }

        public double MajorStep
        {
            get { return m_dMajorStep; }
            set { m_dMajorStep = value; MajorStepAuto = false; }
        }

        /// <summary>
        /// Sets the ranges not fixed by hand from the data range, with a step of 1, 2 or 5 times a power of ten.
        /// </summary>
        internal void Fit(double dataMin, double dataMax)
        {
            if (MinAuto)
            {
                m_dMin = dataMin;
            }
            if (MaxAuto)
            {
                m_dMax = dataMax;
            }
            if (m_dMax <= m_dMin)
            {
                if (MaxAuto)
                {
                    m_dMax = m_dMin + 1;
                }
                else if (MinAuto)
                {
                    m_dMin = m_dMax - 1;
                }
            }
            if (MajorStepAuto)
            {
                double dRaw = Math.Abs(m_dMax - m_dMin) / 5;
                double dPow = dRaw > 0 ? Math.Pow(10, Math.Floor(Math.Log10(dRaw))) : 1;
                double dStep = dRaw / dPow;
                m_dMajorStep = (dStep <= 1 ? 1 : dStep <= 2 ? 2 : dStep <= 5 ? 5 : 10) * dPow;
            }
        }
    }

    public class Axis
    {
        public Label Title = new Label();
        public AxisType Type = AxisType.Linear;
        public Scale Scale = new Scale();
        public MajorGrid MajorGrid = new MajorGrid();
    }

    public class GraphPane
    {
        public Label Title = new Label();
        public Axis XAxis = new Axis();
        public Axis YAxis = new Axis();
        public Fill Fill = new Fill(Color.White);
        public List<CurveItem> CurveList = new List<CurveItem>();
        /// <summary>
        /// Unlike in real ZedGraph, nothing in this list is ever drawn.
        /// </summary>
        public List<object> GraphObjList = new List<object>();

        /// <summary>
        /// The area inside the axes, in control pixels; set each time the control lays out and paints.
        /// </summary>
        internal RectangleF ChartRect = new RectangleF(60, 30, 400, 300);

        public LineItem AddCurve(string label, IPointList points, Color color, SymbolType symbolType)
        {
            LineItem curve = new LineItem { Label = label, Points = points, Color = color, Symbol = symbolType };
            CurveList.Add(curve);
            return curve;
        }

        /// <summary>
        /// X value of the point at index i: its place in the list on a text axis, else its own X.
        /// </summary>
        internal double XValue(PointPair[] points, int i)
        {
            return XAxis.Type == AxisType.Text ? i + 1 : points[i].X;
        }

        internal void AxisChange()
        {
            double xMin = double.MaxValue, xMax = double.MinValue, yMin = double.MaxValue, yMax = double.MinValue;
            foreach (CurveItem curve in CurveList.ToArray())
            {
                PointPair[] points = curve == null ? new PointPair[0] : curve.Snapshot();
                for (int i = 0; i < points.Length; i++)
                {
                    xMin = Math.Min(xMin, XValue(points, i));
                    xMax = Math.Max(xMax, XValue(points, i));
                    yMin = Math.Min(yMin, points[i].Y);
                    yMax = Math.Max(yMax, points[i].Y);
                }
            }
            if (xMin > xMax)
            {
                xMin = yMin = 0;
                xMax = yMax = 1;
            }
            XAxis.Scale.Fit(xMin, xMax);
            YAxis.Scale.Fit(yMin, yMax);
        }

        internal PointF Transform(double x, double y)
        {
            Scale xs = XAxis.Scale, ys = YAxis.Scale;
            return new PointF((float)(ChartRect.Left + (x - xs.Min) / (xs.Max - xs.Min) * ChartRect.Width),
                              (float)(ChartRect.Bottom - (y - ys.Min) / (ys.Max - ys.Min) * ChartRect.Height));
        }

        public void ReverseTransform(PointF ptF, out double x, out double y)
        {
            Scale xs = XAxis.Scale, ys = YAxis.Scale;
            x = xs.Min + (ptF.X - ChartRect.Left) / ChartRect.Width * (xs.Max - xs.Min);
            y = ys.Min + (ChartRect.Bottom - ptF.Y) / ChartRect.Height * (ys.Max - ys.Min);
        }
    }

    public class ZedGraphControl : Control
    {
        public delegate string CursorValueHandler(ZedGraphControl sender, GraphPane pane, Point mousePt);

        public event CursorValueHandler CursorValueEvent;

        public GraphPane GraphPane { get; set; } = new GraphPane();
        /// <summary>
        /// IsShowContextMenu, IsEnableZoom and PointValueFormat are stored, but nothing here reads
        /// them. So there is no right-click menu or mouse zoom as in real ZedGraph.
        /// </summary>
        public bool IsShowContextMenu { get; set; } = true;
        public bool IsEnableZoom { get; set; } = true;
        public bool IsShowCursorValues { get; set; }
        public string PointValueFormat { get; set; } = "G";

        private readonly ToolTip m_tipCursor = new ToolTip();

        public ZedGraphControl()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public void AxisChange()
        {
            GraphPane.AxisChange();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            CursorValueHandler handler = CursorValueEvent;
            if (IsShowCursorValues && handler != null)
            {
                m_tipCursor.Show(handler(this, GraphPane, e.Location), this, e.X + 12, e.Y + 12);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            GraphPane pane = GraphPane;
            Graphics g = e.Graphics;
            // The pane title ignores its FontSpec.Size, and no legend of curve labels is drawn,
            // both unlike real ZedGraph.
            using (Font titleFont = new Font(Font.FontFamily, 12, FontStyle.Bold))
            using (Font xFont = new Font(Font.FontFamily, pane.XAxis.Title.FontSpec.Size * 0.6f))
            using (Font yFont = new Font(Font.FontFamily, pane.YAxis.Title.FontSpec.Size * 0.6f))
            using (Brush fill = new SolidBrush(pane.Fill.Color))
            using (Pen gridPen = new Pen(Color.LightGray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dot })
            {
                g.FillRectangle(fill, ClientRectangle);
                pane.ChartRect = new RectangleF(70, 40, Math.Max(1, Width - 90), Math.Max(1, Height - 100));
                RectangleF rect = pane.ChartRect;
                g.FillRectangle(Brushes.White, rect);

                StringFormat centre = new StringFormat { Alignment = StringAlignment.Center };
                g.DrawString(pane.Title.Text, titleFont, Brushes.Black, Width / 2f, 10, centre);
                g.DrawString(pane.XAxis.Title.Text, xFont, Brushes.Black, rect.Left + rect.Width / 2, Height - 30, centre);
                g.TranslateTransform(8, rect.Top + rect.Height / 2);
                g.RotateTransform(-90);
                g.DrawString(pane.YAxis.Title.Text, yFont, Brushes.Black, 0, 0, centre);
                g.ResetTransform();

                Scale xs = pane.XAxis.Scale, ys = pane.YAxis.Scale;
                if (xs.Max > xs.Min && xs.MajorStep > 0)
                {
                    for (double x = xs.Min; x <= xs.Max + xs.MajorStep / 1000; x += xs.MajorStep)
                    {
                        float px = pane.Transform(x, ys.Min).X;
                        if (pane.XAxis.MajorGrid.IsVisible)
                        {
                            g.DrawLine(gridPen, px, rect.Top, px, rect.Bottom);
                        }
                        g.DrawString(x.ToString("G5"), Font, Brushes.Black, px, rect.Bottom + 4, centre);
                    }
                }
                if (ys.Max > ys.Min && ys.MajorStep > 0)
                {
                    for (double y = ys.Min; y <= ys.Max + ys.MajorStep / 1000; y += ys.MajorStep)
                    {
                        float py = pane.Transform(xs.Min, y).Y;
                        if (pane.YAxis.MajorGrid.IsVisible)
                        {
                            g.DrawLine(gridPen, rect.Left, py, rect.Right, py);
                        }
                        g.DrawString(y.ToString("G5"), Font, Brushes.Black, rect.Left - 4, py - Font.Height / 2f,
                                     new StringFormat { Alignment = StringAlignment.Far });
                    }
                }
                g.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);

                g.SetClip(rect);
                foreach (CurveItem curve in pane.CurveList.ToArray())
                {
                    PointPair[] points = curve == null ? new PointPair[0] : curve.Snapshot();
                    if (points.Length < 2 || xs.Max <= xs.Min || ys.Max <= ys.Min)
                    {
                        continue;
                    }
                    PointF[] line = new PointF[points.Length];
                    for (int i = 0; i < points.Length; i++)
                    {
                        line[i] = pane.Transform(pane.XValue(points, i), points[i].Y);
                    }
                    using (Pen pen = new Pen(curve.Color))
                    {
                        g.DrawLines(pen, line);
                    }
                }
                g.ResetClip();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_tipCursor.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
