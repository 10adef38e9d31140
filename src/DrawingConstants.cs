/*
 * Fixed limits for chart drawing: row and curve counts, plus pen thickness in pixels and half of
 * it.
 */
namespace Prod_FT1601Debugger
{
    /// <summary>
    /// All values are static readonly, set once when the type initializes.
    /// </summary>
    internal static class DrawingConstants
    {
        // 在屏幕上最多允许显示图形的行数
        public static readonly int Rows = 200;

        // 图形上最多的曲线条数
        public static readonly int Columms = 10;

        // 图形的像素宽度
        public static readonly double PenThickness = 1.0;

        // 图形的像素半宽度
        public static readonly double HalfOfPenThickness = PenThickness / 2;

    } // class DrawingConstants

} // namespace Prod_FT1601Debugger
