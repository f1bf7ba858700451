// Part of the stand-in for a Xamarin.Forms platform head: prints the shown page as text, in
// place of a renderer. Only what is visible is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Errezetak.Host
{
    static class Screen
    {
        public static void Print(Page page)
        {
            Console.WriteLine("==== " + page?.Title);
            if (page is TabbedPage tabs)
            {
                Console.WriteLine(string.Join(" | ", tabs.Children.Select(c => c == tabs.CurrentPage ? "[" + c.Title + "]" : c.Title)));
                page = tabs.CurrentPage;
            }
            if (page != null)
                Print(page, "");
            Console.WriteLine("====");
        }

        static void Print(Element element, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;

            switch (element)
            {
                case ListView list:
                    var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (int i = 0; i < cells.Count; i++)
                        Console.WriteLine(indent + (i + 1) + ". " + string.Join(" | ", Texts(cells[i])));
                    return;
                case ViewCell cell:
                    Print(cell.View, indent);
                    return;
            }

            string text = Text(element);
            if (text != null)
                Console.WriteLine(indent + text);
            foreach (var child in ((IElementController)element).LogicalChildren)
                Print(child, indent);
        }

        /// <summary>
        /// The visible texts of one list row, in order.
        /// </summary>
        static IEnumerable<string> Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) yield break;
            if (element is ViewCell cell) element = cell.View;

            string text = Text(element);
            if (text != null) yield return text;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var childText in Texts(child))
                    yield return childText;
        }

        static string Text(Element element)
        {
            switch (element)
            {
                case Label label:
                    return string.IsNullOrEmpty(label.Text) ? null : label.Text;
                case SearchBar searchBar:
                    return "[buscar: " + searchBar.Text + "]";
                case Image image:
                    switch (image.Source)
                    {
                        case UriImageSource uri: return "[imagen " + uri.Uri + "]";
                        case FileImageSource file: return "[imagen " + file.File + "]";
                        case StreamImageSource _: return "[imagen incluida]";
                        default: return null;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// The visible elements of a type below an element, in order.
        /// </summary>
        public static IEnumerable<T> Find<T>(Element element) where T : Element
        {
            if (element is VisualElement visual && !visual.IsVisible) yield break;
            if (element is T found) yield return found;
            foreach (var child in ((IElementController)element).LogicalChildren.ToList())
                foreach (var descendant in Find<T>(child))
                    yield return descendant;
        }
    }
}
