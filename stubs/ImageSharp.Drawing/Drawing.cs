// Stand-in for SixLabors.ImageSharp.Drawing, whose served releases are paid or an early beta.
// Only the members PuzzleExporter.ExportPng calls: Fill (whole image and a rectangle), Draw (a
// rectangle outline), DrawText and RichTextOptions. It draws for real on SixLabors.ImageSharp
// 2.1.13, with glyph outlines from SixLabors.Fonts 1.0.1 filled by a small scanline rasteriser.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using SixLabors.Fonts;

namespace SixLabors.ImageSharp.Drawing.Processing
{
    using SixLabors.ImageSharp.Processing;

    /// <summary>Text options whose Origin, alignments and font place the text.</summary>
    public class RichTextOptions : TextOptions
    {
        public RichTextOptions(Font font)
            : base(font)
        {
        }
    }

    public static class DrawingExtensions
    {
        /// <summary>Paints the whole image.</summary>
        public static IImageProcessingContext Fill(this IImageProcessingContext context, Color color)
        {
            var size = context.GetCurrentSize();
            return context.Fill(color, new RectangleF(0, 0, size.Width, size.Height));
        }

        /// <summary>Paints the pixels whose centres lie inside the rectangle.</summary>
        public static IImageProcessingContext Fill(this IImageProcessingContext context, Color color, RectangleF rectangle)
        {
            // Edges are rounded to whole pixels, each covered pixel gets full coverage, and the
            // context's GraphicsOptions are not read. ImageSharp.Drawing antialiases by default,
            // so there a rectangle with fractional edges leaves partly painted edge pixels.
            var coverage = new Coverage(context.GetCurrentSize());
            coverage.AddRectangle(rectangle);
            return coverage.Paint(context, color);
        }

        /// <summary>Strokes the rectangle's outline, the line centred on its edges.</summary>
        public static IImageProcessingContext Draw(this IImageProcessingContext context, Color color, float thickness, RectangleF rectangle)
        {
            var coverage = new Coverage(context.GetCurrentSize());
            var half = thickness / 2;
            coverage.AddRectangle(new RectangleF(rectangle.Left - half, rectangle.Top - half, rectangle.Width + thickness, thickness));
            coverage.AddRectangle(new RectangleF(rectangle.Left - half, rectangle.Bottom - half, rectangle.Width + thickness, thickness));
            coverage.AddRectangle(new RectangleF(rectangle.Left - half, rectangle.Top + half, thickness, rectangle.Height - thickness));
            coverage.AddRectangle(new RectangleF(rectangle.Right - half, rectangle.Top + half, thickness, rectangle.Height - thickness));
            return coverage.Paint(context, color);
        }

        /// <summary>Draws the text with its top left corner at the location.</summary>
        public static IImageProcessingContext DrawText(this IImageProcessingContext context, string text, Font font, Color color, PointF location) =>
            context.DrawText(new RichTextOptions(font) { Origin = location }, text, color);

        public static IImageProcessingContext DrawText(this IImageProcessingContext context, TextOptions options, string text, Color color)
        {
            var outlines = new OutlineCollector();
            TextRenderer.RenderTextTo(outlines, text, options);
            var coverage = new Coverage(context.GetCurrentSize());
            coverage.AddPolygons(outlines.Figures);
            return coverage.Paint(context, color);
        }
    }

    /// <summary>Collects glyph outlines as closed polygons, flattening the curves.</summary>
    internal sealed class OutlineCollector : IGlyphRenderer
    {
        private const int CurveSteps = 8;
        private List<Vector2>? _figure;
        private Vector2 _current;

        public List<List<Vector2>> Figures { get; } = new();

        public void BeginText(in FontRectangle bounds)
        {
        }

        public void EndText()
        {
        }

        public bool BeginGlyph(in FontRectangle bounds, in GlyphRendererParameters parameters) => true;

        public void EndGlyph()
        {
        }

        public void BeginFigure() => _figure = new List<Vector2>();

        public void MoveTo(Vector2 point)
        {
            EndFigure();
            _figure = new List<Vector2> { point };
            _current = point;
        }

        public void LineTo(Vector2 point)
        {
            (_figure ??= new List<Vector2> { _current }).Add(point);
            _current = point;
        }

        public void QuadraticBezierTo(Vector2 control, Vector2 end)
        {
            var start = _current;
            for (var i = 1; i <= CurveSteps; i++)
            {
                var t = i / (float)CurveSteps;
                LineTo(((1 - t) * (1 - t) * start) + (2 * (1 - t) * t * control) + (t * t * end));
            }
        }

        public void CubicBezierTo(Vector2 control1, Vector2 control2, Vector2 end)
        {
            var start = _current;
            for (var i = 1; i <= CurveSteps; i++)
            {
                var t = i / (float)CurveSteps;
                var u = 1 - t;
                LineTo((u * u * u * start) + (3 * u * u * t * control1) + (3 * u * t * t * control2) + (t * t * t * end));
            }
        }

        public void EndFigure()
        {
            if (_figure is { Count: > 2 })
            {
                Figures.Add(_figure);
            }

            _figure = null;
        }

        /// <summary>
        /// No decorations are ever drawn here, since none are enabled and SetDecoration does
        /// nothing. ImageSharp.Drawing's text renderer draws the underlines, strikeouts and
        /// overlines a text run asks for.
        /// </summary>
        public TextDecorations EnabledDecorations() => TextDecorations.None;

        public void SetDecoration(TextDecorations textDecorations, Vector2 start, Vector2 end, float thickness)
        {
        }
    }

    /// <summary>
    /// How much of each pixel a shape covers, sampled 4 x 4 times a pixel with the non-zero
    /// winding rule, then blended into the image in the given colour.
    /// </summary>
    internal sealed class Coverage
    {
        private const int Samples = 4;
        private readonly int _width;
        private readonly int _height;
        private readonly float[] _alpha;

        public Coverage(Size size)
        {
            _width = size.Width;
            _height = size.Height;
            _alpha = new float[_width * _height];
        }

        public void AddRectangle(RectangleF r)
        {
            var x0 = Math.Max(0, (int)Math.Round(r.Left));
            var x1 = Math.Min(_width, (int)Math.Round(r.Right));
            var y0 = Math.Max(0, (int)Math.Round(r.Top));
            var y1 = Math.Min(_height, (int)Math.Round(r.Bottom));
            for (var y = y0; y < y1; y++)
            {
                for (var x = x0; x < x1; x++)
                {
                    _alpha[(y * _width) + x] = 1;
                }
            }
        }

        public void AddPolygons(List<List<Vector2>> polygons)
        {
            var edges = polygons
                .SelectMany(p => p.Select((a, i) => (A: a, B: p[(i + 1) % p.Count])))
                .Where(e => e.A.Y != e.B.Y)
                .ToList();
            if (edges.Count == 0)
            {
                return;
            }

            var top = Math.Max(0, (int)Math.Floor(edges.Min(e => Math.Min(e.A.Y, e.B.Y))));
            var bottom = Math.Min(_height - 1, (int)Math.Ceiling(edges.Max(e => Math.Max(e.A.Y, e.B.Y))));
            var crossings = new List<(float X, int Winding)>();
            for (var y = top; y <= bottom; y++)
            {
                for (var s = 0; s < Samples; s++)
                {
                    var sampleY = y + ((s + 0.5f) / Samples);
                    crossings.Clear();
                    foreach (var (a, b) in edges)
                    {
                        if ((sampleY >= a.Y && sampleY < b.Y) || (sampleY >= b.Y && sampleY < a.Y))
                        {
                            var x = a.X + ((sampleY - a.Y) * (b.X - a.X) / (b.Y - a.Y));
                            crossings.Add((x, b.Y > a.Y ? 1 : -1));
                        }
                    }

                    crossings.Sort((p, q) => p.X.CompareTo(q.X));
                    var winding = 0;
                    for (var i = 0; i < crossings.Count - 1; i++)
                    {
                        winding += crossings[i].Winding;
                        if (winding != 0)
                        {
                            AddSpan(y, crossings[i].X, crossings[i + 1].X);
                        }
                    }
                }
            }
        }

        /// <summary>Adds one sample row's share to each pixel for the horizontal samples in the span.</summary>
        private void AddSpan(int y, float from, float to)
        {
            var first = Math.Max(0, (int)Math.Floor(from));
            var last = Math.Min(_width - 1, (int)Math.Floor(to));
            for (var x = first; x <= last; x++)
            {
                var inside = 0;
                for (var s = 0; s < Samples; s++)
                {
                    var sampleX = x + ((s + 0.5f) / Samples);
                    if (sampleX >= from && sampleX < to)
                    {
                        inside++;
                    }
                }

                var index = (y * _width) + x;
                _alpha[index] = Math.Min(1, _alpha[index] + (inside / (float)(Samples * Samples)));
            }
        }

        public IImageProcessingContext Paint(IImageProcessingContext context, Color color)
        {
            var paint = color.ToPixel<PixelFormats.RgbaVector>().ToVector4();
            return context.ProcessPixelRowsAsVector4((row, origin) =>
            {
                var y = origin.Y;
                for (var i = 0; i < row.Length; i++)
                {
                    var a = _alpha[(y * _width) + origin.X + i] * paint.W;
                    if (a > 0)
                    {
                        var blended = (paint * a) + (row[i] * (1 - a));
                        // The new alpha is the larger of the old alpha and a. ImageSharp's default
                        // source-over blending gives a + old × (1 − a) instead. The two agree only
                        // when either alpha is 0 or 1, so painting over a partly transparent pixel
                        // leaves it more transparent here.
                        row[i] = new Vector4(blended.X, blended.Y, blended.Z, Math.Max(row[i].W, a));
                    }
                }
            });
        }
    }
}
