/*
 * Draws a ZedGraph chart, hosted in a WPF user control, from point lists and titles that callers
 * fill before calling UpdateChart. UpdateChart picks one of three layouts from pointNumber (4, 5
 * or 6). Each Draw method clears the pane, reapplies titles, grid and axis scales, adds the curves
 * again, reattaches the cursor handler and queues a refresh. As the mouse moves, the cursor
 * readout turns the pixel position into axis values and asks the main window for a curve value.
 * The readout's text form depends on the mode that the last UpdateChart set.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ZedGraph;


using System.Runtime.InteropServices;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// Interaction logic for GraphChart.xaml
    /// </summary>
    public partial class GraphChart : UserControl
    {
        /// <summary>
        /// Taken from Application.Current.MainWindow in the constructor and used for cursor lookups
        /// and the context menu action.
        /// </summary>
        private MainWindow mainWindow;

        /// <summary>
        /// These titles are copied into the pane on every draw, so a change shows up only at the
        /// next UpdateChart.
        /// </summary>
        public string MainTitle = string.Empty;
        public string XAsixTitle = string.Empty;
        public string yAsixTitle = string.Empty;

        /// <summary>
        /// Main curve data; UpdateChart does nothing while this list is empty.
        /// </summary>
        public PointPairList mPointList = new PointPairList();
        /// <summary>
        /// Drawn only by the 5-point layout, as a red dashed-marker curve.
        /// </summary>
        public PointPairList mPointDashList = new PointPairList();
        /// <summary>
        /// Drawn only by the 5-point layout, with the same style as the main curve.
        /// </summary>
        public PointPairList mPointFloatList = new PointPairList();


        /// <summary>
        /// Selects the layout in UpdateChart and is passed to the main window's point lookup;
        /// values other than 4, 5 or 6 draw nothing.
        /// </summary>
        public int pointNumber;
        public string[] labels;
        public Thread drawingPointThread;

        public double onlyForOpenSpeedModel;
        /// <summary>
        /// Upper Y-axis limit, used only by the 4-point layout.
        /// </summary>
        public float wMaxSpeed;


        /// <summary>
        /// Win32 call that writes a string to an attached debugger's output.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "OutputDebugString", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        public bool isAllowToCollectPoint = true;
        public bool isCloseModel = false;


        public GraphChart()
        {
            InitializeComponent();

            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow.
            mainWindow = (MainWindow) (Application.Current.MainWindow);

            // Kept in a field so each Draw method can detach and reattach the same handler.
            innerHandle = new ZedGraphControl.CursorValueHandler(this.runningStatusChart_CursorValueEvent);

            // A WinForms menu, because ZedGraphControl is a WinForms control and takes a WinForms
            // ContextMenu.
            myMenu = new System.Windows.Forms.ContextMenu();
            changeChart = new System.Windows.Forms.MenuItem("Change Chart", new EventHandler(this.changeChart_Click));
            myMenu.MenuItems.Add(changeChart);


        }

        private ZedGraphControl.CursorValueHandler innerHandle;
        private readonly System.Windows.Forms.ContextMenu myMenu;

        private readonly System.Windows.Forms.MenuItem changeChart;

      
        /// <summary>
        /// True only after the 4-point layout; the cursor readout then shows RPM instead of a
        /// percentage.
        /// </summary>
        private bool isInCloseMode = false;
        public void UpdateChart()
        {
            // An empty main list leaves the chart as it was.
            if (mPointList.Count <= 0) return;
            // Any other pointNumber leaves the chart and isInCloseMode unchanged.
            switch (pointNumber)
            {
                case 4:
                    isInCloseMode = true;
                    Draw4PointCurve();
                    break;
    
                case 5:
                    isInCloseMode = false;
                    Draw5PointCurve();
                    break;
                case 6:
                    isInCloseMode = false;
                    Draw6PointCurve();
                    break;
            }
        }
        private void Draw4PointCurve()
        {
            GraphPane pane = this.runningStatusChart.GraphPane;
            // Clearing first means repeated calls redraw from scratch and do not stack curves or
            // text objects.
            pane.CurveList.Clear();
            pane.GraphObjList.Clear();
            pane.Title.Text = MainTitle;

            pane.XAxis.Title.Text = XAsixTitle;
            pane.YAxis.Title.Text = yAsixTitle;
            pane.YAxis.Title.FontSpec.Size = 18;
            pane.XAxis.Title.FontSpec.Size = 18;
            pane.Fill = new Fill(System.Drawing.Color.FromArgb(229, 229, 229));
            // An empty label keeps the curve out of the legend.
            LineItem myCurve = pane.AddCurve("", mPointList, System.Drawing.Color.Black, SymbolType.TriangleDown);
            if (pane.CurveList.Count > 1)
            {
                pane.CurveList.RemoveAt(0);
            }

            pane.XAxis.MajorGrid.IsVisible = true;
            pane.YAxis.MajorGrid.IsVisible = true;
            // X runs from 0 to 100 with a grid line every 5 units.
            pane.XAxis.Scale.Min = 0;
            pane.XAxis.Scale.Max = 100;
            pane.XAxis.Scale.MajorStep = 5;
            // The Y minimum is not set here, so it keeps whatever an earlier draw on this pane
            // left.
            pane.YAxis.Scale.Max = wMaxSpeed;

            pane.YAxis.Scale.MajorStepAuto = true;


            this.runningStatusChart.ContextMenu = myMenu;
            // Removing before adding keeps exactly one subscription, however many times the chart
            // is redrawn.
            this.runningStatusChart.CursorValueEvent -= innerHandle;
            this.runningStatusChart.CursorValueEvent += innerHandle;

            // Turns off ZedGraph's built-in menu, so only myMenu is offered.
            this.runningStatusChart.IsShowContextMenu = false;
            this.runningStatusChart.PointValueFormat = "0";
            this.runningStatusChart.IsEnableZoom = false;

            this.runningStatusChart.IsShowCursorValues = true;
            // Recomputes the axis layout after the scale and data changes; it has to run before
            // Refresh.
            this.runningStatusChart.AxisChange();

            // Refresh is queued on the WPF dispatcher, so it runs later on the UI thread, not
            // during this call.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
            delegate()
            {
                this.runningStatusChart.Refresh();
            }
            ));
        }
        /// <summary>
        /// Written inside the dispatcher lambda below and read after it returns, to build the
        /// readout text.
        /// </summary>
        private double x, y, res;
        /// <summary>
        /// Returns the text that ZedGraph shows at the cursor while IsShowCursorValues is on.
        /// </summary>
        private string runningStatusChart_CursorValueEvent(ZedGraphControl sender, GraphPane pane, System.Drawing.Point mousePt)
        {
            try
            {
                // Invoke is synchronous, so x, y and res are all set before the format step below
                // reads them.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    //
                    // Convert the mouse point to a position within the graph
                    //
                    pane.ReverseTransform((System.Drawing.PointF)mousePt, out x, out y);
                    res = mainWindow.GetPointValueInCurve(x, y, pointNumber, true);
                }));
                // Example: x = 42.5 and res = 1234.4 give "42.50%  1234RPM" in close mode; with
                // res = 37.256 the other mode gives "42.50% 37.26%".
                if (isInCloseMode)
                {
                    return x.ToString("0.00") + "%  " + res.ToString("0") + "RPM";
                }
                else
                {
                    return x.ToString("0.00") + "% " + res.ToString("0.00") + "%";
                }
            }
            catch (Exception e)
            {
                // On any exception the readout is blank instead of failing inside the mouse
                // handler.
                return "";
            }
        }

        /// <summary>
        /// Runs from the "Change Chart" menu item: it hands control to the main window, then writes
        /// a debug message.
        /// </summary>
        private void changeChart_Click(object sender, EventArgs e)
        {
                   
            mainWindow.ChangeView();
            OutputDebugString("clean view!");
        }


        // 5 point
        private void Draw5PointCurve()
        {
            GraphPane pane = this.runningStatusChart.GraphPane;
            pane.CurveList.Clear();
            pane.GraphObjList.Clear();
            pane.Title.Text = MainTitle;

            pane.XAxis.Title.Text = XAsixTitle;
            pane.YAxis.Title.Text = yAsixTitle;
            pane.YAxis.Title.FontSpec.Size = 18;
            pane.XAxis.Title.FontSpec.Size = 18;
            pane.Fill = new Fill(System.Drawing.Color.FromArgb(229, 229, 229));

            LineItem myCurve = pane.AddCurve("", mPointList, System.Drawing.Color.Black, SymbolType.TriangleDown);
            LineItem verticalCurve = pane.AddCurve("", mPointDashList, System.Drawing.Color.Red, SymbolType.VDash);
            LineItem floatPointCurve = pane.AddCurve("", mPointFloatList, System.Drawing.Color.Black, SymbolType.TriangleDown);

            if (pane.CurveList.Count > 3)
            {
                pane.CurveList.RemoveAt(0);
            }
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.YAxis.MajorGrid.IsVisible = true;
            // Both axes are fixed from 0 to 101, step 5, so the range is the same whatever the
            // data.
            pane.XAxis.Scale.Min = 0;
            pane.XAxis.Scale.Max = 101;
            pane.XAxis.Scale.MajorStep = 5;


            pane.YAxis.Scale.Min = 0;
            pane.YAxis.Scale.Max = 101;
            pane.YAxis.Scale.MajorStep = 5;

            this.runningStatusChart.ContextMenu = myMenu;
            this.runningStatusChart.CursorValueEvent -= innerHandle;
            this.runningStatusChart.CursorValueEvent +=innerHandle;


            this.runningStatusChart.IsShowContextMenu = false;
            this.runningStatusChart.PointValueFormat = "0.00%";
            this.runningStatusChart.IsEnableZoom = false;

            this.runningStatusChart.IsShowCursorValues = true;
            this.runningStatusChart.AxisChange();

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
            delegate()
            {
                this.runningStatusChart.Refresh();
            }
            ));
        }
        /// <summary>
        /// Same as the 4-point layout except that the Y axis is fixed from 0 to 100, step 5, and
        /// not taken from wMaxSpeed.
        /// </summary>
        private void Draw6PointCurve()
        {
            GraphPane pane = this.runningStatusChart.GraphPane;
            pane.CurveList.Clear();
            pane.GraphObjList.Clear();
            pane.Title.Text = MainTitle;

            pane.XAxis.Title.Text = XAsixTitle;
            pane.YAxis.Title.Text = yAsixTitle;
            pane.YAxis.Title.FontSpec.Size = 18;
            pane.XAxis.Title.FontSpec.Size = 18;
            pane.Fill = new Fill(System.Drawing.Color.FromArgb(229, 229, 229));

            LineItem myCurve = pane.AddCurve("", mPointList, System.Drawing.Color.Black, SymbolType.TriangleDown);

            if (pane.CurveList.Count > 1)
            {
                pane.CurveList.RemoveAt(0);
            }

            pane.XAxis.MajorGrid.IsVisible = true;
            pane.YAxis.MajorGrid.IsVisible = true;
            pane.XAxis.Scale.Min = 0;
            pane.XAxis.Scale.Max = 100;
            pane.XAxis.Scale.MajorStep = 5;


            pane.YAxis.Scale.Min = 0;
            pane.YAxis.Scale.Max = 100;
            pane.YAxis.Scale.MajorStep = 5;

            this.runningStatusChart.ContextMenu = myMenu;
            this.runningStatusChart.CursorValueEvent -= innerHandle;
            this.runningStatusChart.CursorValueEvent += innerHandle;
            this.runningStatusChart.IsShowContextMenu = false;
            this.runningStatusChart.PointValueFormat = "0.00%";
            this.runningStatusChart.IsEnableZoom = false;
            this.runningStatusChart.IsShowCursorValues = true;
            this.runningStatusChart.AxisChange();

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new ThreadStart(
            delegate()
            {
                this.runningStatusChart.Refresh();
            }));
        }

        /// <summary>
        /// Formats point iPt of the curve, for example (12.5, 30) becomes "X:12.5 Y:30"; an index
        /// out of range throws.
        /// </summary>
        public string FormatShowPoint(ZedGraphControl sender, GraphPane pane, CurveItem curve, int iPt)
        {
            return "X:" + curve.Points[iPt].X + " Y:" + curve.Points[iPt].Y;
        }

        /// <summary>
        /// Disposes the hosted WinForms chart control.
        /// </summary>
        public void DisposeCurrent()
        {
            this.runningStatusChart.Dispose();
        }

        public void ClearContent()
        {

        }
    }
}
