// The device stand-in's screen: what a page shows, as lines of text, with what takes touches.
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using WordSearch.Andr.Andr;
using View = Xamarin.Forms.View;

namespace WordSearch.Device;

internal sealed record Target(string Text, Rectangle Bounds, Action? Touch);

internal sealed class Capture
{
    public List<string> Lines { get; } = new();
    /// <summary>What shows a text: a visual element by its bounds, or a cell, tab or toolbar item directly.</summary>
    public List<Target> Targets { get; } = new();
    /// <summary>What takes touches, in drawing order: the last one under a point is on top.</summary>
    public List<Target> Touchables { get; } = new();

    public void Page(Page page, ViewGroup? board)
    {
        var title = page.Title ?? "";
        Lines.Add($"=== {title} ===");
        var items = page.ToolbarItems;
        if (items.Count > 0)
        {
            Lines.Add("toolbar: " + string.Join(" | ", items.Where(i => i.Order != ToolbarItemOrder.Secondary).Select(i => i.Text))
                + "  menu: " + string.Join(" | ", items.Where(i => i.Order == ToolbarItemOrder.Secondary).Select(i => i.Text)));
            foreach (var item in items)
            {
                Targets.Add(new Target(item.Text, default, () => ((IMenuItemController)item).Activate()));
            }
        }

        Walk(page, board);
    }

    private void Walk(Element element, ViewGroup? board)
    {
        if (element is VisualElement { IsVisible: false })
        {
            return;
        }

        if (element is VisualElement visual && TakesTouch(visual) is { } touch)
        {
            Touchables.Add(new Target("", Absolute(visual), touch));
        }

        switch (element)
        {
            case TabbedPage tabs:
                Lines.Add("tabs: " + string.Join(" | ", tabs.Children.Select(t => t == tabs.CurrentPage ? $"[{t.Title}]" : t.Title)));
                foreach (var tab in tabs.Children)
                {
                    Targets.Add(new Target(tab.Title, default, () => tabs.CurrentPage = tab));
                }

                Walk(tabs.CurrentPage, board);
                return;
            case Layout<View> layout when layout.Children.Count > 1 && layout.Children.All(c => c is Label or Button):
                foreach (var child in layout.Children.Where(c => c.IsVisible))
                {
                    if (TakesTouch(child) is { } childTouch)
                    {
                        Touchables.Add(new Target("", Absolute(child), childTouch));
                    }
                }

                var texts = layout.Children.Where(c => c.IsVisible).Select(c => Show(c)).Where(t => t.Length > 0);
                Lines.Add(string.Join("   ", texts));
                return;
            case Label or Button:
                if (Show((View)element) is { Length: > 0 } text)
                {
                    Lines.Add(text);
                }

                return;
            case Image { Source: FileImageSource image } picture:
                Lines.Add($"<{image.File}>");
                Targets.Add(new Target(image.File, Absolute(picture), null));
                return;
            case ActivityIndicator { IsRunning: true }:
                Lines.Add("(busy)");
                return;
            case WordSearch.X.Views.BoardView when board != null:
                ShowBoard(board);
                return;
            case ListView list:
                ShowList(list);
                return;
            case TableView table:
                ShowTable(table);
                return;
        }

        foreach (var child in ((IElementController)element).LogicalChildren)
        {
            Walk(child, board);
        }
    }

    /// <summary>Adds the text of a label or button as a target; returns what the screen shows of it.</summary>
    private string Show(View view)
    {
        var text = view switch
        {
            Label label => label.FormattedText?.ToString() ?? label.Text ?? "",
            Button button => button.Text ?? "",
            _ => "",
        };
        if (text.Length > 0)
        {
            Targets.Add(new Target(text, Absolute(view), null));
        }

        return view is Button && text.Length > 0 ? $"[{text}]" : text;
    }

    private static Action? TakesTouch(VisualElement element)
    {
        if (element is Button { IsEnabled: true } button)
        {
            return () => ((IButtonController)button).SendClicked();
        }

        if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap)
        {
            return () => tap.SendTapped(view);
        }

        return null;
    }

    private static Rectangle Absolute(VisualElement element)
    {
        var bounds = element.Bounds;
        for (var parent = element.Parent as VisualElement; parent is not null and not Xamarin.Forms.Page; parent = parent.Parent as VisualElement)
        {
            bounds.X += parent.X;
            bounds.Y += parent.Y;
        }

        return bounds;
    }

    /// <summary>The letters row by row, then the found words' lines as pairs of cells.</summary>
    private void ShowBoard(ViewGroup grid)
    {
        var board = (BoardView)grid.Parent!;
        var rows = grid.Children.Cast<ViewGroup>().ToList();
        var animating = rows.SelectMany(r => r.Children).Any(c => c.RunningAnimations > 0) ? " (letters animating)" : "";
        Lines.Add((board.Background.HasValue ? "board (light background):" : "board:") + animating);
        foreach (var row in rows)
        {
            Lines.Add("  " + string.Join(" ", row.Children.Cast<TextView>().Select(t => t.Text.Length > 0 ? t.Text : ".")));
        }

        var cell = (TextView)rows[0].GetChildAt(0)!;
        var drawn = board.Children.FirstOrDefault(c => c is LinesView)?.Drawn;
        if (drawn != null && drawn.Paths.Count > 0)
        {
            string Cell(float x, float y) => $"({(int)(x / cell.MeasuredWidth)},{(int)(y / cell.MeasuredHeight)})";
            Lines.Add("lines: " + string.Join("  ", drawn.Paths.Select(p =>
                Cell(p.Path.Points[0].X, p.Path.Points[0].Y) + "-" + Cell(p.Path.Points[^1].X, p.Path.Points[^1].Y))));
        }
    }

    private void ShowList(ListView list)
    {
        var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
        for (var i = 0; i < cells.Count; i++)
        {
            var index = i;
            var cell = cells[i];
            var labels = cell is ViewCell { View: { } view }
                ? FormsTree(view).OfType<Label>().Where(l => l.IsVisible && !string.IsNullOrEmpty(l.Text)).ToList()
                : new List<Label>();
            var text = string.Join("   ", labels.Select(l => l.Text));
            var colour = labels.Select(l => l.TextColor).FirstOrDefault(c => c != Color.Default);
            Lines.Add("  • " + text + (colour != default && colour != Color.Default ? $"   ({colour.ToHex()})" : ""));
            foreach (var label in labels.Select(l => l.Text).Append(text))
            {
                Targets.Add(new Target(label, default, () => list.NotifyRowTapped(index, cell)));
            }
        }
    }

    private void ShowTable(TableView table)
    {
        foreach (var section in table.Root)
        {
            Lines.Add($"-- {section.Title} --");
            foreach (var cell in section)
            {
                switch (cell)
                {
                    case SwitchCell switchCell:
                        Lines.Add($"  {switchCell.Text}: {(switchCell.On ? "on" : "off")}");
                        Targets.Add(new Target(switchCell.Text, default, () => switchCell.On = !switchCell.On));
                        break;
                    case ViewCell { View: { } view }:
                        foreach (var label in FormsTree(view).OfType<Label>())
                        {
                            Lines.Add("  " + label.Text);
                        }

                        break;
                }
            }
        }
    }

    private static IEnumerable<Element> FormsTree(Element element) =>
        new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(FormsTree));
}
