// Stand-in for QuestPDF, which no registry here serves. Only the members PuzzleExporter calls:
// a document of pages with header, content and footer; columns, tables of constant columns,
// borders, backgrounds, alignment and text spans. It lays the page out itself and hands the PDF
// writing to PdfSharpCore 1.3.67 (MIT), which draws through SixLabors.ImageSharp 2.1.13.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;
using QuestPDF.Infrastructure;

namespace QuestPDF
{
    public static class Settings
    {
        public static LicenseType? License { get; set; }
    }
}

namespace QuestPDF.Infrastructure
{
    public enum LicenseType
    {
        Community,
        Professional,
        Enterprise
    }

    /// <summary>A slot that holds at most one element; the fluent calls fill it.</summary>
    public interface IContainer
    {
        internal Element? Child { get; set; }
    }

    public interface IDocumentContainer
    {
    }

    public sealed record TextStyle
    {
        internal float Size { get; init; } = 12;
        internal bool IsBold { get; init; }
        internal string Family { get; init; } = "Arial";

        public static TextStyle Default { get; } = new();

        public TextStyle FontSize(float value) => this with { Size = value };
        public TextStyle Bold() => this with { IsBold = true };
        public TextStyle FontFamily(string value) => this with { Family = value };
    }

    public readonly record struct PageSize(float Width, float Height);

    internal sealed class Slot : IContainer
    {
        Element? IContainer.Child { get; set; }
    }

    /// <summary>The layout contract: measure within a width, then draw into a box.</summary>
    internal abstract class Element
    {
        public abstract XSize Measure(XGraphics g, double width, TextStyle style);
        public abstract void Draw(XGraphics g, XRect box, TextStyle style);

        internal static XSize MeasureSlot(IContainer slot, XGraphics g, double width, TextStyle style) =>
            slot.Child?.Measure(g, width, style) ?? new XSize(0, 0);

        internal static void DrawSlot(IContainer slot, XGraphics g, XRect box, TextStyle style) =>
            slot.Child?.Draw(g, box, style);
    }

    internal static class Colour
    {
        public static XColor Parse(string hex)
        {
            var value = Convert.ToUInt32(hex.TrimStart('#'), 16);
            return hex.Length > 7
                ? XColor.FromArgb((int)(value >> 24), (int)((value >> 16) & 255), (int)((value >> 8) & 255), (int)(value & 255))
                : XColor.FromArgb((int)((value >> 16) & 255), (int)((value >> 8) & 255), (int)(value & 255));
        }
    }
}

namespace QuestPDF.Helpers
{
    public static class PageSizes
    {
        /// <summary>210 x 297 mm in points.</summary>
        public static PageSize A4 { get; } = new(595.4f, 842f);
    }

    public static class Colors
    {
        public const string White = "#FFFFFF";
        public const string Black = "#000000";

        public static class Yellow
        {
            public const string Lighten4 = "#FFF9C4";
        }
    }
}

namespace QuestPDF.Fluent
{
    public sealed class Document
    {
        private readonly List<PageDescriptor> _pages = new();

        private Document()
        {
        }

        public static Document Create(Action<IDocumentContainer> handler)
        {
            var document = new Document();
            handler(new DocumentContainer(document._pages));
            return document;
        }

        public byte[] GeneratePdf()
        {
            if (Settings.License == null)
            {
                throw new InvalidOperationException("Set QuestPDF.Settings.License before generating a document.");
            }

            using var pdf = new PdfDocument();
            foreach (var page in _pages)
            {
                page.Render(pdf.AddPage());
            }

            using var stream = new MemoryStream();
            pdf.Save(stream, false);
            return stream.ToArray();
        }

        private sealed class DocumentContainer(List<PageDescriptor> pages) : IDocumentContainer
        {
            public List<PageDescriptor> Pages { get; } = pages;
        }

        internal static void AddPage(IDocumentContainer container, PageDescriptor page) =>
            ((DocumentContainer)container).Pages.Add(page);
    }

    public static class DocumentExtensions
    {
        public static void Page(this IDocumentContainer container, Action<PageDescriptor> handler)
        {
            var page = new PageDescriptor();
            handler(page);
            Document.AddPage(container, page);
        }
    }

    public sealed class PageDescriptor
    {
        private PageSize _size = Helpers.PageSizes.A4;
        private float _margin;
        private TextStyle _style = TextStyle.Default;
        private readonly IContainer _header = new Slot();
        private readonly IContainer _content = new Slot();
        private readonly IContainer _footer = new Slot();

        public void Size(PageSize size) => _size = size;
        public void Margin(float value) => _margin = value;
        public void DefaultTextStyle(Func<TextStyle, TextStyle> handler) => _style = handler(_style);
        public IContainer Header() => _header;
        public IContainer Content() => _content;
        public IContainer Footer() => _footer;

        /// <summary>Header at the top, footer at the bottom, content between them.</summary>
        internal void Render(PdfPage page)
        {
            page.Width = XUnit.FromPoint(_size.Width);
            page.Height = XUnit.FromPoint(_size.Height);
            using var g = XGraphics.FromPdfPage(page);
            var width = _size.Width - (2 * _margin);
            var header = Element.MeasureSlot(_header, g, width, _style);
            var footer = Element.MeasureSlot(_footer, g, width, _style);
            var bottom = _size.Height - _margin;
            Element.DrawSlot(_header, g, new XRect(_margin, _margin, width, header.Height), _style);
            var contentTop = _margin + header.Height;
            // Content taller than this box is drawn on past it, over the footer and off the page,
            // because each page descriptor yields exactly one PDF page in this stub; QuestPDF
            // instead carries the content on to further pages and repeats the header and footer on
            // each.
            Element.DrawSlot(_content, g, new XRect(_margin, contentTop, width, bottom - footer.Height - contentTop), _style);
            Element.DrawSlot(_footer, g, new XRect(_margin, bottom - footer.Height, width, footer.Height), _style);
        }
    }

    public sealed class ColumnDescriptor
    {
        internal readonly List<IContainer> Items = new();
        internal float Gap;

        public void Spacing(float value) => Gap = value;

        public IContainer Item()
        {
            var item = new Slot();
            Items.Add(item);
            return item;
        }
    }

    public sealed class TableColumnsDefinitionDescriptor
    {
        internal readonly List<float> Widths = new();

        public void ConstantColumn(float width) => Widths.Add(width);
    }

    public sealed class TableDescriptor
    {
        internal readonly TableColumnsDefinitionDescriptor Columns = new();
        internal readonly List<IContainer> Cells = new();

        public void ColumnsDefinition(Action<TableColumnsDefinitionDescriptor> handler) => handler(Columns);

        /// <summary>Cells fill the columns left to right, then start the next row.</summary>
        public IContainer Cell()
        {
            var cell = new Slot();
            Cells.Add(cell);
            return cell;
        }
    }

    public sealed class TextDescriptor
    {
        internal readonly List<TextSpanDescriptor> Spans = new();

        public TextSpanDescriptor Span(string text)
        {
            var span = new TextSpanDescriptor(text);
            Spans.Add(span);
            return span;
        }
    }

    public sealed class TextSpanDescriptor
    {
        internal TextSpanDescriptor(string text) => Text = text;

        internal string Text { get; }
        internal Func<TextStyle, TextStyle> Style { get; private set; } = s => s;

        public TextSpanDescriptor FontSize(float value) => With(s => s.FontSize(value));
        public TextSpanDescriptor Bold() => With(s => s.Bold());
        public TextSpanDescriptor FontFamily(string value) => With(s => s.FontFamily(value));

        private TextSpanDescriptor With(Func<TextStyle, TextStyle> change)
        {
            var before = Style;
            Style = s => change(before(s));
            return this;
        }
    }

    public static class ContainerExtensions
    {
        public static void Column(this IContainer container, Action<ColumnDescriptor> handler)
        {
            var column = new ColumnDescriptor();
            handler(column);
            container.Child = new ColumnElement(column);
        }

        public static void Table(this IContainer container, Action<TableDescriptor> handler)
        {
            var table = new TableDescriptor();
            handler(table);
            container.Child = new TableElement(table);
        }

        public static void Element(this IContainer container, Action<IContainer> handler) => handler(container);

        public static IContainer Border(this IContainer container, float width) =>
            Wrap(container, inner => new DecorationElement(inner, null, width));

        public static IContainer Background(this IContainer container, string color) =>
            Wrap(container, inner => new DecorationElement(inner, color, 0));

        public static IContainer AlignCenter(this IContainer container) =>
            Wrap(container, inner => new AlignElement(inner, horizontal: true));

        public static IContainer AlignMiddle(this IContainer container) =>
            Wrap(container, inner => new AlignElement(inner, horizontal: false));

        public static TextSpanDescriptor Text(this IContainer container, string text)
        {
            var descriptor = new TextDescriptor();
            var span = descriptor.Span(text);
            container.Child = new TextElement(descriptor);
            return span;
        }

        public static void Text(this IContainer container, Action<TextDescriptor> handler)
        {
            var descriptor = new TextDescriptor();
            handler(descriptor);
            container.Child = new TextElement(descriptor);
        }

        private static IContainer Wrap(IContainer container, Func<IContainer, Element> make)
        {
            var inner = new Slot();
            container.Child = make(inner);
            return inner;
        }
    }

    internal sealed class ColumnElement(ColumnDescriptor column) : Element
    {
        public override XSize Measure(XGraphics g, double width, TextStyle style)
        {
            var sizes = column.Items.Select(i => MeasureSlot(i, g, width, style)).ToList();
            return new XSize(width, sizes.Sum(s => s.Height) + (column.Gap * Math.Max(0, sizes.Count - 1)));
        }

        public override void Draw(XGraphics g, XRect box, TextStyle style)
        {
            var y = box.Y;
            foreach (var item in column.Items)
            {
                var height = MeasureSlot(item, g, box.Width, style).Height;
                DrawSlot(item, g, new XRect(box.X, y, box.Width, height), style);
                y += height + column.Gap;
            }
        }
    }

    internal sealed class TableElement(TableDescriptor table) : Element
    {
        private List<double> RowHeights(XGraphics g, TextStyle style)
        {
            var widths = table.Columns.Widths;
            return table.Cells.Chunk(widths.Count)
                .Select(row => row.Select((cell, c) => MeasureSlot(cell, g, widths[c], style).Height).Max())
                .ToList();
        }

        public override XSize Measure(XGraphics g, double width, TextStyle style) =>
            new(table.Columns.Widths.Sum(), RowHeights(g, style).Sum());

        public override void Draw(XGraphics g, XRect box, TextStyle style)
        {
            var widths = table.Columns.Widths;
            var heights = RowHeights(g, style);
            for (var i = 0; i < table.Cells.Count; i++)
            {
                int row = i / widths.Count, col = i % widths.Count;
                var x = box.X + widths.Take(col).Sum();
                var y = box.Y + heights.Take(row).Sum();
                DrawSlot(table.Cells[i], g, new XRect(x, y, widths[col], heights[row]), style);
            }
        }
    }

    /// <summary>A background fill or a border line around the whole box it is given.</summary>
    internal sealed class DecorationElement(IContainer inner, string? background, float border) : Element
    {
        public override XSize Measure(XGraphics g, double width, TextStyle style)
        {
            var size = MeasureSlot(inner, g, width - (2 * border), style);
            return new XSize(size.Width + (2 * border), size.Height + (2 * border));
        }

        public override void Draw(XGraphics g, XRect box, TextStyle style)
        {
            if (background != null)
            {
                g.DrawRectangle(new XSolidBrush(Colour.Parse(background)), box);
            }

            DrawSlot(inner, g, new XRect(box.X + border, box.Y + border, box.Width - (2 * border), box.Height - (2 * border)), style);
            if (border > 0)
            {
                g.DrawRectangle(new XPen(XColors.Black, border), box);
            }
        }
    }

    internal sealed class AlignElement(IContainer inner, bool horizontal) : Element
    {
        public override XSize Measure(XGraphics g, double width, TextStyle style) => MeasureSlot(inner, g, width, style);

        public override void Draw(XGraphics g, XRect box, TextStyle style)
        {
            var size = MeasureSlot(inner, g, box.Width, style);
            var target = horizontal
                ? new XRect(box.X + ((box.Width - size.Width) / 2), box.Y, size.Width, box.Height)
                : new XRect(box.X, box.Y + ((box.Height - size.Height) / 2), box.Width, size.Height);
            DrawSlot(inner, g, target, style);
        }
    }

    /// <summary>Spans broken into words and laid out in lines that wrap at the box width.</summary>
    internal sealed class TextElement(TextDescriptor text) : Element
    {
        private const double LineSpacing = 1.2;

        private sealed record Piece(string Text, XFont Font, double Width);

        private static XFont FontOf(TextStyle style) =>
            new(style.Family, style.Size, style.IsBold ? XFontStyle.Bold : XFontStyle.Regular);

        private List<List<Piece>> Lines(XGraphics g, double width, TextStyle style)
        {
            var lines = new List<List<Piece>> { new() };
            double used = 0;
            foreach (var span in text.Spans)
            {
                var font = FontOf(span.Style(style));
                // Words keep their trailing space, so joining the pieces restores the text.
                foreach (var word in System.Text.RegularExpressions.Regex.Matches(span.Text, @"\S*\s*").Select(m => m.Value).Where(w => w.Length > 0))
                {
                    var piece = new Piece(word, font, g.MeasureString(word, font).Width);
                    if (used > 0 && used + g.MeasureString(word.TrimEnd(), font).Width > width)
                    {
                        lines.Add(new List<Piece>());
                        used = 0;
                    }

                    lines[^1].Add(piece);
                    used += piece.Width;
                }
            }

            return lines;
        }

        private static double HeightOf(List<Piece> line, TextStyle style) =>
            (line.Count == 0 ? style.Size : line.Max(p => p.Font.Size)) * LineSpacing;

        public override XSize Measure(XGraphics g, double width, TextStyle style)
        {
            var lines = Lines(g, width, style);
            return new XSize(
                Math.Min(width, lines.Max(l => l.Sum(p => p.Width))),
                lines.Sum(l => HeightOf(l, style)));
        }

        public override void Draw(XGraphics g, XRect box, TextStyle style)
        {
            var y = box.Y;
            foreach (var line in Lines(g, box.Width, style))
            {
                var x = box.X;
                var height = HeightOf(line, style);
                foreach (var piece in line)
                {
                    g.DrawString(piece.Text, piece.Font, XBrushes.Black, new XRect(x, y, piece.Width, height), XStringFormats.CenterLeft);
                    x += piece.Width;
                }

                y += height;
            }
        }
    }
}
