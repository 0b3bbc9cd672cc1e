/*
 * Draws one waveform from a sample buffer as a gold stroked path across the view, and provides
 * PointsCalculator, which places three horizontal positions relative to a frequency range. update
 * rebuilds the path and requests a redraw, and OnDraw strokes it once update has run.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Java.Util;

namespace Advance_Frequency_Generator
{

    class DrawShape : View
    {
        private ShapeDrawable _shape2;
        private PointsCalculator calculater;

        private Path pathmode2;

        Path path2;
        Paint paint2 = new Paint();

        DTO_points canvas_points = new DTO_points();

        Paint mForePaint = new Paint();

        public DrawShape(Context context) : base(context)
        {

        }
        public void update(short[] buffer , double freq, int width,int index,bool auto,double amplitude)
        {
            // The caller's width is replaced by the view's own Width.
            width = Width;

           

            mForePaint.StrokeWidth = 3f;
            mForePaint.AntiAlias = true;
            mForePaint.SetStyle(Paint.Style.Stroke);
            mForePaint.SetARGB(115, 255, 215, 0);
                
            path2 = new Path();
     
            path2.MoveTo(0f, Height / 2);
         
            // At most Width samples are plotted, one per pixel from the left. A sample's distance
            // from the middle is its magnitude divided by 16500, times half the height; for
            // example, with Height 300, a sample of 16500 reaches y 0.
            for (float i = 0; (int)i < buffer.Length; i++)
            {
                if (i == width) { break; }
                if (buffer[(int)i] <= 0)
                {
                    path2.LineTo(i, Height / 2 + System.Math.Abs(buffer[(int)i]/ 16500f) * (Height/2));
                }
                else
                {
                    path2.LineTo(i, Height/2 - System.Math.Abs((buffer[(int)i]/ 16500f) )* (Height/2));
                }

            }
          

            PathShape shape2 = new PathShape(path2, width, Height);
            _shape2 = new ShapeDrawable(shape2);
           paint2 = mForePaint;
            _shape2.Paint.Set(paint2);
         
            _shape2.SetBounds(0, 0, width, width);

            Invalidate();
        }
        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            if (path2 != null)
            {

                canvas.DrawPath(path2, paint2);

            }
        }
    }
    public class PointsCalculator
    {
        float f1, f2, f3;
        public int width;

       

        DTO_points point = new DTO_points();
        public PointsCalculator(int width)
        {
            this.width = width;
        }

        /// <summary>
        /// Calculate compares against f1 and f3, so they need setting first; until then both are 0.
        /// </summary>
        public void set_freqs(float f1, float f2, float f3)
        {
            this.f1 = f1;
            this.f2 = f2;
            this.f3 = f3;
        }

        /// <summary>
        /// At or below f1, and at or above f3, fixed percentages of width are used; width 500 gives
        /// med, left and right of 100, 50, 300 or 400, 200, 450. Between them, med moves linearly:
        /// width 500, f1 100, f3 1100 and freq 600 give med 250, left 125 and right 375. The same
        /// DTO_points instance is returned every time, so a later call overwrites an earlier
        /// result.
        /// </summary>
        public DTO_points Calculate(float freq)
        {
            if (freq <= f1)
            {
                point.pointMed = (width * 20 / 100);
                point.pointLeft = (width * 10 / 100);
                point.pointRight = (width * 60 / 100);
            }
            else if (freq >= f3)
            {
                point.pointMed = (width * 80 / 100);
                point.pointLeft = (width * 40 / 100);
                point.pointRight = (width * 90 / 100);
            }
            else
            {
                point.pointMed = width * ((freq - f1) / (f3 - f1)) + (0 / 4);
                point.pointLeft = point.pointMed / 2;
                point.pointRight = width - ((width - point.pointMed) / 2);
            }

            return point;
        }
    }
         public class DTO_points
        {
            public float pointLeft { get; set; }
            public float pointMed { get; set; }
            public float pointRight { get; set; }
        }

}
