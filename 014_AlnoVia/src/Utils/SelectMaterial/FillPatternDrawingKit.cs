/*
 * Renders a preview bitmap of a Revit fill pattern and caches it as a file, named after the
 * pattern, in a folder under the system temp path. CreateFillPatternImage returns the cached file
 * if one exists. Otherwise it sizes a bitmap, has DrawFillPattern paint it, and saves the result.
 * DrawFillPattern clears the area to white, then draws each fill grid as twenty pairs of scaled,
 * rotated segments, with one set of each pair stepping to each side of the grid origin. The static
 * w and h are used as the size whenever a caller passes zero.
 */
using Rectangle = System.Drawing.Rectangle;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace AlnoVia.Utils.SelectMaterial
{
    public class FillPatternDrawingKit
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image CreateFillPatternImage(FillPattern fillPattern, double actualWidth, double actualHeight)
        {
            // The folder is created on demand, and its path is stored in the static field on every
            // call.
            tempFolderPath = System.IO.Path.GetTempPath() + @"HYarch\";
            if (!System.IO.Directory.Exists(tempFolderPath)) { System.IO.Directory.CreateDirectory(tempFolderPath); }

            string imagePath = "";

            if (fillPattern != null)
            {
                // The cache is keyed only by pattern name, so a file saved earlier comes back at
                // the size it was first drawn, whatever size is asked for now. A null pattern has
                // no cache entry, and its blank image is not saved.
                imagePath = tempFolderPath + fillPattern.Name;
                if (System.IO.File.Exists(imagePath))
                {
                    return new System.Drawing.Bitmap(imagePath, false);
                }
            }

            // Zero falls back to w: with actualWidth 0 the inner test gives 300, which is not 0,
            // so the width is 300, while any other value, say 120, is used as is. The literal 100
            // is reached only if w is 0. NaN equals nothing, so it passes through to the check
            // below.
            double width = (actualWidth == 0 ? w : actualWidth) == 0 ? 100 : actualWidth == 0 ? w : actualWidth;
            if (double.IsNaN(width))
            {
                width = 100;
            }

            // Same rule as the width, with 30 used when h is 0 or the value is NaN.
            double height = (actualHeight == 0 ? h : actualHeight) == 0 ? 30 : actualHeight == 0 ? h : actualHeight;
            if (double.IsNaN(height))
            {
                height = 30;
            }

            Bitmap bitmap = new Bitmap((int)width, (int)height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                try
                {
                    // Passes the raw sizes, not the resolved ones, so DrawFillPattern resolves
                    // them again by the same rules and draws to the same extent.
                    DrawFillPattern(graphics, fillPattern, actualWidth, actualHeight);
                }
                catch (System.Exception)
                {
                    // A drawing failure returns whatever was painted, without writing it to the
                    // cache.
                    return bitmap;
                }
            }
            if (fillPattern != null)
            {
                try
                {
                    // Saved in BMP format at a path with no file extension. A failed save still
                    // returns the image.
                    bitmap.Save(imagePath, System.Drawing.Imaging.ImageFormat.Bmp);
                }
                catch (System.Exception)
                {
                    return bitmap;
                }
            }
            return bitmap;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DrawFillPattern(Graphics graphics, FillPattern fillPattern, double actualWidth, double actualHeight)
        {
            float patternScale = 1.0f;
            float adjustScale = 50.0f;
            try
            {
                double width = (actualWidth == 0 ? w : actualWidth) == 0 ? 100 : actualWidth == 0 ? w : actualWidth;
                if (double.IsNaN(width))
                {
                    width = 100;
                }

                double height = (actualHeight == 0 ? h : actualHeight) == 0 ? 30 : actualHeight == 0 ? h : actualHeight;
                if (double.IsNaN(height))
                {
                    height = 30;
                }

                Rectangle p = new Rectangle(0, 0, (int)width, (int)height);

                // Integer division: a 125 by 40 rectangle gives a centre of 62, 20.
                float x = (p.Left + p.Left + p.Width) / 2;
                float y = (p.Top + p.Top + p.Height) / 2;

                graphics.TranslateTransform(x, y);

                // A width-by-width square around the centre, which covers the whole bitmap when
                // the height does not exceed the width.
                Rectangle rect = new Rectangle(-(int)(width / 2), -(int)(width / 2), (int)width, (int)width);

                graphics.FillRectangle(Brushes.White, rect);

                // A null pattern yields only the white background.
                if (null == fillPattern)
                {
                    return;
                }

                graphics.ResetTransform();

                IList<FillGrid> fillGrids = fillPattern.GetFillGrids();

                // Model patterns are drawn at 50 pixels per pattern unit and all other targets at
                // 1000. scaleMatrix applies this factor below.
                if (fillPattern.Target == FillPatternTarget.Model)
                {
                    patternScale = adjustScale;
                }
                else
                {
                    patternScale = adjustScale * 20;
                }

                foreach (FillGrid fillGrid in fillGrids)
                {
                    // Grid angles are in radians, and Matrix.Rotate takes degrees.
                    float angle = (float)(fillGrid.Angle * 180 / Math.PI);
                    Pen pen = new Pen(System.Drawing.Color.Black);
                    // Divides out the scale applied by the transform, so strokes end up about one
                    // pixel wide.
                    pen.Width = 1.0f / patternScale;

                    float DasheSum = 1.0f;

                    IList<double> doubleDashePattern = fillGrid.GetSegments();
                    if (doubleDashePattern.Count > 0)
                    {
                        // Segment lengths become the GDI+ dash pattern. An empty list leaves a
                        // solid line with a cycle length of 1.
                        pen.DashPattern = doubleDashePattern.Select(Convert.ToSingle).ToArray();
                        DasheSum = pen.DashPattern.Sum();
                    }

                    graphics.ResetTransform();

                    System.Drawing.Drawing2D.Matrix rotateMatrix = new System.Drawing.Drawing2D.Matrix();
                    rotateMatrix.Rotate(angle);

                    // Flips the Y axis so pattern V runs up the image, and puts the origin at the
                    // image centre. Matrix operations prepend by default, so the scale, grid
                    // origin and rotation then act in pattern space.
                    System.Drawing.Drawing2D.Matrix scaleMatrix = new System.Drawing.Drawing2D.Matrix(1, 0, 0, -1, x, y);

                    scaleMatrix.Scale(patternScale, patternScale);
                    scaleMatrix.Translate((float)fillGrid.Origin.U, (float)fillGrid.Origin.V);

                    // The mirror copy shares the origin and angle but later steps across by minus
                    // Offset, so lines are laid on both sides of the grid origin.
                    System.Drawing.Drawing2D.Matrix scaleMatrixMirror = scaleMatrix.Clone();
                    scaleMatrixMirror.Multiply(rotateMatrix);

                    scaleMatrix.Multiply(rotateMatrix);

                    bool bFirstDraw = true;

                    for (int j = 20; j > 0; j--)
                    {
                        // Each pass after the first moves by Shift along the line and by Offset
                        // across it in the rotated frame, the spacing of the grid's family of
                        // lines.
                        if (!bFirstDraw)
                        {
                            scaleMatrix.Translate((float)fillGrid.Shift, (float)fillGrid.Offset);
                            scaleMatrixMirror.Translate((float)fillGrid.Shift, -(float)fillGrid.Offset);
                        }
                        else
                        {
                            bFirstDraw = false;
                        }

                        // This backward move is added on every pass and accumulates. The k-th pair
                        // therefore starts 10·k cycle lengths back along its line, so the 200-unit
                        // segments extend behind the origin as well as ahead of it.
                        float offset = -10 * DasheSum;
                        scaleMatrix.Translate(offset, 0);
                        scaleMatrixMirror.Translate(offset, 0);
                        graphics.Transform = scaleMatrix;
                        graphics.DrawLine(pen, new PointF(0.0f, 0.0f), new PointF(200.0f, 0.0f));
                        graphics.Transform = scaleMatrixMirror;
                        graphics.DrawLine(pen, new PointF(0.0f, 0.0f), new PointF(200.0f, 0.0f));
                    }
                }
            }
            catch(Exception)
            {
                throw;
            }

        }
        static double w = 300;
        static double h = 300;
        static string tempFolderPath = "";
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FillPatternDrawingKit()
        {            
        }
    }
}
