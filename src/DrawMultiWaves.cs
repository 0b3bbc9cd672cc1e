/*
 * Draws the waveform of every playing tone, one over another. update rebuilds one stroked path and
 * one semi-transparent paint per tone from its generated samples, and OnDraw strokes all the
 * stored pairs. update needs the view laid out, since it plots against the view's own Width and
 * Height.
 */
using System.Collections.Generic;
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
    class DrawMultiWaves : View
    {
        private ShapeDrawable _shape2;

        private Path pathmode2;

        Path path2;
        Paint paint2 = new Paint();

        DTO_points canvas_points = new DTO_points();

        Paint mForePaint = new Paint();
        List<Path> PathList = new List<Path>();
        List<Paint> PaintList = new List<Paint>();

        public DrawMultiWaves(Context context) : base(context)
        {

        }
        public void update(List<DTORecyclerMultiwaves> toneInfo, int width)
        {
            // The plotted width is the view's Width, whatever value the caller passes.
            width = Width;
            PathList.Clear();
            PaintList.Clear();     

            foreach (DTORecyclerMultiwaves dto in toneInfo)
            {
                mForePaint = new Paint();
                mForePaint.StrokeWidth = 2f;
                mForePaint.AntiAlias = true;
                mForePaint.SetStyle(Paint.Style.Stroke);
                // Each tone's color is drawn at alpha 130 of 255, so overlapping waves stay
                // visible.
                mForePaint.SetARGB(130, dto.color.R, dto.color.G, dto.color.B);
                path2 = new Path();
                path2.MoveTo(0f, Height / 2);
              

                // A tone with no samples yet, or one that is paused, still gets an empty path and
                // a paint, so PathList and PaintList stay the same length.
                if (dto.toneInfo.generatedSnd != null )
                {
                    if (dto.is_playing)
                    {
                        for (float i = 0; (int)i < dto.toneInfo.generatedSnd.Length; i++)
                    {
                        // Plots one sample per pixel and stops at the width. Samples are scaled so
                        // that 16500 reaches the edge; for example, with Height 400, a sample of
                        // -8250 is drawn at y 300 and 8250 at y 100.
                        if (i == width) { break; }
                
                            if (dto.toneInfo.generatedSnd[(int)i] <= 0)
                        {
                            path2.LineTo(i, Height / 2 + System.Math.Abs(dto.toneInfo.generatedSnd[(int)i]/ 16500f) * (Height/2));
                        }
                        else
                        {
                            path2.LineTo(i, Height/2 - System.Math.Abs((dto.toneInfo.generatedSnd[(int)i]/ 16500f) )* (Height/2));
                        }
                } 
                    }
                }
              

                PathShape shape2 = new PathShape(path2, width, Height);
                _shape2 = new ShapeDrawable(shape2);
               paint2 = mForePaint;
               
               
                _shape2.Paint.Set(paint2);
             
                _shape2.SetBounds(0, 0, width, width);


                PathList.Add(path2);
                PaintList.Add(paint2);

            }
            Invalidate();
        }
        protected override void OnDraw(Android.Graphics.Canvas canvas)
        {
            // path2 is null only before the first update; after that, every stored pair is drawn
            // in list order.
            if (path2 != null)
            {
                for (int i = 0; i < PathList.Count; i++)
                {
                    canvas.DrawPath(PathList[i], PaintList[i]);
                }
                
               

            }
        }
    }

}
