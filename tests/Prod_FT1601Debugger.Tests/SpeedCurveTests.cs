using Xunit;

namespace Prod_FT1601Debugger.Tests
{
    // The closed-loop speed readout (timer_Tick, CloseRPMCaculation) and the chart's cursor values
    // read the speed between two points of the characteristic curve with InterpolateCurveValue.
    public class SpeedCurveTests
    {
        [Fact]
        public void SpeedBetweenTwoCurvePointsIsInterpolatedAndRounded()
        {
            MainWindow window = EfuseImageTests.NewWindow();

            // Arguments are x1, y1, x2, y2, x: 59 is midway from 20 to 98, giving 1000 + 1000 * 39
            // / 78 = 1500.
            Assert.Equal(1500.0, EfuseImageTests.Call(window, "InterpolateCurveValue", 20.0, 1000.0, 98.0, 2000.0, 59.0));
            // 1000 + 1000 / 78 = 1012.8, which rounds to 1013.
            Assert.Equal(1013.0, EfuseImageTests.Call(window, "InterpolateCurveValue", 20.0, 1000.0, 98.0, 2000.0, 21.0));
            // a vertical step has no slope: the code answers 0 rather than divide by zero
            Assert.Equal(0.0, EfuseImageTests.Call(window, "InterpolateCurveValue", 50.0, 1000.0, 50.0, 2000.0, 50.0));
        }
    }
}
