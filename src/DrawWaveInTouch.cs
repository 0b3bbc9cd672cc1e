/*
 * Custom view that holds one editable waveform of 100 samples and draws it as a green-yellow line
 * across its width. Once the first layout gives the view a size, OnGlobalLayout fills PathArray
 * with a sine, and reset_path_array can later overwrite it with a sine, square or saw shape.
 * Touches write the finger's height into the sample under it and fill any indices skipped between
 * two moves. Every change goes through update(), which rebuilds the Path that OnDraw strokes.
 * Samples are pixel offsets from the vertical center, positive upward.
 */
using System;
using Android.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Collections.Generic;
using Android.Graphics.Drawables.Shapes;
using Android.Content;
using System.Runtime.CompilerServices;

namespace Advance_Frequency_Generator
{
    /// <summary>
    /// Implements IOnGlobalLayoutListener so it learns when layout has given it a real Height.
    /// </summary>
    public class DrawWaveInTouch : View, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private ShapeDrawable drawShape;
        private Paint drawPaint = new Paint();
        private Path drawPath;

        private Color paintColor = Color.GreenYellow;
        /// <summary>
        /// Fallback size used by update() before layout reports a nonzero Width or Height; update()
        /// overwrites each with the latest nonzero value.
        /// </summary>
        int Width_ = 480;
        int _heigh = 220;

        /// <summary>
        /// Each value is an offset from the vertical center in pixels, and positive draws above it.
        /// It stays null until OnGlobalLayout runs, so update(), touch handling and
        /// reset_path_array all need it set first.
        /// </summary>
        public List<float> PathArray { get; set; }
        FragmentMain fragmentMain;
        int path_array_lenghth = 100;

        public void reset_path_array(ToneInfo.ToneType toneType)
        {
            // The phase step makes 100 samples span one full period: 2π/100 ≈ 0.0628 rad. Every
            // branch writes by index, so PathArray must already hold at least path_array_lenghth
            // items; an unmatched tone type leaves it unchanged but still redraws.
            double steps = 2 * Math.PI / path_array_lenghth;

            if (toneType == ToneInfo.ToneType.Sine)
            {
                for (int i = 0; i < path_array_lenghth; i++)
                {
                    // Amplitude is Height/2.1, just under half the height, so peaks stay inside
                    // the view. With Height 220, i = 25 gives 104.8 * sin(π/2) ≈ 104.8.
                    var num = (float)((Height / 2.1) * Math.Sin(steps * i));
                    PathArray[i] = (float)num;
                }
            }
            else if (toneType == ToneInfo.ToneType.Square)
            {
                for (int i = 0; i < path_array_lenghth; i++)
                {
                    // First half high, second half low: with 100 samples, indices 0–49 get
                    // +Height/2.1 and 50–99 get −Height/2.1.
                    if (i < path_array_lenghth / 2)
                    {
                        PathArray[i] = (float)(Height / 2.1);
                    }
                    else
                    {
                        PathArray[i] = (float)-(Height / 2.1);
                    }
                }
            }
            else if (toneType == ToneInfo.ToneType.Saw)
            {
                for (int i = 0; i < path_array_lenghth; i++)
                {
                    // With Height 220 the first half ramps from 0 up to 104.8 * 0.98 ≈ 102.7 at i
                    // = 49. The second half uses Height/1.1, giving −200 * 0.5 = −100 at i = 50
                    // and rising to −2 at i = 99.
                    if (i < path_array_lenghth / 2)
                    {
                        PathArray[i] = (float)(Height / 2.1 * ((i * 2) / (float)path_array_lenghth));
                    }
                    else
                    {
                        PathArray[i] = -(float)(Height / 1.1 * (1 - (i / (float)path_array_lenghth)));
                    }

                }
            }
            this.update();
        }
        /// <summary>
        /// Index and raw y of the previous touch sample, set on Down and after each Move, so the
        /// next Move can fill the indices between the two points.
        /// </summary>
        private int last_path_array_indix;
        private float last_touch_point_Y;

        public DrawWaveInTouch(Context context, FragmentMain fragmentMain) : base(context)
        {
            this.fragmentMain = fragmentMain;
            // Registration for layout callbacks; OnGlobalLayout builds the initial samples once
            // the view has a size.
            ViewTreeObserver.AddOnGlobalLayoutListener(this);
        }

        // calling this mehtod after updating the tone array 
        public void update()
        {
            // Keeps the last nonzero size, so a call before layout still draws against 480x220.
            if (Width != 0)
            {
                Width_ = Width;
            }

            if (Height != 0)
            {
                _heigh = Height;
            }

            drawPaint.Color = paintColor;
            drawPaint.AntiAlias = true;
            drawPaint.StrokeWidth = 5f;
            drawPaint.SetStyle(Paint.Style.Stroke);
            drawPaint.StrokeJoin = Paint.Join.Round;
            drawPaint.StrokeCap = Paint.Cap.Round;
            // reset the path before drawing the lineto the new point 
            drawPath = new Path();
            drawPath.MoveTo(0, _heigh / 2);
            // Sample k is drawn at x = (k + 1) * step_x, after a start point at the left edge and
            // center. Width 480 with 100 samples gives step 4.8, so sample 0 lands at 4.8 and
            // sample 99 at 480. _heigh / 2 is integer division.
            var step_x = Width_ / (float)PathArray.Count;
            for (float i = 0; i < PathArray.Count; i++)
            {
                // Caps the drawn points at Width_ when the list holds more samples than the view
                // has pixels.
                if (i == Width_)
                    break;

                // Both branches yield y = center − value. With _heigh 220, value −30 is drawn at
                // 110 + 30 = 140 and value 30 at 80.
                if (PathArray[(int)i] <= 0)
                { // this is the reverse of wave 
                    drawPath.LineTo((i + 1) * step_x, _heigh / 2 + Math.Abs((float)PathArray[(int)i]));
                }
                else
                {
                    drawPath.LineTo((i + 1) * step_x, _heigh / 2 - Math.Abs((float)PathArray[(int)i]));
                }
            }
            PathShape pl = new PathShape(drawPath, Width_, _heigh);
            drawShape = new ShapeDrawable(pl);
            drawShape.Paint.Set(drawPaint);
            drawShape.SetBounds(0, 0, Width_, Width_);
            // Schedules OnDraw, which strokes drawPath with drawPaint.
            Invalidate();
        }
        protected override void OnDraw(Canvas canvas)
        {
            // Nothing is drawn until update() has built a path.
            if (drawPath != null)
                canvas.DrawPath(drawPath, drawPaint);
        }

        /// <summary>
        /// Maps a touch x to a sample index, shifted down by one and clamped at 0. With width 480
        /// and 100 samples the step is 4.8, the same as update() draws, so x = 200 gives index 40.
        /// </summary>
        int get_touch_indix(float touchX)
        {
            int res = 0;
            float step_ = Width / (float)PathArray.Count;
            res = (int)(touchX / step_);
            if (res != 0)
                return res - 1;
            else
                return 0;
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            var x = e.GetX();
            var y = e.GetY();
            // The clamps keep the index inside PathArray for touches left of or past the view's
            // edges.
            var i = get_touch_indix(x);
            //fix some crash 
            if (i >= PathArray.Count)
                i = PathArray.Count - 1;
            if (i < 0)
                i = 0;
            switch (e.Action)
            {
                // Each action stores center − y, so y 60 with _heigh 220 stores 50. A y above the
                // top or below the bottom is clamped to +110 or −110. Down also records the
                // starting point for the interpolation in Move.
                case MotionEventActions.Down:
                    if (y < 0)
                        PathArray[i] = _heigh / 2;
                    else if (y > _heigh)
                        PathArray[i] = -_heigh / 2;
                    else
                        PathArray[i] = _heigh / 2 - y;
                    // Switches the pager in FragmentMain to page 4 with smooth scrolling; Down,
                    // Move and Up all do this.
                    fragmentMain.pager.SetCurrentItem(4, true);
                    last_touch_point_Y = y;
                    last_path_array_indix = i;
                    break;
                case MotionEventActions.Move:
                    if (y < 0)
                        PathArray[i] = _heigh / 2;
                    else if (y > _heigh)
                        PathArray[i] = -_heigh / 2;
                    else
                        PathArray[i] = _heigh / 2 - y;
                    fragmentMain.pager.SetCurrentItem(4, true);
                    // When the finger skips indices, the samples between the previous point and
                    // this one are set along a straight line in y. Forward moves fill last..i−1.
                    // For example, last index 10 at y 100 and i = 14 at y 60 give steps −10, so
                    // indices 10–13 get y 100, 90, 80, 70, stored as 10, 20, 30, 40, and index 14
                    // already got 50.
                    if (i > last_path_array_indix)
                    {
                        if (y <= last_touch_point_Y)
                        {
                            var steps = (y - last_touch_point_Y) / (i - last_path_array_indix);
                            for (int j = 0; j < (i - last_path_array_indix); j++)
                            {
                                var _y = ((last_touch_point_Y) + (steps * j));
                                if (_y < 0)
                                    PathArray[last_path_array_indix + j] = _heigh / 2;
                                else if (_y > _heigh)
                                    PathArray[last_path_array_indix + j] = -_heigh / 2;
                                else
                                    PathArray[last_path_array_indix + j] = _heigh / 2 - _y;
                            }
                        }
                        else if (y > last_touch_point_Y)
                        {
                            var steps = (last_touch_point_Y - y) / (i - last_path_array_indix);
                            for (int j = 0; j < (i - last_path_array_indix); j++)
                            {
                                var _y = ((last_touch_point_Y) - (steps * j));
                                if (_y < 0)
                                    PathArray[last_path_array_indix + j] = _heigh / 2;
                                else if (_y > _heigh)
                                    PathArray[last_path_array_indix + j] = -_heigh / 2;
                                else
                                    PathArray[last_path_array_indix + j] = _heigh / 2 - _y;
                            }
                        }
                    }
                    else
                    {
                        // Backward moves fill i..last−1, walking j from last − i down to 1; at j =
                        // last − i the line reaches y, so both branches compute the same line.
                        // When i equals the last index the loop runs zero times.
                        if (y <= last_touch_point_Y)
                        {
                            var steps = (last_touch_point_Y - y) / (i - last_path_array_indix);
                            for (int j = last_path_array_indix - i; j > 0; j--)
                            {
                                var _y = (last_touch_point_Y + (steps * j));
                                if (_y < 0)
                                    PathArray[last_path_array_indix - j] = _heigh / 2;
                                else if (_y > _heigh)
                                    PathArray[last_path_array_indix - j] = -_heigh / 2;
                                else
                                    PathArray[last_path_array_indix - j] = _heigh / 2 - _y;
                            }
                        }
                        else if (y > last_touch_point_Y)
                        {
                            var steps = (y - last_touch_point_Y) / (i - last_path_array_indix);
                            for (int j = last_path_array_indix - i; j > 0; j--)
                            {
                                var _y = (last_touch_point_Y - (steps * j));
                                if (_y < 0)
                                    PathArray[(last_path_array_indix - j)] = _heigh / 2;
                                else if (_y > _heigh)
                                    PathArray[(last_path_array_indix - j)] = -_heigh / 2;
                                else
                                    PathArray[(last_path_array_indix - j)] = _heigh / 2 - _y;
                            }
                        }
                    }
                    last_touch_point_Y = y;
                    last_path_array_indix = i;
                    break;
                case MotionEventActions.Up:
                    if (y < 0)
                        PathArray[i] = _heigh / 2;
                    else if (y > _heigh)
                        PathArray[i] = -_heigh / 2;
                    else
                        PathArray[i] = _heigh / 2 - y;
                    fragmentMain.pager.SetCurrentItem(4, true);
                    fragmentMain.Img_Coustom.Checked = true;
                    break;
                // Other actions are not consumed and skip the redraw. Returning true for Down is
                // what keeps Move and Up events coming to this view.
                default:
                    return false;
            }
            update();
            return true;
        }

        public void OnGlobalLayout()
        {
            // Runs on every layout pass but builds the samples only once, using the now-known
            // Height for the sine amplitude, so later layouts leave edits intact.
            if (PathArray == null)
            {
                PathArray = new List<float>();
                double steps = 2 * Math.PI / path_array_lenghth;

                for (int i = 0; i < path_array_lenghth; i++)
                {
                    var num = (float)((Height / 2.1) * Math.Sin(steps * i));
                    PathArray.Add((float)num);
                }
                this.update();
            }
        }
    }
}
