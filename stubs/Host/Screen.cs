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
                foreach (var line in Lines(page))
                    Console.WriteLine(line);
            Console.WriteLine("====");
        }

        /// <summary>
        /// The visible texts below an element, in order; a list gives a numbered line a row, with
        /// the texts of its cell.
        /// </summary>
        static IEnumerable<string> Lines(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible) yield break;
            if (element is ViewCell cell) element = cell.View;

            if (element is ListView list)
            {
                var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                for (int i = 0; i < cells.Count; i++)
                    yield return (i + 1) + ". " + string.Join(" | ", Lines(cells[i]));
                yield break;
            }

            string text = Text(element);
            if (text != null) yield return text;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var line in Lines(child))
                    yield return line;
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
