/*
 * Plots speed against elapsed time in a ZedGraph chart hosted in a WPF user control. SetSpeed
 * appends the pair (seconds since mainWindow.speedStartTime, speed) to a 200-point rolling list. A
 * BackgroundWorker loop redraws the whole curve from that list about every 100 ms, switching to
 * the UI thread with Dispatcher.Invoke. StartDrawingSpeedCurve and StopDrawingSpeedCurve control
 * the loop through CancelAsync and the shared isWorkerStopped flag, and the loop ends only when
 * both are set. A right-click menu can switch the main view, clear the points or open a dialog for
 * the Y-axis range.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using ZedGraph;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace Prod_FT1601Debugger
{
    public partial class RunningSpeedCurve : System.Windows.Controls.UserControl
    {
        private readonly System.Windows.Forms.ContextMenu myMenu;
        private readonly System.Windows.Forms.MenuItem changeChart;
        private MainWindow mainWindow;
        private BackgroundWorker speedWorker;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message);

        public RunningSpeedCurve()
        {
            myMenu = new System.Windows.Forms.ContextMenu();
            // changeChart is reused to create all three menu items, so after the constructor it
            // refers to the last one, Set Y Axis Scale.
            changeChart = new System.Windows.Forms.MenuItem("Change Chart", changeChart_Click);
            myMenu.MenuItems.Add(changeChart);
            changeChart = new System.Windows.Forms.MenuItem("Clear Curve", clearCurve_Click);
            myMenu.MenuItems.Add(changeChart);
            changeChart = new System.Windows.Forms.MenuItem("Set Y Axis Scale", setYAxisScale_Click);
            myMenu.MenuItems.Add(changeChart);
            // The menu has to exist before InitPaneContent runs, because that method attaches it
            // to the chart. InitPaneContent in turn needs the chart that InitializeComponent
            // creates.
            InitializeComponent();
            InitPaneContent();
            mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
            speedWorker = new BackgroundWorker();
            speedWorker.DoWork += speedWorker_DoWork;
            speedWorker.WorkerReportsProgress = true;
            speedWorker.WorkerSupportsCancellation = true;
            // The control starts in the stopped state, overriding the field's false initializer,
            // until StartDrawingSpeedCurve clears the flag.
            isWorkerStopped = true;
        }
        private void speedWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            GraphPane myPane = this.runningSpeedChart.GraphPane;
            while (true)
            {
                try
                {
                    // The loop exits only when cancellation was requested and the stopped flag is
                    // still set. If Start runs after Stop, CancellationPending stays true but the
                    // flag is false, so drawing continues, and a later Stop ends the loop at the
                    // next check.
                    if (speedWorker.CancellationPending && isWorkerStopped)
                    {
                        return;
                    }
                    // With no points, the loop polls every 200 ms and leaves whatever the chart
                    // last drew.
                    if (mOutputPointList.Count == 0)
                    {
                        GC.Collect();
                        System.Threading.Thread.Sleep(200);
                        continue;
                    }
                    Thread.Sleep(100);
                    // 曲线和点列表只在界面线程中修改和绘制
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Each pass rebuilds the curve from scratch rather than updating it.
                        // AxisChange rescales the automatic X axis to the new points, and
                        // Invalidate repaints the chart.
                        myPane.GraphObjList.Clear();
                        myPane.CurveList.Clear();
                        myPane.AddCurve("", mOutputPointList, Color.Black, ZedGraph.SymbolType.None);
                        this.runningSpeedChart.AxisChange();
                        this.runningSpeedChart.Invalidate();
                    }));
                    GC.Collect();
                }
                catch (Exception exp)
                {
                    // Any exception, including one thrown through Dispatcher.Invoke, is only
                    // logged, and the loop tries again, so errors never end the worker.
                    System.Console.WriteLine(exp.ToString());
                    continue;
                }

            }
        }

        public void StartDrawingSpeedCurve()
        {
            try
            {
                // 刚停止的绘制线程还没有退出时, 让它继续绘制
                if (!speedWorker.IsBusy)
                {
                    speedWorker.RunWorkerAsync();
                }
                // Clearing the list after the start makes each new run begin from an empty curve.
                mOutputPointList.Clear();
                isWorkerStopped = false;
            }
            catch (Exception)
            {

            }
        }
        public void StopDrawingSpeedCurve()
        {
            try
            {
                // CancelAsync only raises CancellationPending. The loop also needs isWorkerStopped
                // to be true before it returns.
                speedWorker.CancelAsync();
                isWorkerStopped = true;
            }
            catch (Exception)
            {
            }
        }
        public bool isWorkerStopped = false;

        public void ClearCurvePoint()
        {
            mOutputPointList.Clear();
        }
        /// <summary>
        /// This is a circular buffer of 200 points. Once it is full, each Add overwrites the oldest
        /// point, so the chart shows the latest 200 samples.
        /// </summary>
        public RollingPointPairList mOutputPointList = new RollingPointPairList(200);

        public void SetSpeed(int speed)
        {
            // X is the elapsed time in seconds, so a sample taken 2.5 s after speedStartTime is
            // plotted at x = 2.5.
            mOutputPointList.Add((DateTime.Now - mainWindow.speedStartTime).TotalSeconds, speed);
        }

        private void InitPaneContent()
        {
            GraphPane myPane = this.runningSpeedChart.GraphPane;

            // Set the titles and axis labels
            myPane.Title.Text = "";
            myPane.XAxis.Title.Text = "Time(s)";
            myPane.YAxis.Title.Text = "Speed";

            myPane.XAxis.Type = AxisType.Linear;
            // Scaling a Y linear axis range

            myPane.YAxis.Scale.Min = 0;
            // The Y range starts fixed at 0 to 8000, while X scales automatically. The menu dialog
            // or OnSetCurveMaxValue and OnSetCurveMinValue can change the Y bounds later.
            myPane.YAxis.Scale.Max = 8000;
            myPane.XAxis.Scale.MaxAuto = true;


            // Display the Y axis grid lines,x-axis in major scaling.
            myPane.XAxis.MajorGrid.IsVisible = true;
            myPane.YAxis.MajorGrid.IsVisible = true;

            // Set the Font Size for the "Axis Title" (both X and Y Axis)
            myPane.XAxis.Title.FontSpec.Size = 18f;
            myPane.YAxis.Title.FontSpec.Size = 18f;
            myPane.Fill = new Fill(System.Drawing.Color.FromArgb(229, 229, 229));

            runningSpeedChart.ContextMenu = myMenu;
            // The chart's built-in context menu is turned off so that a right-click shows myMenu.
            // Zoom is off so the mouse cannot alter the axis ranges set here.
            runningSpeedChart.IsShowContextMenu = false;
            runningSpeedChart.IsEnableZoom = false;

            // Calculate the Axis Scale Ranges
            runningSpeedChart.AxisChange();
        }

        private void changeChart_Click(object sender, EventArgs e)
        {
            mainWindow.ChangeView();
            OutputDebugString("change view!");
        }

        private void clearCurve_Click(object sender, EventArgs e)
        {
            mOutputPointList.Clear();
            OutputDebugString("clean curve list");
        }
        private void setYAxisScale_Click(object sender, EventArgs e)
        {
            GraphPane myPane = this.runningSpeedChart.GraphPane;
            UserInputEventWin userInput = new UserInputEventWin();
            System.Windows.Point mousePoint = new System.Windows.Point(0, 0);
            // The dialog opens at a fixed offset from this control's top-left screen corner and
            // starts with the current Y bounds.
            mousePoint = this.PointToScreen(mousePoint);
            userInput.Left = mousePoint.X + 282;
            userInput.Top = mousePoint.Y + 70;
            userInput.YMAX = myPane.YAxis.Scale.Max;
            userInput.YMIN = myPane.YAxis.Scale.Min;
            bool? ret;
            ret = userInput.ShowDialog();
            // The bounds are applied only when the dialog returns true. Cancelling or closing
            // leaves the scale unchanged, and entered values are used as given.
            if (ret == true)
            {
                myPane.YAxis.Scale.Max = userInput.YMAX;
                myPane.YAxis.Scale.Min = userInput.YMIN;
                this.runningSpeedChart.AxisChange();
            }
            userInput.Close();
            userInput = null; 
        }

        private bool gIsDisposed = false;

        protected virtual void Dispose(bool isDisposed) 
        {
            // The flag makes repeated calls do nothing. Only the branch taken when isDisposed is
            // true frees the chart, menu and worker.
            if (!gIsDisposed)
            {
                if (isDisposed)
                {
                    GraphPane myPane = this.runningSpeedChart.GraphPane;
                    myPane.CurveList.Clear();
                    myPane.GraphObjList.Clear();
                    mOutputPointList.Clear();
                    myMenu.Dispose();
                    changeChart.Dispose();
                    speedWorker.Dispose();
                    this.runningSpeedChart.Dispose();
                }
                this.gIsDisposed = true;
            }
        }
        /// <summary>
        /// This public entry point runs the managed cleanup once and suppresses finalization.
        /// </summary>
        public void Disposed() 
        { 
           Dispose(true); 
           GC.SuppressFinalize(this); 
        } 

        public void OnSetCurveMaxValue(double max)
        {
            GraphPane myPane = this.runningSpeedChart.GraphPane;
            // This sets one bound and recomputes the axis immediately, leaving the other bound as
            // it was.
            myPane.YAxis.Scale.Max = max;
            this.runningSpeedChart.AxisChange();
        }
        public void OnSetCurveMinValue(double min)
        {
            GraphPane myPane = this.runningSpeedChart.GraphPane;
            myPane.YAxis.Scale.Min = min;
            this.runningSpeedChart.AxisChange();
        }

        public double yMax=0;
        public double yMin=0;

    }
}
