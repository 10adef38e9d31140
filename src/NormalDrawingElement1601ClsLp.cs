/*
 * Draws a duty-to-value characteristic curve as a WPF element. A caller first stores three curve
 * flags with SetCtrlCurveParam, then calls InitEfuseBuffer. That call zeroes both curve tables,
 * records the control mode and pwm-off flag, and picks how many table points (5, 6 or 7) form the
 * curve; the tables must be filled afterwards. OnRender then runs one drawing routine chosen by
 * the control mode: voltage for 0, current for 1, speed for anything else. Each routine draws
 * arrowed axes and maps every table point to pixels by scaling duty against fDutyMax and the Y
 * value against fStopVLowVRangeMax. It joins consecutive points into one polyline, adds dashed
 * guide lines and text labels through strAxis, and ends with horizontal grid lines. When
 * m_byPwmRevDis is nonzero, the tables are walked from the last point back to the first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Globalization;

using ZedGraph;
using System.Windows.Controls;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// All content is drawn in OnRender from the public fields and the two setup methods. Changing
    /// that state only shows once WPF renders the element again.
    /// </summary>
    class NormalDrawingElement1601ClsLp : FrameworkElement
    {

        /// <summary>
        /// Length of both curve tables. The largest point count, 7, reads at most index 6, both in
        /// the forward loops (i + 2 on the last step) and in the end-of-axis labels (m_i32Cnt - 1),
        /// so ten slots leave room to spare.
        /// </summary>
        public const ushort MAX_BUF_SIZE = 10;
        /// <summary>
        /// These are the point counts InitEfuseBuffer can assign to m_i32Cnt. The drawing routines
        /// compare m_i32Cnt against them (and against the literals 5 and 6) to choose a layout, so
        /// changing a value changes which branch runs.
        /// </summary>
        public const ushort MAX_SPEED_CNT5 = 5;
        public const ushort MAX_SPEED_PWM_CNT6 = 6;
        public const ushort MAX_SPD_98EN_CNT7 = 7;
        public const ushort MAX_VOL_CNT5 = 5;

        /// <summary>
        /// Recomputed from RenderSize at the start of every drawing routine, then trimmed.
        /// yLineHeight loses 10 or 20 px for bottom labels, and xLineWidth loses 40 px after the
        /// axes are drawn. After a render they hold the x-axis row and the plot's right limit, not
        /// the element size.
        /// </summary>
        public double xLineWidth;
        public double yLineHeight;

        /// <summary>
        /// Besides the axes and arrowheads, this pen draws every curve segment in all three charts.
        /// </summary>
        public Pen axisPen = new Pen(Brushes.Yellow, DrawingConstants.PenThickness);//color of x and y axis
        public Pen blackPen = new Pen(Brushes.Black, DrawingConstants.PenThickness);
        /// <summary>
        /// Created with no brush; it is the pen for the horizontal grid lines at the end of each
        /// drawing routine. As a public field its brush can be set from outside.
        /// </summary>
        public Pen gridPen = new Pen(null, DrawingConstants.PenThickness);

        public UInt16 wStopVLow = 1000;
        public UInt16 wStopVRange = 2000;
        public UInt16 wStopVLowVRange = 5000;
        public float fStopSminDutyHyster = 10;
        /// <summary>
        /// Full-scale value of the vertical axis in every chart. A Y table value equal to it maps
        /// to row 0, and 0 maps onto the x-axis. With 10000 and yLineHeight 290, a value of 2500
        /// lands at 290 - 290 * 0.25 = 217.5. Zero here gives float division by zero, so points
        /// become infinite or NaN rather than throwing.
        /// </summary>
        public float fStopVLowVRangeMax = 10000;

        public UInt16 wRunVLow = 0;
        public UInt16 wRunVRange = 0;
        public UInt16 wRunVLowVRange =0;
        public float fRunSminDutyHyster = 0;
        public float fRunVLowVRangeMax = 0;

        /// <summary>
        /// Full-scale value of the duty axis: a table duty equal to it sits at the plot's right
        /// limit, and 0 sits on the y-axis. The reversed branches also test duties against fDutyMax
        /// - 98, which is 2 with the default 100.
        /// </summary>
        public float fDutyMax = 100;
        public byte bySminMode = 1;
        /// <summary>
        /// Chooses the chart in OnRender: 0 voltage, 1 current, any other value speed. It starts at
        /// 2, so the speed chart is drawn until InitEfuseBuffer stores a mode.
        /// </summary>
        private byte m_byCtrlMode = 2;

        public System.Windows.Point stopPoint1;
        public System.Windows.Point stopPoint2;
        public System.Windows.Point stopPoint3;
        public System.Windows.Point runPoint1;
        public System.Windows.Point runPoint2;
        public System.Windows.Point runPoint3;

        /// <summary>
        /// The two tables are read as pairs: index n holds the duty of point n, and
        /// m_fTableCurvesRPM[n] holds its vertical value (speed, current or output duty, by chart).
        /// Only the first m_i32Cnt entries are drawn, in index order, or backwards when
        /// m_byPwmRevDis is nonzero.
        /// </summary>
        public float[] m_fTableCurveDuty = new float[MAX_BUF_SIZE];
        public float[] m_fTableCurvesRPM = new float[MAX_BUF_SIZE];

        /// <summary>
        /// Number of table points that form the curve. Loops run i = 0, 2, 4 while i &lt; m_i32Cnt
        /// - 1, and each step draws points i, i + 1 and i + 2. So 5 points take two steps, and 6 or
        /// 7 take three.
        /// </summary>
        private int m_i32Cnt = MAX_SPEED_CNT5;
        /// <summary>
        /// Curve option flags, compared against 1 or 0. m_byPwmOffDis comes from InitEfuseBuffer
        /// and the other three from SetCtrlCurveParam. A nonzero m_byPwmRevDis makes every chart
        /// draw and label the tables in reverse order.
        /// </summary>
        private byte m_byPwmOffDis = 0;
        private byte m_byCurveEnSpd100 = 0;
        private byte m_byX98Dis = 0;
        private byte m_byPwmRevDis = 0;

        /// <summary>
        /// Read only by the speed chart, where it picks "Speed(RPM)" or "Duty" as the header above
        /// the y-axis.
        /// </summary>
        public bool m_showTopLable = true;

        /// <summary>
        /// Stores the flags only; m_i32Cnt is not recomputed here. InitEfuseBuffer reads
        /// m_byCurveEnSpd100 and m_byX98Dis when it picks the point count, so call this first and
        /// InitEfuseBuffer after it.
        /// </summary>
        public void SetCtrlCurveParam(byte byCurveEnSpd, byte byX98Dis, byte byPwmRevDis)
        {
            m_byCurveEnSpd100 = byCurveEnSpd;
            m_byX98Dis = byX98Dis;
            m_byPwmRevDis = byPwmRevDis;
        }

        /// <summary>
        /// Zeroes all ten entries of both tables, stores the mode and byPwmOffDis, then chooses
        /// m_i32Cnt from the mode and the stored flags. Values written into the tables before this
        /// call are lost. Example: mode 1 with m_byX98Dis = 1 and byPwmOffDis = 0 gives 7 points.
        /// </summary>
        public void InitEfuseBuffer(byte byPwmOffDis, byte byCtrlMode)
        {
            // A byte counter is enough for ten slots. If MAX_BUF_SIZE grew past 255, the counter
            // would wrap to 0 and the loop would never end.
            byte i = 0;

            for (i = 0; i < MAX_BUF_SIZE; i++)
            {
                m_fTableCurveDuty[i] = 0;
                m_fTableCurvesRPM[i] = 0;
            }


            // The mode is stored here, so the next OnRender picks the chart that matches the count
            // chosen below. The branches test the parameter byPwmOffDis rather than the field.
            m_byCtrlMode = byCtrlMode;
            m_byPwmOffDis = byPwmOffDis;

            // Voltage mode ignores byPwmOffDis. It takes 6 points only when m_byCurveEnSpd100 and
            // m_byX98Dis are both 1, and 5 otherwise.
            if (m_byCtrlMode == 0)
            {
                if (m_byCurveEnSpd100 == 1) //2~98% + 100%
                {
                    if (m_byX98Dis == 1)
                    {
                        m_i32Cnt = MAX_SPEED_PWM_CNT6; //(3+3)*2
                    }
                    else
                    {
                        m_i32Cnt = MAX_SPEED_CNT5; //(2+3)*2
                    }
                }
                else //2-98%
                {

                    m_i32Cnt = MAX_SPEED_CNT5; //(2+3)*2
                }
            }
            else
            {
                // In modes other than 0 both arms of this test give the same counts. With
                // m_byX98Dis = 1 the count is 6 if byPwmOffDis is 1, else 7. With m_byX98Dis not 1
                // it is 5 if byPwmOffDis is 1, else 6.
                if (m_byCurveEnSpd100 == 1) //2~98% + 100%
                {
                    if (m_byX98Dis == 1)
                    {
                        if (byPwmOffDis == 1)
                        {
                            m_i32Cnt = MAX_SPEED_PWM_CNT6; //(3+3)*2
                        }
                        else
                        {
                            m_i32Cnt = MAX_SPD_98EN_CNT7; //(3+4)*2
                        }
                    }
                    else
                    {
                        if (byPwmOffDis == 1)
                        {
                            m_i32Cnt = MAX_SPEED_CNT5; //(2+3)*2
                        }
                        else
                        {
                            m_i32Cnt = MAX_SPEED_PWM_CNT6; //(3+3)*2
                        }
                    }

                }
                else //2-98%
                {
                    if (m_byX98Dis == 1)
                    {
                        if (byPwmOffDis == 1)
                        {
                            m_i32Cnt = MAX_SPEED_PWM_CNT6; //(3+3)*2
                        }
                        else
                        {
                            m_i32Cnt = MAX_SPD_98EN_CNT7; //(3+4)*2
                        }
                    }
                    else
                    {
                        if (byPwmOffDis == 1)
                        {
                            m_i32Cnt = MAX_SPEED_CNT5; //(2+3)*2
                        }
                        else
                        {
                            m_i32Cnt = MAX_SPEED_PWM_CNT6; //(3+3)*2
                        }
                    }
                }

            }
        }

        // draw text in canvas
        public void strAxis(DrawingContext dct, string strText, System.Windows.Point xTextPnt)
        {
            // Every label in the three charts goes through here, in light blue Verdana. The point
            // given is the text's top-left corner, and text wraps within 90 px by 80 px. The en-us
            // culture only steers text layout; the number strings passed in were formatted by
            // their callers' ToString calls.
            int iTextLen = strText.Length;

            FormattedText formattedText = new FormattedText(
               strText,
               System.Globalization.CultureInfo.GetCultureInfo("en-us"),
               FlowDirection.LeftToRight,
               new Typeface("Verdana"),
               32,
               System.Windows.Media.Brushes.LightBlue
            );

            formattedText.MaxTextWidth = 90;
            formattedText.MaxTextHeight = 80;
            // Applies size 12 over the whole string, from index 0 for its full length, replacing
            // the 32 given to the constructor.
            formattedText.SetFontSize(12, 0, iTextLen);

            dct.DrawText(formattedText, xTextPnt);
        }

        // Render visible elements into DrawingContext context.
        protected override void OnRender(DrawingContext drawingContext)
        {
            // Exactly one chart is drawn per render, chosen by the mode InitEfuseBuffer stored.
            base.OnRender(drawingContext);

            if (m_byCtrlMode == 0)
                DrawingVoltageCurve(drawingContext); // ByVoltage
            else if (m_byCtrlMode == 1)
                DrawingCurrentCurve(drawingContext); // ByCurrent
            else
                DrawingSpeedCurve(drawingContext); // ByActSpeed
        }

        /// <summary>
        /// Speed chart. The plot's origin is (70, yLineHeight), with yLineHeight = floor(height) -
        /// 10. Four layouts differ by m_i32Cnt: 7, 5, 6 with both the x98 and pwm-off flags, and 6
        /// otherwise. Each layout decides which dashed guides mark which points.
        /// </summary>
        protected void DrawingSpeedCurve(DrawingContext drawingContext)
        {
            // Row spacing for the grid lines drawn last: the element height divided by
            // DrawingConstants.Rows and floored to whole pixels.
            double xSquareWidth = Math.Floor(this.RenderSize.Width / DrawingConstants.Columms);
            double ySquareHeight = Math.Floor(this.RenderSize.Height / DrawingConstants.Rows);

            // Floored to whole pixels and written to the public fields, so every render overwrites
            // what the previous one left there.
            xLineWidth = Math.Floor(this.RenderSize.Width);
            yLineHeight = Math.Floor(this.RenderSize.Height);

            DrawingContext dc = drawingContext;
            // Pixel x of the y-axis and the plot's left edge. The 70 px to its left hold the Y
            // value labels, which are drawn at x = 10.
            byte bAxisX_x = 70;
            // Leaves 10 px under the x-axis for the duty labels, whose tops sit on the axis row.
            yLineHeight -= 10;

            //draw the two axis lines x and y
            Point p1 = new Point(bAxisX_x, yLineHeight);//x,y
            Point p2 = new Point(xLineWidth, yLineHeight);

            // The x-axis spans from the y-axis to the full floored width, before the 40 px trim
            // below.
            dc.DrawLine(axisPen, p1, p2);

            // Two strokes reaching 5 px back and 3 px above and below the right end form the
            // x-axis arrowhead.
            p1 = new Point(xLineWidth, yLineHeight);
            p2 = new Point(xLineWidth - 5, yLineHeight - 3);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(xLineWidth, yLineHeight);
            p2 = new Point(xLineWidth - 5, yLineHeight + 3);

            dc.DrawLine(axisPen, p1, p2);

            // The y-axis runs from the x-axis row up to row 0.
            p1 = new Point(bAxisX_x, yLineHeight);//x,y
            p2 = new Point(bAxisX_x, 0);

            dc.DrawLine(axisPen, p1, p2);

            // Arrowhead at the y-axis top: strokes 3 px to each side and 5 px down.
            p1 = new Point(bAxisX_x, 0);
            p2 = new Point(bAxisX_x + 3, 5);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(bAxisX_x, 0);
            p2 = new Point(bAxisX_x - 3, 5);

            dc.DrawLine(axisPen, p1, p2);

            // The curve's right limit moves 40 px in from the arrow tip, leaving room for the
            // "Duty" label at xLineWidth + 10. Example: width 600 gives a limit of 560, so with
            // the axis at 70 a duty of 50 of 100 maps to 490 * 0.5 + 70 = 315.
            xLineWidth -= 40;

            // f3_y and f4_x start at 0 only to satisfy definite assignment. f4_x gets its real
            // value on step i = 0 before any guide reads it: the x of the second point drawn.
            // Later guides use it as their left end instead of the y-axis.
            float f1_x, f1_y, f2_x, f2_y, f3_x, f3_y = 0, f4_x = 0;

            // Dashed guide pen: dashes of 3 and gaps of 6 in units of its 1 px thickness, with the
            // pattern starting 2 units in. Guides are either horizontal, from the y-axis or from
            // f4_x to a point, or vertical, from a point down to the x-axis.
            Pen lightPen = new Pen(Brushes.LightGray, 1);
            lightPen.DashStyle = new DashStyle(new List<double> { 3, 6 }, 2);

            // Forward order: point n is read from table index n. Each step draws the segment from
            // index i to i + 1, then from i + 1 to i + 2. For 5 points that is 0-1-2 and 2-3-4,
            // with index 2 computed on both steps.
            if (m_byPwmRevDis == 0)
            {
                for (int i = 0; i < m_i32Cnt-1; i += 2)
                {
                    // Seven points, indices 0 to 6, in three steps. Guides mark points 2 and 3 on
                    // step i = 2, points 4 and 5 on step i = 4, and end with a vertical from point
                    // 6. Points 0 and 1 get none.
                    if (m_i32Cnt == MAX_SPD_98EN_CNT7) //(3+4)*2
                    {
                        // x = axis + plot width * duty / fDutyMax, and y = yLineHeight minus the
                        // same fraction of yLineHeight for the Y value. Example: plot 70 to 560,
                        // yLineHeight 290, duty 20 and value 2000 give x = 98 + 70 = 168 and y =
                        // 290 - 58 = 232.
                        f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                        f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 1] / fDutyMax) + bAxisX_x);//Duty-1
                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1

                        // A second point whose duty is exactly 98 is drawn 5 duty units left, at
                        // 93. Its label below sits at the same shifted spot but reads "98". The
                        // float comparison matches only an exact 98 in the table.
                        if (m_fTableCurveDuty[i + 1] == 98)
                        {
                            f2_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[i + 1] - 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1-99
                        }


                        // True only on the first step. It keeps point 1's column as the left end
                        // for later horizontal guides.
                        if (i + 1 == 1)
                            f4_x = f2_x;

                        Point Curr_P0 = new Point(f1_x, f1_y);
                        Point Curr_P1 = new Point(f2_x, f2_y);
                        dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                        // Last step (i = 4): point 4 gets a horizontal guide from the y-axis and a
                        // vertical one. Point 5 gets a horizontal from point 1's column and a
                        // vertical.
                        if ((m_i32Cnt == MAX_SPD_98EN_CNT7) && (i == 4))
                        {
                            Point P0 = new Point(bAxisX_x, f1_y);
                            Point P1 = Curr_P0;
                            dc.DrawLine(lightPen, P0, P1);

                            Point P2 = Curr_P0;
                            Point P3 = new Point(f1_x, yLineHeight);
                            dc.DrawLine(lightPen, P2, P3);

                            Point P4 = new Point(f4_x, f2_y);
                            Point P5 = Curr_P1;
                            dc.DrawLine(lightPen, P4, P5);

                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);
                            dc.DrawLine(lightPen, P6, P7);
                        }

                        // The same four guides on step i = 2, for points 2 and 3.
                        if (i == 2)
                        {
                            Point P0 = new Point(bAxisX_x, f1_y);
                            Point P1 = Curr_P0;
                            dc.DrawLine(lightPen, P0, P1);

                            Point P2 = Curr_P0;
                            Point P3 = new Point(f1_x, yLineHeight);
                            dc.DrawLine(lightPen, P2, P3);

                            Point P4 = new Point(f4_x, f2_y);
                            Point P5 = Curr_P1;
                            dc.DrawLine(lightPen, P4, P5);

                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);
                            dc.DrawLine(lightPen, P6, P7);
                        }

                        // This step's third point is also the first point of the next step, which
                        // is what joins consecutive steps into one polyline.
                        f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 2] / fDutyMax) + bAxisX_x); //Duty-2
                        f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));//Speed-2

                        Point P1_1 = new Point(f3_x, f3_y);

                        dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                        // i + 2 == 6 holds only on the last step. It drops a vertical guide from
                        // point 6, where the curve ends.
                        if ((m_i32Cnt == MAX_SPD_98EN_CNT7) && ((i + 2 == 6)))
                        {
                            Point P2_1 = P1_1;
                            Point P2_2 = new Point(f3_x, yLineHeight);
                            dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                        }
                    }
                    else if (m_i32Cnt == MAX_SPEED_CNT5) //(2+3)*2)
                    {
                        // Five points, indices 0 to 4, in two steps, with no duty-98 shift in this
                        // layout. Step i = 2 marks point 2 with both guides and point 3 with a
                        // vertical. After the second segment it adds a horizontal from point 1's
                        // column to point 4 and a vertical from point 4.
                        f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                        f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 1] / fDutyMax) + bAxisX_x);//Duty-1
                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1

                        if (i + 1 == 1)
                            f4_x = f2_x; //Duty-1

                        Point Curr_P0 = new Point(f1_x, f1_y);
                        Point Curr_P1 = new Point(f2_x, f2_y);

                        dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                        if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))
                        {
                            Point P0 = new Point(bAxisX_x, f1_y);
                            Point P1 = Curr_P0;
                            dc.DrawLine(lightPen, P0, P1);

                            Point P2 = Curr_P0;
                            Point P3 = new Point(f1_x, yLineHeight);
                            dc.DrawLine(lightPen, P2, P3);

                            Point P4 = new Point(f4_x, f2_y);
                            Point P5 = Curr_P1;
                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);
                            dc.DrawLine(lightPen, P6, P7);
                        }

                        // The third point, index 2 or 4, ends this step's polyline piece.
                        f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 2] / fDutyMax) + bAxisX_x); //Duty-2
                        f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));//Speed-2

                        Point P1_1 = new Point(f3_x, f3_y);

                        dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                        if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))
                        {
                            Point P3_1 = new Point(f4_x, f3_y);
                            Point P3_2 = P1_1;
                            dc.DrawLine(lightPen, P3_1, P3_2);

                            Point P2_1 = P1_1;
                            Point P2_2 = new Point(f3_x, yLineHeight);
                            dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                        }
                    }
                    else
                    {
                        // Six points with both m_byX98Dis and m_byPwmOffDis set. Here the duty-98
                        // shift applies to each step's first and third points, not the second.
                        // Steps i = 2 and i = 4 mark their first point, with the horizontal
                        // starting at the y-axis on step 2 and at point 1's column on step 4. They
                        // also drop a vertical from their second point.
                        if (m_byX98Dis == 1 && m_byPwmOffDis == 1)
                        {
                            f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                            f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                            f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 1] / fDutyMax) + bAxisX_x);//Duty-1
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[i] == 98)
                                    {
                                        f1_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[i] - 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));//Speed-1-99
                                    }
                                }
                            }

                            if (i + 1 == 1)
                                f4_x = f2_x;

                            Point Curr_P0 = new Point(f1_x, f1_y);
                            Point Curr_P1 = new Point(f2_x, f2_y);

                            dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && ((i != 0)))
                            {
                                Point P0;
                                if (i == 2)
                                    P0 = new Point(bAxisX_x, f1_y);
                                else
                                    P0 = new Point(f4_x, f1_y);

                                Point P1 = Curr_P0;

                                dc.DrawLine(lightPen, P0, P1);

                                Point P2 = Curr_P0;
                                Point P3 = new Point(f1_x, yLineHeight);
                                dc.DrawLine(lightPen, P2, P3);

                                Point P4 = new Point(f4_x, f2_y);
                                Point P5 = Curr_P1;
                                Point P6 = Curr_P1;
                                Point P7 = new Point(f2_x, yLineHeight);

                                dc.DrawLine(lightPen, P6, P7);
                            }

                            // With six points the last step (i = 4) draws only segment 4-5.
                            // Stopping here keeps the curve from reaching index 6, which lies past
                            // the sixth point and was zeroed by InitEfuseBuffer.
                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && ((i == m_i32Cnt - 2)))
                                break;

                            f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 2] / fDutyMax) + bAxisX_x); //Duty-2
                            f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));//Speed-2

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[i + 2] == 98)
                                    {
                                        f3_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[i + 2] - 5) / fDutyMax) + bAxisX_x);//Duty-2-99
                                    }
                                }
                            }

                            Point P1_1 = new Point(f3_x, f3_y);
                            dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                            if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))
                            {
                                Point P3_1 = new Point(f4_x, f3_y);
                                Point P3_2 = P1_1;

                                dc.DrawLine(lightPen, P3_1, P3_2);

                                Point P2_1 = P1_1;
                                Point P2_2 = new Point(f3_x, yLineHeight);

                                dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                            }
                        }
                        else {
                            // Six points without the combined flags: no duty-98 shift. A full set
                            // of guides for points 4 and 5 appears only on the last step, which
                            // stops after segment 4-5 in the same way.
                            f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                            f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                            f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 1] / fDutyMax) + bAxisX_x);//Duty-1
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1

                            if (i + 1 == 1)
                                f4_x = f2_x;

                            Point Curr_P0 = new Point(f1_x, f1_y);
                            Point Curr_P1 = new Point(f2_x, f2_y);
                            dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                            // Point 4 gets a horizontal from the y-axis and a vertical. Point 5
                            // gets a horizontal from point 1's column and a vertical.
                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && (i == 4))
                            {
                                Point P0 = new Point(bAxisX_x, f1_y);
                                Point P1 = Curr_P0;
                                dc.DrawLine(lightPen, P0, P1);

                                Point P2 = Curr_P0;
                                Point P3 = new Point(f1_x, yLineHeight);
                                dc.DrawLine(lightPen, P2, P3);

                                Point P4 = new Point(f4_x, f2_y);
                                Point P5 = Curr_P1;
                                dc.DrawLine(lightPen, P4, P5);

                                Point P6 = Curr_P1;
                                Point P7 = new Point(f2_x, yLineHeight);
                                dc.DrawLine(lightPen, P6, P7);
                            }

                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && ((i == m_i32Cnt - 2)))
                                break;

                            f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 2] / fDutyMax) + bAxisX_x); //Duty-2
                            f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));//Speed-2

                            Point P1_1 = new Point(f3_x, f3_y);

                            dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                            if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))
                            {
                                Point P3_1 = new Point(f4_x, f3_y);
                                Point P3_2 = P1_1;

                                dc.DrawLine(lightPen, P3_1, P3_2);

                                Point P2_1 = P1_1;
                                Point P2_2 = new Point(f3_x, yLineHeight);

                                dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                            }
                        }
                    }
                }

            }
            else
            {
                // Reverse order: iCurrIndex is the last point, and step i reads iCurrIndex - i, -
                // (i + 1) and - (i + 2), walking the tables down to index 0. For 5 points the
                // steps read 4-3-2 and 2-1-0. The byte holds 4, 5 or 6 for the counts
                // InitEfuseBuffer sets.
                byte iCurrIndex = (byte)(m_i32Cnt - 1);
                for (int i = 0; i < m_i32Cnt-1; i += 2)
                {
                    // Seven points read as 6-5-4, 4-3-2, then 2-1-0. Here f4_x ends up as the
                    // column of index 5.
                    if (m_i32Cnt == MAX_SPD_98EN_CNT7) //1+3+2+1
                    {
                        f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                        f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 1)] / fDutyMax) + bAxisX_x);//Duty-1
                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1

                        // The reverse counterpart of the forward 98 shift. A second point whose
                        // duty equals fDutyMax - 98 (2 by default) is drawn 5 units right, at 7.
                        if (m_fTableCurveDuty[iCurrIndex - (i + 1)] == fDutyMax - 98)
                        {
                            f2_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[iCurrIndex - (i + 1)] + 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1-99
                        }

                        if (i + 1 == 1)
                            f4_x = f2_x;

                        Point Curr_P0 = new Point(f1_x, f1_y);
                        Point Curr_P1 = new Point(f2_x, f2_y);
                        dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                        // Horizontal guide from the y-axis to the step's first point, for indices
                        // 6 and 4 but not for index 2 on step i = 4.
                        Point P0 = new Point(bAxisX_x, f1_y);
                        Point P1 = Curr_P0;
                        if (i != 4)
                            dc.DrawLine(lightPen, P0, P1);

                        // Only on the last step: a horizontal to index 1 that starts at the column
                        // of index 5.
                        Point P4 = new Point(f4_x, f2_y);
                        Point P5 = Curr_P1;
                        if (i + 1 == 5)
                            dc.DrawLine(lightPen, P4, P5);

                        // Every step drops a vertical from its second point: indices 5, 3 and 1.
                        Point P6 = Curr_P1;
                        Point P7 = new Point(f2_x, yLineHeight);
                        dc.DrawLine(lightPen, P6, P7);

                        f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 2)] / fDutyMax) + bAxisX_x); //Duty-2
                        f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 2)] / fStopVLowVRangeMax));//Speed-2

                        Point P1_1 = new Point(f3_x, f3_y);

                        dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                        // Vertical from index 0, the end of the curve in this order.
                        if ((m_i32Cnt == MAX_SPD_98EN_CNT7) && ((i + 2 == 6)))
                        {
                            Point P2_1 = P1_1;
                            Point P2_2 = new Point(f3_x, yLineHeight);
                            dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                        }
                    }
                    else if (m_i32Cnt == MAX_SPEED_CNT5) //1+3+1
                    {
                        // Five points read as 4-3-2 and 2-1-0. Step i = 0 marks indices 4 and 3
                        // with both guides. Step i = 2 adds a horizontal from the y-axis to index
                        // 1. Each step ends with a vertical from its third point, index 2 and then
                        // index 0.
                        f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                        f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 1)] / fDutyMax) + bAxisX_x);//Duty-1
                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1

                        if (i + 1 == 1)
                            f4_x = f2_x; //Duty-1

                        Point Curr_P0 = new Point(f1_x, f1_y);
                        Point Curr_P1 = new Point(f2_x, f2_y);
                        dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                        if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 0))
                        {
                            Point P0 = new Point(bAxisX_x, f1_y);
                            Point P1 = Curr_P0;
                            dc.DrawLine(lightPen, P0, P1);

                            Point P2 = Curr_P0;
                            Point P3 = new Point(f1_x, yLineHeight);
                            dc.DrawLine(lightPen, P2, P3);

                            Point P4 = new Point(bAxisX_x, f2_y);
                            Point P5 = Curr_P1;
                            dc.DrawLine(lightPen, P4, P5);

                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);
                            dc.DrawLine(lightPen, P6, P7);
                        }

                        if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))//2-96 up
                        {
                            Point P4 = new Point(bAxisX_x, f2_y);
                            Point P5 = Curr_P1;
                            dc.DrawLine(lightPen, P4, P5);

                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);
                        }

                        f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 2)] / fDutyMax) + bAxisX_x); //Duty-2
                        f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 2)] / fStopVLowVRangeMax));//Speed-2

                        Point P1_1 = new Point(f3_x, f3_y);

                        dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                        Point P3_1 = new Point(f4_x, f3_y);
                        Point P3_2 = P1_1;

                        Point P2_1 = P1_1;
                        Point P2_2 = new Point(f3_x, yLineHeight);
                        dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                    }
                    else
                    {
                        if (m_byX98Dis == 1 && m_byPwmOffDis == 1)
                        {
                            // Six points with both flags set, read as 5-4-3, 3-2-1, then 1-0. The
                            // fDutyMax - 98 shift applies to each step's second and third points.
                            // Every step drops verticals from its first and second points.
                            f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                            f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                            f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 1)] / fDutyMax) + bAxisX_x);//Duty-1
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[iCurrIndex - (i + 1)] == fDutyMax - 98)
                                    {
                                        f2_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[iCurrIndex - (i + 1)] + 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1-99
                                    }
                                }
                            }

                            if (i + 1 == 1)
                                f4_x = f2_x; //Duty-1

                            Point Curr_P0 = new Point(f1_x, f1_y);
                            Point Curr_P1 = new Point(f2_x, f2_y);
                            dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                            // On the last step the horizontal to index 1 starts at index 4's
                            // column; earlier steps start at the y-axis.
                            if (i == 4)
                            {
                                Point P0 = new Point(f4_x, f1_y);
                                Point P1 = Curr_P0;
                                dc.DrawLine(lightPen, P0, P1);

                            }
                            else
                            {
                                Point P0 = new Point(bAxisX_x, f1_y);
                                Point P1 = Curr_P0;
                                dc.DrawLine(lightPen, P0, P1);
                            }

                            Point P2 = Curr_P0;
                            Point P3 = new Point(f1_x, yLineHeight);
                            dc.DrawLine(lightPen, P2, P3);

                            Point P4 = new Point(f4_x, f2_y);
                            Point P5 = Curr_P1;
                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);

                            dc.DrawLine(lightPen, P6, P7);

                            // Step i = 4 would next read index iCurrIndex - 6 = -1, which throws
                            // IndexOutOfRangeException. The break ends the curve at index 0 first.
                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && ((i == m_i32Cnt - 2)))
                                break;

                            f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 2)] / fDutyMax) + bAxisX_x); //Duty-2
                            f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 2)] / fStopVLowVRangeMax));//Speed-2

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[iCurrIndex - (i + 2)] == fDutyMax - 98)
                                    {
                                        f3_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[iCurrIndex - (i + 2)] + 5) / fDutyMax) + bAxisX_x);//Duty-2-99
                                    }
                                }
                            }

                            Point P1_1 = new Point(f3_x, f3_y);
                            dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                            if ((m_i32Cnt == 5) && (i == 2))
                            {
                                Point P3_1 = new Point(f4_x, f3_y);
                                Point P3_2 = P1_1;

                                dc.DrawLine(lightPen, P3_1, P3_2);

                                Point P2_1 = P1_1;
                                Point P2_2 = new Point(f3_x, yLineHeight);

                                dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                            }
                        }
                        else
                        {
                            // Six points without the combined flags, read in the same order with
                            // no duty shift. Step i = 0 adds a horizontal from the y-axis to index
                            // 4. Step i = 4 adds a horizontal to index 1 and a vertical from index
                            // 0.
                            f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                            f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                            f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 1)] / fDutyMax) + bAxisX_x);//Duty-1
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1

                            if (i + 1 == 1)
                                f4_x = f2_x; //Duty-1

                            Point Curr_P0 = new Point(f1_x, f1_y);
                            Point Curr_P1 = new Point(f2_x, f2_y);
                            dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                            // Only the horizontal to the first step's second point, index 4, is
                            // drawn here.
                            if ((m_i32Cnt == 6) && (i == 0))
                            {
                                Point P4 = new Point(bAxisX_x, f2_y);
                                Point P5 = Curr_P1;
                                dc.DrawLine(lightPen, P4, P5);

                                Point P6 = Curr_P1;
                                Point P7 = new Point(f2_x, yLineHeight);
                            }

                            // On the last step, a horizontal from the y-axis reaches index 1, and
                            // a vertical drops from index 0.
                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && (i == 4))
                            {
                                Point P0 = new Point(bAxisX_x, f1_y);
                                Point P1 = Curr_P0;
                                dc.DrawLine(lightPen, P0, P1);

                                Point P2 = Curr_P0;
                                Point P3 = new Point(f1_x, yLineHeight);

                                Point P4 = new Point(f4_x, f2_y);
                                Point P5 = Curr_P1;
                                Point P6 = Curr_P1;
                                Point P7 = new Point(f2_x, yLineHeight);

                                dc.DrawLine(lightPen, P6, P7);
                            }

                            // Stops before reading index -1, as in the branch above.
                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && ((i == m_i32Cnt - 2)))
                                break;

                            f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 2)] / fDutyMax) + bAxisX_x); //Duty-2
                            f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 2)] / fStopVLowVRangeMax));//Speed-2

                            Point P1_1 = new Point(f3_x, f3_y);

                            dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                            if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))
                            {
                                Point P3_1 = new Point(f4_x, f3_y);
                                Point P3_2 = P1_1;

                                dc.DrawLine(lightPen, P3_1, P3_2);

                                Point P2_1 = P1_1;
                                Point P2_2 = new Point(f3_x, yLineHeight);

                                dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                            }
                        }
                    }
                }
            }

            // From here on, labels are drawn through strAxis with each point as the text's
            // top-left corner.
            string strHdr;
            if (m_showTopLable)
            {
                strHdr = "Speed(RPM)";
            }
            else
            {
                strHdr = "Duty";
            }

            // The header sits 3 px right of the y-axis top.
            Point xTextPnt = new System.Windows.Point(bAxisX_x + 3, 0);
            strAxis(dc, strHdr, xTextPnt);

            string strAxisDuty = "Duty";
            // "Duty" is drawn 10 px past the plot's right limit and 18 px above the x-axis, next
            // to the arrowhead.
            xTextPnt = new System.Windows.Point(xLineWidth + 10, yLineHeight - 18);
            strAxis(dc, strAxisDuty, xTextPnt);

            string strAxisDutyMax = "";

            // The right-end label shows the duty at the end of the curve in drawing order: the
            // last index forward, index 0 in reverse. It uses default float formatting plus "%",
            // so 98.5 shows as "98.5%".
            if (m_byPwmRevDis == 0)
                strAxisDutyMax = m_fTableCurveDuty[m_i32Cnt - 1].ToString() + "%";
            else
                strAxisDutyMax = m_fTableCurveDuty[0].ToString() + "%";

            // Placed 15 px left of the plot's right limit, with its top on the x-axis.
            xTextPnt = new System.Windows.Point(xLineWidth - 15, yLineHeight);
            strAxis(dc, strAxisDutyMax, xTextPnt);

            // f1 is an int, so f1 / fDutyMax is float 0 and the "0" label lands 10 px left of the
            // y-axis.
            var f1 = 0;
            string strNum2 = f1.ToString();
            xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (f1 / fDutyMax) + bAxisX_x - 10, yLineHeight);
            strAxis(dc, strNum2, xTextPnt);

            strNum2 = m_fTableCurveDuty[1].ToString() + "%";
            xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[1] / fDutyMax) + bAxisX_x - 10, yLineHeight);

            // Y value of index 1, drawn at x = 10 and 8 px above the point's height. Comparing the
            // text with "0" drops the label when the value is zero.
            string strConditionName = m_fTableCurvesRPM[1].ToString();
            if (strConditionName.CompareTo("0") != 0)
            {
                xTextPnt = new System.Windows.Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[1] / fStopVLowVRangeMax));
                strAxis(dc, strConditionName, xTextPnt);
            }

            // Label for the last index's Y value. Setting the text to "0" hides it whenever
            // m_byCurveEnSpd100 and m_byX98Dis are both 1.
            strConditionName = m_fTableCurvesRPM[m_i32Cnt - 1].ToString();
            if ((m_byCurveEnSpd100 == 1) && (m_byX98Dis == 1))
            {
                strConditionName = "0";
            }

            if (strConditionName.CompareTo("0") != 0)
            {
                xTextPnt = new System.Windows.Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[m_i32Cnt - 1] / fStopVLowVRangeMax));
                strAxis(dc, strConditionName, xTextPnt);
            }

            int k;
            float f;
            string strCurr, strConditionSpeed;
            // Labels the interior indices 2 through m_i32Cnt - 2: 2 to 3 for five points, 2 to 4
            // for six, 2 to 5 for seven. A duty of 98 is placed at 93 to match the shifted curve
            // point. A duty of 0 gets no duty label.
            if (m_byPwmRevDis == 0)
            {

                for (k = 2; k < m_i32Cnt - 1; k++)
                {
                    f = m_fTableCurveDuty[k];
                    if ((f == 98))
                        f = f - 5;

                    if (f == 0)
                        strCurr = f.ToString();
                    else
                    {
                        // ToString("0") rounds to a whole number, so 12.6 prints as "13%". The
                        // position still uses the unrounded value.
                        strCurr = f.ToString("0") + "%";
                        xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (f / fDutyMax) + bAxisX_x - 10, yLineHeight);

                        // The shifted 98 is labelled with its real value and no percent sign.
                        if ((m_fTableCurveDuty[k] == 98))
                        {
                            f = m_fTableCurveDuty[k];
                            strCurr = f.ToString("0");
                        }
                        strAxis(dc, strCurr, xTextPnt);
                    }

                    // Y value label for the same index; a zero value prints "0" and is dropped.
                    strConditionSpeed = m_fTableCurvesRPM[k].ToString();

                    if (strConditionSpeed.CompareTo("0") != 0)
                    {
                        xTextPnt = new System.Windows.Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[k] / fStopVLowVRangeMax));
                        strAxis(dc, strConditionSpeed, xTextPnt);
                    }
                }
            }
            else
            {
                // Adjust Left Marks to Right, For example: 8 to 98, 14 to 98.
                // Left Mark: m_fTableCurveDuty[2] = 2, 8; m_fTableCurveDuty[4] = 14, 20.
                for (k = 2; k < m_i32Cnt - 1; k++)
                {
                    // A duty of exactly 2 is positioned at 8 but still written "2%". A duty equal
                    // to fDutyMax gets no duty label.
                    f = m_fTableCurveDuty[k];
                    if ((f == 2))
                        f = f + 6;

                    // Comparing against fDutyMax - 0 is the same as comparing against fDutyMax;
                    // the end-of-axis label already covers that spot.
                    if (f == fDutyMax - 0)
                        strCurr = f.ToString();
                    else
                    {
                        strCurr = f.ToString("0") + "%";
                        xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (f / fDutyMax) + bAxisX_x - 10, yLineHeight);

                        if ((m_fTableCurveDuty[k] == 2))
                        {
                            f = m_fTableCurveDuty[k];
                            strCurr = f.ToString("0") + "%";
                        }

                        strAxis(dc, strCurr, xTextPnt);
                    }

                    strConditionSpeed = m_fTableCurvesRPM[k].ToString();

                    if (strConditionSpeed.CompareTo("0") != 0)
                    {
                        xTextPnt = new System.Windows.Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[k] / fStopVLowVRangeMax));
                        strAxis(dc, strConditionSpeed, xTextPnt);
                    }
                }
            }

            // Grid lines start at row 0 and span from the y-axis to the plot's right limit. The
            // loop runs floor(DrawingConstants.Rows * 1.75) + 1 times, stepping down by
            // ySquareHeight.
            p1 = new Point(bAxisX_x, 0);//x,y   
            p2 = new Point(xLineWidth, 0);

            //draw mid lines
            for (int i = 0; i <= DrawingConstants.Rows * 1.75; i++)
            {

                // The guideline set snaps the line to the pixel grid at p2.Y plus or minus half
                // the pen thickness, so a thin horizontal line stays sharp. Each push needs its
                // Pop before the next line, or later drawing would inherit the snapping.
                dc.PushGuidelineSet(
              new GuidelineSet(null, new double[]{
            p2.Y - DrawingConstants.HalfOfPenThickness,
            p2.Y + DrawingConstants.HalfOfPenThickness})
        );

                dc.DrawLine(gridPen, p1, p2);

                // Undoes the most recent push.
                dc.Pop();

                // Point is a struct, so Offset moves these local values down one row in place.
                p1.Offset(0, ySquareHeight);
                p2.Offset(0, ySquareHeight);
            }
        }

        // Prod_FT1601Debugger: ByCurrent
        protected void DrawingCurrentCurve(DrawingContext drawingContext)
        {
            // Current chart: the same four forward and reverse layouts as the speed chart, with
            // the axis at x = 50 and 20 px left under the x-axis. It differs in a few guide
            // choices, the "Current(A)" header, and Y labels with three decimals at x = 6.
            double xSquareWidth = Math.Floor(this.RenderSize.Width / DrawingConstants.Columms);
            double ySquareHeight = Math.Floor(this.RenderSize.Height / DrawingConstants.Rows);

            xLineWidth = Math.Floor(this.RenderSize.Width);
            yLineHeight = Math.Floor(this.RenderSize.Height);

            DrawingContext dc = drawingContext;
            // The left margin is 50 px, narrower than the speed chart's 70. The three-decimal Y
            // labels start at x = 6.
            byte bAxisX_x = 50;
            yLineHeight -= 20;

            //draw the two axis lines x and y
            Point p1 = new Point(bAxisX_x, yLineHeight);//x,y
            Point p2 = new Point(xLineWidth, yLineHeight);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(xLineWidth, yLineHeight);
            p2 = new Point(xLineWidth - 5, yLineHeight - 3);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(xLineWidth, yLineHeight);
            p2 = new Point(xLineWidth - 5, yLineHeight + 3);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(bAxisX_x, yLineHeight);//x,y
            p2 = new Point(bAxisX_x, 0);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(bAxisX_x, 0);
            p2 = new Point(bAxisX_x + 3, 5);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(bAxisX_x, 0);
            p2 = new Point(bAxisX_x - 3, 5);

            dc.DrawLine(axisPen, p1, p2);

            // Same 40 px trim as the speed chart, leaving room for the "Duty" label at the right.
            xLineWidth -= 40;

            float f1_x, f1_y, f2_x, f2_y, f3_x, f3_y = 0, f4_x = 0;

            Pen lightPen = new Pen(Brushes.LightGray, 1);
            lightPen.DashStyle = new DashStyle(new List<double> { 3, 6 }, 2);

            // Forward order and step pattern match the speed chart: each step draws i to i + 1 and
            // then i + 1 to i + 2.
            if (m_byPwmRevDis == 0)
            {
                for (int i = 0; i < m_i32Cnt-1; i += 2)
                {
                    if (m_i32Cnt == MAX_SPD_98EN_CNT7) //(3+4)*2
                    {
                        // Seven points with the same duty-98 shift on each step's second point.
                        // Guides appear only on the last step: a horizontal to point 4 from the
                        // y-axis, a horizontal to point 5 from point 1's column, and a vertical
                        // from point 5, then a vertical from point 6.
                        f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                        f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 1] / fDutyMax) + bAxisX_x);//Duty-1
                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1

                        if (m_fTableCurveDuty[i + 1] == 98)
                        {
                            f2_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[i + 1] - 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1-99
                        }

                        if (i + 1 == 1)
                            f4_x = f2_x;

                        Point Curr_P0 = new Point(f1_x, f1_y);
                        Point Curr_P1 = new Point(f2_x, f2_y);
                        dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                        if ((m_i32Cnt == MAX_SPD_98EN_CNT7) && (i == 4))
                        {
                            Point P0 = new Point(bAxisX_x, f1_y);
                            Point P1 = Curr_P0;
                            dc.DrawLine(lightPen, P0, P1);

                            Point P2 = new Point(f4_x, f2_y);
                            Point P3 = Curr_P1;
                            dc.DrawLine(lightPen, P2, P3);

                            Point P4 = Curr_P1;
                            Point P5 = new Point(f2_x, yLineHeight);
                            dc.DrawLine(lightPen, P4, P5);
                        }

                        // Third point of the step, shared as the first point of the next step.
                        f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 2] / fDutyMax) + bAxisX_x); //Duty-2
                        f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));//Speed-2

                        Point P1_1 = new Point(f3_x, f3_y);

                        dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                        if ((m_i32Cnt == MAX_SPD_98EN_CNT7) && ((i + 2 == 6)))
                        {
                            Point P2_1 = P1_1;
                            Point P2_2 = new Point(f3_x, yLineHeight);
                            dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                        }
                    }
                    else if (m_i32Cnt == MAX_SPEED_CNT5) //(2+3)*2)
                    {
                        // Five points: the guides on step i = 2 match the speed chart's five-point
                        // layout, with no duty shift.
                        f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                        f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 1] / fDutyMax) + bAxisX_x);//Duty-1
                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1

                        if (i + 1 == 1)
                            f4_x = f2_x; //Duty-1

                        Point Curr_P0 = new Point(f1_x, f1_y);
                        Point Curr_P1 = new Point(f2_x, f2_y);

                        dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                        if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))
                        {
                            Point P0 = new Point(bAxisX_x, f1_y);
                            Point P1 = Curr_P0;
                            dc.DrawLine(lightPen, P0, P1);

                            Point P2 = Curr_P0;
                            Point P3 = new Point(f1_x, yLineHeight);
                            dc.DrawLine(lightPen, P2, P3);

                            Point P4 = new Point(f4_x, f2_y);
                            Point P5 = Curr_P1;
                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);
                            dc.DrawLine(lightPen, P6, P7);
                        }

                        f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 2] / fDutyMax) + bAxisX_x); //Duty-2
                        f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));//Speed-2

                        Point P1_1 = new Point(f3_x, f3_y);

                        dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                        // After the second segment: a horizontal from point 1's column to point 4,
                        // and a vertical from point 4.
                        if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))
                        {
                            Point P3_1 = new Point(f4_x, f3_y);
                            Point P3_2 = P1_1;
                            dc.DrawLine(lightPen, P3_1, P3_2);

                            Point P2_1 = P1_1;
                            Point P2_2 = new Point(f3_x, yLineHeight);
                            dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                        }
                    }
                    else
                    {
                        if (m_byX98Dis == 1 && m_byPwmOffDis == 1)
                        {
                            // Six points with both flags set: the same shift on first and third
                            // points and the same guides as the speed chart's matching branch.
                            f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                            f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                            f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 1] / fDutyMax) + bAxisX_x);//Duty-1
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[i] == 98)
                                    {
                                        f1_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[i] - 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));//Speed-1-99
                                    }
                                }
                            }

                            if (i + 1 == 1)
                                f4_x = f2_x;

                            Point Curr_P0 = new Point(f1_x, f1_y);
                            Point Curr_P1 = new Point(f2_x, f2_y);

                            dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && ((i != 0)))
                            {
                                Point P0;
                                if (i == 2)
                                    P0 = new Point(bAxisX_x, f1_y);
                                else
                                    P0 = new Point(f4_x, f1_y);

                                Point P1 = Curr_P0;

                                dc.DrawLine(lightPen, P0, P1);

                                Point P2 = Curr_P0;
                                Point P3 = new Point(f1_x, yLineHeight);
                                dc.DrawLine(lightPen, P2, P3);

                                Point P4 = new Point(f4_x, f2_y);
                                Point P5 = Curr_P1;

                                Point P6 = Curr_P1;
                                Point P7 = new Point(f2_x, yLineHeight);
                                dc.DrawLine(lightPen, P6, P7);
                            }

                            // Ends six-point curves after segment 4-5, so index 6 is never joined.
                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && ((i == m_i32Cnt - 2)))
                                break;

                            f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 2] / fDutyMax) + bAxisX_x); //Duty-2
                            f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));//Speed-2

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[i + 2] == 98)
                                    {
                                        f3_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[i + 2] - 5) / fDutyMax) + bAxisX_x);//Duty-2-99
                                    }
                                }
                            }

                            Point P1_1 = new Point(f3_x, f3_y);
                            dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                            if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))
                            {
                                Point P3_1 = new Point(f4_x, f3_y);
                                Point P3_2 = P1_1;

                                dc.DrawLine(lightPen, P3_1, P3_2);

                                Point P2_1 = P1_1;
                                Point P2_2 = new Point(f3_x, yLineHeight);

                                dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                            }
                        }
                        else {
                            // Six points without the combined flags: guides only on step i = 4,
                            // for points 4 and 5.
                            f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                            f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                            f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 1] / fDutyMax) + bAxisX_x);//Duty-1
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1

                            if (i + 1 == 1)
                                f4_x = f2_x;

                            Point Curr_P0 = new Point(f1_x, f1_y);
                            Point Curr_P1 = new Point(f2_x, f2_y);
                            dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && (i == 4))
                            {
                                Point P0 = new Point(bAxisX_x, f1_y);
                                Point P1 = Curr_P0;
                                dc.DrawLine(lightPen, P0, P1);

                                Point P2 = Curr_P0;
                                Point P3 = new Point(f1_x, yLineHeight);
                                dc.DrawLine(lightPen, P2, P3);

                                Point P4 = new Point(f4_x, f2_y);
                                Point P5 = Curr_P1;
                                dc.DrawLine(lightPen, P4, P5);

                                Point P6 = Curr_P1;
                                Point P7 = new Point(f2_x, yLineHeight);
                                dc.DrawLine(lightPen, P6, P7);
                            }

                            // Same stop after segment 4-5 for six points.
                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && ((i == m_i32Cnt - 2)))
                                break;

                            f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 2] / fDutyMax) + bAxisX_x); //Duty-2
                            f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));//Speed-2

                            Point P1_1 = new Point(f3_x, f3_y);

                            dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                            if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))
                            {
                                Point P3_1 = new Point(f4_x, f3_y);
                                Point P3_2 = P1_1;
                                dc.DrawLine(lightPen, P3_1, P3_2);

                                Point P2_1 = P1_1;
                                Point P2_2 = new Point(f3_x, yLineHeight);
                                dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                            }
                        }
                    }
                }

            }
            else
            {
                // Reverse order as in the speed chart: step i reads iCurrIndex - i downward, so
                // the curve ends at index 0.
                byte iCurrIndex = (byte)(m_i32Cnt - 1);
                for (int i = 0; i < m_i32Cnt-1; i += 2)
                {
                    // Seven points read as 6-5-4, 4-3-2, 2-1-0, with the fDutyMax - 98 shift on
                    // each step's second point.
                    if (m_i32Cnt == MAX_SPD_98EN_CNT7) //1+3+2+1
                    {
                        f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                        f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 1)] / fDutyMax) + bAxisX_x);//Duty-1
                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1

                        if (m_fTableCurveDuty[iCurrIndex - (i + 1)] == fDutyMax - 98)
                        {
                            f2_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[iCurrIndex - (i + 1)] + 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1-99
                        }

                        if (i + 1 == 1)
                            f4_x = f2_x;

                        Point Curr_P0 = new Point(f1_x, f1_y);
                        Point Curr_P1 = new Point(f2_x, f2_y);
                        dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                        Point P0 = new Point(bAxisX_x, f1_y);
                        Point P1 = Curr_P0;
                        // A horizontal from the y-axis reaches indices 6 and 4. On step i = 4,
                        // index 1 instead gets one from index 5's column, and a vertical follows
                        // on every step.
                        if (i != 4)
                            dc.DrawLine(lightPen, P0, P1);

                        Point P2 = new Point(f4_x, f2_y);
                        Point P3 = Curr_P1;
                        if (i + 1 == 5)
                            dc.DrawLine(lightPen, P2, P3);

                        Point P4 = Curr_P1;
                        Point P5 = new Point(f2_x, yLineHeight);

                        dc.DrawLine(lightPen, P4, P5);

                        f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 2)] / fDutyMax) + bAxisX_x); //Duty-2
                        f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 2)] / fStopVLowVRangeMax));//Speed-2

                        Point P1_1 = new Point(f3_x, f3_y);

                        dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                        if ((m_i32Cnt == MAX_SPD_98EN_CNT7) && ((i + 2 == 6)))
                        {
                            Point P2_1 = P1_1;
                            Point P2_2 = new Point(f3_x, yLineHeight);
                            dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                        }
                    }
                    else if (m_i32Cnt == MAX_SPEED_CNT5) //1+3+1
                    {
                        // Five points read as 4-3-2 and 2-1-0, with the same guides as the speed
                        // chart: full guides on indices 4 and 3, a horizontal to index 1, and
                        // verticals from indices 2 and 0.
                        f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                        f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 1)] / fDutyMax) + bAxisX_x);//Duty-1
                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1

                        if (i + 1 == 1)
                            f4_x = f2_x; //Duty-1

                        Point Curr_P0 = new Point(f1_x, f1_y);
                        Point Curr_P1 = new Point(f2_x, f2_y);
                        dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                        if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 0))
                        {
                            Point P0 = new Point(bAxisX_x, f1_y);
                            Point P1 = Curr_P0;
                            dc.DrawLine(lightPen, P0, P1);

                            Point P2 = Curr_P0;
                            Point P3 = new Point(f1_x, yLineHeight);
                            dc.DrawLine(lightPen, P2, P3);

                            Point P4 = new Point(bAxisX_x, f2_y);
                            Point P5 = Curr_P1;

                            dc.DrawLine(lightPen, P4, P5);

                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);

                            dc.DrawLine(lightPen, P6, P7);
                        }

                        if ((m_i32Cnt == MAX_SPEED_CNT5) && (i == 2))//2-96 up
                        {
                            Point P4 = new Point(bAxisX_x, f2_y);
                            Point P5 = Curr_P1;

                            dc.DrawLine(lightPen, P4, P5);

                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);
                        }

                        f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 2)] / fDutyMax) + bAxisX_x); //Duty-2
                        f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 2)] / fStopVLowVRangeMax));//Speed-2

                        Point P1_1 = new Point(f3_x, f3_y);

                        dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                        Point P3_1 = new Point(f4_x, f3_y);
                        Point P3_2 = P1_1;

                        Point P2_1 = P1_1;
                        Point P2_2 = new Point(f3_x, yLineHeight);
                        dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                    }
                    else
                    {
                        // Six points with both flags set, read as 5-4-3, 3-2-1, 1-0, with the
                        // fDutyMax - 98 shift on each step's second and third points.
                        if (m_byX98Dis == 1 && m_byPwmOffDis == 1)
                        {
                            f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                            f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                            f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 1)] / fDutyMax) + bAxisX_x);//Duty-1
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[iCurrIndex - (i + 1)] == fDutyMax - 98)
                                    {
                                        f2_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[iCurrIndex - (i + 1)] + 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1-99
                                    }
                                }
                            }

                            if (i + 1 == 1)
                                f4_x = f2_x; //Duty-1

                            Point Curr_P0 = new Point(f1_x, f1_y);
                            Point Curr_P1 = new Point(f2_x, f2_y);
                            dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                            if (i == 4)
                            {
                                Point P0 = new Point(f4_x, f1_y);
                                Point P1 = Curr_P0;
                                dc.DrawLine(lightPen, P0, P1);

                            }
                            else
                            {
                                Point P0 = new Point(bAxisX_x, f1_y);
                                Point P1 = Curr_P0;
                                dc.DrawLine(lightPen, P0, P1);
                            }

                            Point P2 = Curr_P0;
                            Point P3 = new Point(f1_x, yLineHeight);
                            dc.DrawLine(lightPen, P2, P3);

                            Point P4 = new Point(f4_x, f2_y);
                            Point P5 = Curr_P1;

                            Point P6 = Curr_P1;
                            Point P7 = new Point(f2_x, yLineHeight);

                            dc.DrawLine(lightPen, P6, P7);

                            // Without this break, step i = 4 would read index -1 and throw
                            // IndexOutOfRangeException.
                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && ((i == m_i32Cnt - 2)))
                                break;

                            f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 2)] / fDutyMax) + bAxisX_x); //Duty-2


                            f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 2)] / fStopVLowVRangeMax));//Speed-2

                            if (m_byX98Dis == 1)
                            {
                                if (m_byPwmOffDis == 1)
                                {
                                    if (m_fTableCurveDuty[iCurrIndex - (i + 2)] == fDutyMax - 98)
                                    {
                                        f3_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[iCurrIndex - (i + 2)] + 5) / fDutyMax) + bAxisX_x);//Duty-2-99
                                    }
                                }
                            }

                            Point P1_1 = new Point(f3_x, f3_y);
                            dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                            if ((m_i32Cnt == 5) && (i == 2))
                            {
                                Point P3_1 = new Point(f4_x, f3_y);
                                Point P3_2 = P1_1;

                                dc.DrawLine(lightPen, P3_1, P3_2);

                                Point P2_1 = P1_1;
                                Point P2_2 = new Point(f3_x, yLineHeight);

                                dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                            }
                        }
                        else
                        {
                            // Six points without the combined flags, in reverse with no shift. It
                            // has a horizontal to index 4 on step 0, and a horizontal to index 1
                            // plus a vertical from index 0 on step 4.
                            f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                            f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                            f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 1)] / fDutyMax) + bAxisX_x);//Duty-1
                            f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1

                            if (i + 1 == 1)
                                f4_x = f2_x; //Duty-1

                            Point Curr_P0 = new Point(f1_x, f1_y);
                            Point Curr_P1 = new Point(f2_x, f2_y);
                            dc.DrawLine(axisPen, Curr_P0, Curr_P1);

                            if ((m_i32Cnt == 6) && (i == 0))
                            {
                                Point P4 = new Point(bAxisX_x, f2_y);
                                Point P5 = Curr_P1;
                                dc.DrawLine(lightPen, P4, P5);

                                Point P6 = Curr_P1;
                                Point P7 = new Point(f2_x, yLineHeight);
                            }

                            if ((m_i32Cnt == MAX_SPEED_PWM_CNT6) && (i == 4))
                            {
                                Point P0 = new Point(bAxisX_x, f1_y);
                                Point P1 = Curr_P0;
                                dc.DrawLine(lightPen, P0, P1);

                                Point P2 = Curr_P0;
                                Point P3 = new Point(f1_x, yLineHeight);

                                Point P4 = new Point(f4_x, f2_y);
                                Point P5 = Curr_P1;

                                Point P6 = Curr_P1;
                                Point P7 = new Point(f2_x, yLineHeight);

                                dc.DrawLine(lightPen, P6, P7);
                            }

                            // Same stop before index -1; the literal 6 equals MAX_SPEED_PWM_CNT6.
                            if ((m_i32Cnt == 6) && ((i == m_i32Cnt - 2)))
                                break;

                            f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 2)] / fDutyMax) + bAxisX_x); //Duty-2
                            f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 2)] / fStopVLowVRangeMax));//Speed-2

                            Point P1_1 = new Point(f3_x, f3_y);

                            dc.DrawLine(axisPen, Curr_P1, P1_1); //point2/point3

                            if ((m_i32Cnt == 5) && (i == 2))
                            {
                                Point P3_1 = new Point(f4_x, f3_y);
                                Point P3_2 = P1_1;

                                dc.DrawLine(lightPen, P3_1, P3_2);

                                Point P2_1 = P1_1;
                                Point P2_2 = new Point(f3_x, yLineHeight);

                                dc.DrawLine(lightPen, P2_1, P2_2); //point2/point3
                            }
                        }
                    }
                }
            }

            // Header above the y-axis; it does not depend on m_showTopLable.
            string pre_strHdr = "Current(A)";
            Point xTextPnt = new System.Windows.Point(bAxisX_x + 3, 0);
            strAxis(dc, pre_strHdr, xTextPnt);

            string strAxisDuty = "Duty";
            xTextPnt = new System.Windows.Point(xLineWidth + 10, yLineHeight - 18);
            strAxis(dc, strAxisDuty, xTextPnt);

            // The "100%" default is replaced on both paths: by the last duty forward or the first
            // duty in reverse.
            string strAxisDutyMax = "100%";

            if (m_byPwmRevDis == 0)
                strAxisDutyMax = m_fTableCurveDuty[m_i32Cnt - 1].ToString() + "%";
            else
                strAxisDutyMax = m_fTableCurveDuty[0].ToString() + "%";

            xTextPnt = new System.Windows.Point(xLineWidth - 15, yLineHeight);
            strAxis(dc, strAxisDutyMax, xTextPnt);

            var f1 = 0;
            string strNum2 = f1.ToString();
            xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (f1 / fDutyMax) + bAxisX_x - 10, yLineHeight);
            strAxis(dc, strNum2, xTextPnt);

            strNum2 = m_fTableCurveDuty[1].ToString() + "%";
            xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[1] / fDutyMax) + bAxisX_x - 10, yLineHeight);

            // Y labels use "0.000", so 1.25 prints as "1.250". A zero value prints "0.000", and
            // the comparison with that string drops its label.
            string strConditionName = m_fTableCurvesRPM[1].ToString("0.000");
            if (strConditionName.CompareTo("0.000") != 0)
            {
                xTextPnt = new System.Windows.Point(6, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[1] / fStopVLowVRangeMax));
                strAxis(dc, strConditionName, xTextPnt);
            }

            // The last index's Y label is hidden when m_byCurveEnSpd100 and m_byX98Dis are both 1,
            // as in the speed chart.
            strConditionName = m_fTableCurvesRPM[m_i32Cnt - 1].ToString("0.000");
            if ((m_byCurveEnSpd100 == 1) && (m_byX98Dis == 1))
            {
                strConditionName = "0.000";
            }

            if (strConditionName.CompareTo("0.000") != 0)
            {
                xTextPnt = new System.Windows.Point(6, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[m_i32Cnt - 1] / fStopVLowVRangeMax));
                strAxis(dc, strConditionName, xTextPnt);
            }

            int k;
            float f;
            string str_X, str_Y;
            if (m_byPwmRevDis == 0)
            {

                // Interior indices 2 through m_i32Cnt - 2, with the same duty-98 placement at 93
                // and zero-duty skip as the speed chart.
                for (k = 2; k < m_i32Cnt - 1; k++)
                {
                    f = m_fTableCurveDuty[k];
                    if ((f == 98))
                        f = f - 5;

                    if (f == 0)
                        str_X = f.ToString();
                    else
                    {
                        // Rounded to a whole duty in the text only; the position keeps the exact
                        // value.
                        str_X = f.ToString("0") + "%";
                        xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (f / fDutyMax) + bAxisX_x - 10, yLineHeight);

                        if ((m_fTableCurveDuty[k] == 98))
                        {
                            f = m_fTableCurveDuty[k];
                            str_X = f.ToString("0");
                        }
                        strAxis(dc, str_X, xTextPnt);
                    }

                    str_Y = m_fTableCurvesRPM[k].ToString("0.000");

                    if (str_Y.CompareTo("0.000") != 0)
                    {
                        xTextPnt = new System.Windows.Point(6, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[k] / fStopVLowVRangeMax));
                        strAxis(dc, str_Y, xTextPnt);
                    }
                }
            }
            else
            {
                // Adjust Left Marks to Right, For example: 8 to 98, 14 to 98.
                // Left Mark: m_fTableCurveDuty[2] = 2, 8; m_fTableCurveDuty[4] = 14, 20.
                for (k = 2; k < m_i32Cnt - 1; k++)
                {
                    // A duty of exactly 2 is positioned at 8 and labelled "2%". A duty equal to
                    // fDutyMax is not labelled.
                    f = m_fTableCurveDuty[k];
                    if ((f == 2))
                        f = f + 6;

                    if (f == fDutyMax - 0)
                        str_X = f.ToString();
                    else
                    {
                        str_X = f.ToString("0") + "%";
                        xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (f / fDutyMax) + bAxisX_x - 10, yLineHeight);

                        if ((m_fTableCurveDuty[k] == 2))
                        {
                            f = m_fTableCurveDuty[k];
                            str_X = f.ToString("0") + "%";
                        }

                        strAxis(dc, str_X, xTextPnt);
                    }

                    str_Y = m_fTableCurvesRPM[k].ToString("0.000");

                    if (str_Y.CompareTo("0.000") != 0)
                    {
                        xTextPnt = new System.Windows.Point(6, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[k] / fStopVLowVRangeMax));
                        strAxis(dc, str_Y, xTextPnt);
                    }
                }
            }

            // Same grid as the other charts, from row 0 down, between the y-axis and the trimmed
            // right limit.
            p1 = new Point(bAxisX_x, 0);//x,y   
            p2 = new Point(xLineWidth, 0);

            //draw mid lines
            for (int i = 0; i <= DrawingConstants.Rows * 1.75; i++)
            {

                dc.PushGuidelineSet(
              new GuidelineSet(null, new double[]{
            p2.Y - DrawingConstants.HalfOfPenThickness,
            p2.Y + DrawingConstants.HalfOfPenThickness})
        );

                dc.DrawLine(gridPen, p1, p2);

                // Undoes the most recent push.
                dc.Pop();

                p1.Offset(0, ySquareHeight);
                p2.Offset(0, ySquareHeight);
            }
        }

        // Prod_FT1601Debugger: ByVoltage
        protected void DrawingVoltageCurve(DrawingContext drawingContext)
        {
            // Voltage chart, drawn in mode 0, where InitEfuseBuffer sets 5 or 6 points. Unlike the
            // other charts, every drawn point gets both dashed guides: a horizontal from the
            // y-axis and a vertical to the x-axis.
            double xSquareWidth = Math.Floor(this.RenderSize.Width / DrawingConstants.Columms);
            double ySquareHeight = Math.Floor(this.RenderSize.Height / DrawingConstants.Rows);

            xLineWidth = Math.Floor(this.RenderSize.Width);
            yLineHeight = Math.Floor(this.RenderSize.Height);

            DrawingContext dc = drawingContext;
            // The axis sits at x = 55, with 20 px left under the x-axis for duty labels.
            byte bAxisX_x = 55;
            yLineHeight -= 20;

            //draw the two axis lines x and y
            Point p1 = new Point(bAxisX_x, yLineHeight);//x,y
            Point p2 = new Point(xLineWidth, yLineHeight);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(xLineWidth, yLineHeight);
            p2 = new Point(xLineWidth - 5, yLineHeight - 3);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(xLineWidth, yLineHeight);
            p2 = new Point(xLineWidth - 5, yLineHeight + 3);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(bAxisX_x, yLineHeight);//x,y
            p2 = new Point(bAxisX_x, 0);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(bAxisX_x, 0);
            p2 = new Point(bAxisX_x + 3, 5);

            dc.DrawLine(axisPen, p1, p2);

            p1 = new Point(bAxisX_x, 0);
            p2 = new Point(bAxisX_x - 3, 5);

            dc.DrawLine(axisPen, p1, p2);

            xLineWidth -= 40;

            // No initial values are needed: there is no f4_x here, and each value is assigned
            // before it is read.
            float f1_x, f1_y, f2_x, f2_y, f3_x, f3_y;

            Pen lightPen = new Pen(Brushes.LightGray, 1);
            lightPen.DashStyle = new DashStyle(new List<double> { 3, 6 }, 2);

            if (m_byPwmRevDis == 0)
            {
                // Forward steps: 5 points draw 0-1-2 and 2-3-4. With 6 points, step i = 4 draws
                // only 4-5 and then stops.
                for (int i = 0; i < m_i32Cnt-1; i += 2)
                {
                    f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                    f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                    f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 1] / fDutyMax) + bAxisX_x);//Duty-1
                    f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 1] / fStopVLowVRangeMax));//Speed-1

                    // The duty-98 shift to 93 applies to each step's first and third points here,
                    // never to the second.
                    if (m_fTableCurveDuty[i] == 98)
                    {
                        f1_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[i] - 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                        f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i] / fStopVLowVRangeMax));//Speed-1-99
                    }

                    // Each step draws four guides for its first two points. The third point's
                    // guides follow its segment, so a point shared by two steps has its guides
                    // drawn twice.
                    Point P0 = new Point(f1_x, f1_y);
                    Point P1 = new Point(f2_x, f2_y);
                    dc.DrawLine(axisPen, P0, P1);

                    Point P2 = new Point(bAxisX_x, f1_y);
                    Point P3 = P0;
                    dc.DrawLine(lightPen, P2, P3);

                    Point P4 = P0;
                    Point P5 = new Point(f1_x, yLineHeight);

                    dc.DrawLine(lightPen, P4, P5);

                    Point P6 = new Point(bAxisX_x, f2_y);
                    Point P7 = P1;

                    dc.DrawLine(lightPen, P6, P7);

                    Point P8 = P1;
                    Point P9 = new Point(f2_x, yLineHeight);
                    dc.DrawLine(lightPen, P8, P9);

                    // Ends six-point curves after segment 4-5. With five points, i never equals 3,
                    // so the test never fires.
                    if (i == m_i32Cnt - 2)
                        break;

                    // The third point's duty gets the same shift to 93 when it is exactly 98.
                    f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[i + 2] / fDutyMax) + bAxisX_x); //Duty-2
                    if (m_fTableCurveDuty[i + 2] == 98)
                    {
                        f3_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[i + 2] - 5) / fDutyMax) + bAxisX_x);//Duty-2-99
                    }
                    f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[i + 2] / fStopVLowVRangeMax));//Speed-2

                    Point P1_1 = new Point(f3_x, f3_y);

                    dc.DrawLine(axisPen, P1, P1_1); //point2/point3

                    Point P2_1 = new Point(bAxisX_x, f3_y);
                    Point P2_2 = P1_1;

                    dc.DrawLine(lightPen, P2_1, P2_2);

                    Point P3_1 = P1_1;
                    Point P3_2 = new Point(f3_x, yLineHeight);

                    dc.DrawLine(lightPen, P3_1, P3_2); //point2/point3
                }

            }
            else
            {
                // Reverse steps count down from iCurrIndex. 5 points draw 4-3-2 and 2-1-0; 6
                // points draw 5-4-3, 3-2-1, then 1-0.
                byte iCurrIndex = (byte)(m_i32Cnt - 1);
                for (int i = 0; i < m_i32Cnt-1; i += 2)
                {
                    f1_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - i] / fDutyMax) + bAxisX_x);	  //(xAxisLen-bAxisX_x)*(fVFTable[i]/DUTY_MAX)+bAxisX_x
                    f1_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - i] / fStopVLowVRangeMax));  //yLineHeight-yLineHeight*(fVFTable[i+1]/STOP_V_LOW_RNG_MAX_MAX)
                    f2_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 1)] / fDutyMax) + bAxisX_x);//Duty-1
                    f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1

                    // A duty equal to fDutyMax - 98 on the second or third point is drawn 5 units
                    // right.
                    if (m_fTableCurveDuty[iCurrIndex - (i + 1)] == fDutyMax - 98)
                    {
                        f2_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[iCurrIndex - (i + 1)] + 5) / fDutyMax) + bAxisX_x);//Duty-1-99
                        f2_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 1)] / fStopVLowVRangeMax));//Speed-1-99
                    }

                    Point P0 = new Point(f1_x, f1_y);
                    Point P1 = new Point(f2_x, f2_y);
                    dc.DrawLine(axisPen, P0, P1);

                    Point P2 = new Point(bAxisX_x, f1_y);
                    Point P3 = P0;
                    dc.DrawLine(lightPen, P2, P3);

                    Point P4 = P0;
                    Point P5 = new Point(f1_x, yLineHeight);

                    dc.DrawLine(lightPen, P4, P5);

                    Point P6 = new Point(bAxisX_x, f2_y);
                    Point P7 = P1;

                    dc.DrawLine(lightPen, P6, P7);

                    Point P8 = P1;
                    Point P9 = new Point(f2_x, yLineHeight);
                    dc.DrawLine(lightPen, P8, P9);

                    // For six points, step i = 4 would next read index -1 and throw. The break
                    // ends the curve at index 0.
                    if ((i == m_i32Cnt - 2))
                        break;

                    f3_x = (float)((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[iCurrIndex - (i + 2)] / fDutyMax) + bAxisX_x); //Duty-2

                    if (m_fTableCurveDuty[iCurrIndex - (i + 2)] == fDutyMax - 98)
                    {
                        f3_x = (float)((xLineWidth - bAxisX_x) * ((m_fTableCurveDuty[iCurrIndex - (i + 2)] + 5) / fDutyMax) + bAxisX_x);//Duty-2-99
                    }

                    f3_y = (float)(yLineHeight - yLineHeight * (m_fTableCurvesRPM[iCurrIndex - (i + 2)] / fStopVLowVRangeMax));//Speed-2


                    Point P1_1 = new Point(f3_x, f3_y);

                    dc.DrawLine(axisPen, P1, P1_1); //point2/point3

                    Point P2_1 = new Point(bAxisX_x, f3_y);
                    Point P2_2 = P1_1;

                    dc.DrawLine(lightPen, P2_1, P2_2);

                    Point P3_1 = P1_1;
                    Point P3_2 = new Point(f3_x, yLineHeight);

                    dc.DrawLine(lightPen, P3_1, P3_2); //point2/point3
                }
            }

            // Header for this chart; the vertical axis still scales by fStopVLowVRangeMax.
            string strHdr = "OutDuty(%)";
            Point xTextPnt = new System.Windows.Point(bAxisX_x + 3, 0);
            strAxis(dc, strHdr, xTextPnt);

            string strAxisDuty = "Duty";
            xTextPnt = new System.Windows.Point(xLineWidth + 10, yLineHeight - 18);
            strAxis(dc, strAxisDuty, xTextPnt);

            // In reverse order the right-end label stays "100%". Forward, it shows the last table
            // duty.
            string strAxisDutyMax = "100%";

            if (m_byPwmRevDis == 0)
                strAxisDutyMax = m_fTableCurveDuty[m_i32Cnt - 1].ToString() + "%";

            xTextPnt = new System.Windows.Point(xLineWidth - 15, yLineHeight);
            strAxis(dc, strAxisDutyMax, xTextPnt);

            // The "0" origin label sits 10 px left of the y-axis, since the int 0 divided by
            // fDutyMax is 0.
            var f1 = 0;
            string strNum2 = f1.ToString();
            xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (f1 / fDutyMax) + bAxisX_x - 10, yLineHeight);
            strAxis(dc, strNum2, xTextPnt);

            // Unlike the other charts, index 1's duty is labelled here, at its position without
            // any 98 or 2 adjustment.
            strNum2 = m_fTableCurveDuty[1].ToString() + "%";
            xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (m_fTableCurveDuty[1] / fDutyMax) + bAxisX_x - 10, yLineHeight);
            strAxis(dc, strNum2, xTextPnt);

            // Index 1's Y value is always labelled, even when zero, with default float formatting.
            string strConditionName = m_fTableCurvesRPM[1].ToString();
            xTextPnt = new System.Windows.Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[1] / fStopVLowVRangeMax));
            strAxis(dc, strConditionName, xTextPnt);

            string str_Y;

            // The last index's Y label prints a value of exactly 100 as "100" and anything else
            // with three decimals, for example 37.5 as "37.500".
            if (m_fTableCurvesRPM[m_i32Cnt - 1] == 100)
                str_Y = m_fTableCurvesRPM[m_i32Cnt - 1].ToString("0");
            else
                str_Y = m_fTableCurvesRPM[m_i32Cnt - 1].ToString("0.000");

            xTextPnt = new System.Windows.Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[m_i32Cnt - 1] / fStopVLowVRangeMax));
            strAxis(dc, str_Y, xTextPnt);

            int k;
            float f;
            string str_X;
            if (m_byPwmRevDis == 0)
            {
                // Labels indices 0 through m_i32Cnt - 2 except index 1, which was labelled above.
                // A zero duty gets no duty label, and a zero Y value gets no Y label.
                for (k = 0; k < m_i32Cnt - 1; k++)
                {
                    if (k != 1)
                    {
                        f = m_fTableCurveDuty[k];
                        if ((f == 98))
                            f = f - 5;

                        if (f == 0)
                            str_X = f.ToString();
                        else
                        {
                            str_X = f.ToString("0") + "%";
                            xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (f / fDutyMax) + bAxisX_x - 10, yLineHeight);

                            if ((m_fTableCurveDuty[k] == 98))
                            {
                                f = m_fTableCurveDuty[k];
                                str_X = f.ToString("0");
                            }

                            strAxis(dc, str_X, xTextPnt);
                        }

                        // Same Y formatting as the last index: whole "100", otherwise three
                        // decimals.
                        if (m_fTableCurvesRPM[k] == 100)
                            str_Y = m_fTableCurvesRPM[k].ToString("0");
                        else
                            str_Y = m_fTableCurvesRPM[k].ToString("0.000");

                        if (m_fTableCurvesRPM[k] != 0)
                        {
                            xTextPnt = new System.Windows.Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[k] / fStopVLowVRangeMax));
                            strAxis(dc, str_Y, xTextPnt);
                        }
                    }
                }

            }
            else
            {
                // Adjust Left Marks to Right, For example: 8 to 98, 14 to 98.
                // Left Mark: m_fTableCurveDuty[2] = 2, 8; m_fTableCurveDuty[4] = 14, 20.
                for (k = 0; k < m_i32Cnt - 1; k++)
                {
                    // Index 1 is skipped here too. A duty of exactly 2 is placed at 8 but written
                    // "2%". Unlike the speed and current charts, a duty equal to fDutyMax is still
                    // labelled.
                    if (k != 1)
                    {
                        f = m_fTableCurveDuty[k];
                        if ((f == 2))
                            f = f + 6;

                        if (f == 0)
                            str_X = f.ToString();
                        else
                        {
                            str_X = f.ToString("0") + "%";
                            xTextPnt = new System.Windows.Point((xLineWidth - bAxisX_x) * (f / fDutyMax) + bAxisX_x - 10, yLineHeight);

                            if ((m_fTableCurveDuty[k] == 2))
                            {
                                f = m_fTableCurveDuty[k];
                                str_X = f.ToString("0") + "%";
                            }
                            strAxis(dc, str_X, xTextPnt);
                        }

                        if (m_fTableCurvesRPM[k] == 100)
                            str_Y = m_fTableCurvesRPM[k].ToString("0");
                        else
                            str_Y = m_fTableCurvesRPM[k].ToString("0.000");

                        if (m_fTableCurvesRPM[k] != 0)
                        {
                            xTextPnt = new System.Windows.Point(10, yLineHeight - 8 - yLineHeight * (m_fTableCurvesRPM[k] / fStopVLowVRangeMax));
                            strAxis(dc, str_Y, xTextPnt);
                        }
                    }
                }

            }

            // Same grid as the other charts, from row 0 down, between the y-axis and the trimmed
            // right limit.
            p1 = new Point(bAxisX_x, 0);//x,y
            p2 = new Point(xLineWidth, 0);

            //draw mid lines
            for (int i = 0; i <= DrawingConstants.Rows * 1.75; i++)
            {

                dc.PushGuidelineSet(
              new GuidelineSet(null, new double[]{
            p2.Y - DrawingConstants.HalfOfPenThickness,
            p2.Y + DrawingConstants.HalfOfPenThickness})
        );

                dc.DrawLine(gridPen, p1, p2);

                // Undoes the most recent push.
                dc.Pop();

                p1.Offset(0, ySquareHeight);
                p2.Offset(0, ySquareHeight);
            }
        }


    }


}
