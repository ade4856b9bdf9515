// Stands in for Xamarin.MarkdownParser's parser (Xamarin.MarkdownParser.Core.MarkdownParser<T>): parses the
// markdown with Markdig and asks the view supplier for one view per block.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Markdig;
using Markdig.Syntax;
using Markdig.Syntax.Inlines;

namespace Xamarin.MarkdownParser.Core
{
    /// <summary>
    /// Turns markdown into views: headers (with their level), paragraphs, images (url, title as
    /// subscription, alt text as image id), lists and list items with their bullets, quotes and
    /// thematic breaks. A paragraph that is exactly "{{name}}" becomes the supplier's placeholder
    /// for name. Blocks the supplier gives no view for (null) are left out.
    /// </summary>
    public class MarkdownParser<T> where T : class
    {
        private readonly IViewSupplier<T> viewSupplier;

        public MarkdownParser(IViewSupplier<T> viewSupplier)
        {
            this.viewSupplier = viewSupplier;
        }

        /// <summary>
        /// One view per top-level block, in document order.
        /// </summary>
        public IList<T> Parse(string markdown)
        {
            var views = new List<T>();
            foreach (var block in ParseBlocks(markdown))
            {
                var view = GetBlockView(block, 1);
                if (view != null)
                {
                    views.Add(view);
                }
            }

            return views;
        }

        internal static IEnumerable<Block> ParseBlocks(string markdown)
        {
            return Markdown.Parse(markdown ?? string.Empty);
        }

        /// <summary>
        /// The view of one block. listLevel is the nesting level a list in this block gets
        /// (1 for a top-level list).
        /// </summary>
        internal T GetBlockView(Block block, int listLevel)
        {
            switch (block)
            {
                case HeadingBlock heading:
                    return viewSupplier.GetHeaderView(GetText(heading.Inline), heading.Level);
                case ParagraphBlock paragraph:
                    return GetParagraphView(paragraph);
                case QuoteBlock quote:
                    var quoted = GetStackedView(quote, listLevel);
                    return quoted == null ? null : viewSupplier.GetBlockquotesView(quoted);
                case ListBlock list:
                    return GetListView(list, listLevel);
                case ThematicBreakBlock _:
                    return viewSupplier.GetThematicBreak();
                case LinkReferenceDefinitionGroup _:
                    return null;
                case LeafBlock leaf:
                    // Code and HTML blocks are shown as their plain text.
                    return viewSupplier.GetTextView(leaf.Lines.ToString());
                case ContainerBlock container:
                    return GetStackedView(container, listLevel);
                default:
                    return null;
            }
        }

        private T GetParagraphView(ParagraphBlock paragraph)
        {
            var text = GetText(paragraph.Inline).Trim();
            if (text.Length > 4 && text.StartsWith("{{") && text.EndsWith("}}") && text.IndexOf("}}") == text.Length - 2)
            {
                return viewSupplier.GetPlaceholder(text.Substring(2, text.Length - 4).Trim());
            }

            // Text runs and images take turns; each image gets its own view.
            var parts = new List<T>();
            var textRun = new StringBuilder();
            AddInlineViews(paragraph.Inline, textRun, parts);
            AddTextView(textRun, parts, parts.Count == 0);

            return GetSingleOrStackedView(parts);
        }

        private void AddInlineViews(ContainerInline container, StringBuilder textRun, List<T> parts)
        {
            if (container == null)
            {
                return;
            }

            foreach (var inline in container)
            {
                if (inline is LinkInline link && link.IsImage)
                {
                    AddTextView(textRun, parts, false);
                    var view = viewSupplier.GetImageView(link.Url ?? string.Empty, link.Title ?? string.Empty, GetText(link));
                    if (view != null)
                    {
                        parts.Add(view);
                    }
                }
                else if (inline is ContainerInline child)
                {
                    AddInlineViews(child, textRun, parts);
                }
                else
                {
                    AppendText(inline, textRun);
                }
            }
        }

        /// <summary>
        /// Adds the collected text as a text view and empties it. Whitespace between images gets
        /// no view unless it is all the paragraph has.
        /// </summary>
        private void AddTextView(StringBuilder textRun, List<T> parts, bool keepWhitespace)
        {
            var text = textRun.ToString().Trim();
            textRun.Clear();
            if (text.Length == 0 && !keepWhitespace)
            {
                return;
            }

            var view = viewSupplier.GetTextView(text);
            if (view != null)
            {
                parts.Add(view);
            }
        }

        private T GetListView(ListBlock list, int listLevel)
        {
            var sequenceNumber = 1;
            if (list.IsOrdered && int.TryParse(list.OrderedStart, out var start))
            {
                sequenceNumber = start;
            }

            var items = new List<T>();
            foreach (var item in list.OfType<ListItemBlock>())
            {
                var child = GetStackedView(item, listLevel + 1);
                if (child != null)
                {
                    var itemView = viewSupplier.GetListItemView(child, list.IsOrdered, sequenceNumber, listLevel);
                    if (itemView != null)
                    {
                        items.Add(itemView);
                    }
                }

                sequenceNumber++;
            }

            return viewSupplier.GetListView(items);
        }

        /// <summary>
        /// The views of a container's blocks: one view as it is, several stacked.
        /// </summary>
        private T GetStackedView(ContainerBlock container, int listLevel)
        {
            var views = new List<T>();
            foreach (var block in container)
            {
                var view = GetBlockView(block, listLevel);
                if (view != null)
                {
                    views.Add(view);
                }
            }

            return GetSingleOrStackedView(views);
        }

        private T GetSingleOrStackedView(List<T> views)
        {
            if (views.Count == 0)
            {
                return null;
            }

            return views.Count == 1 ? views[0] : viewSupplier.GetStackLayoutView(views);
        }

        /// <summary>
        /// The plain text of inline content: emphasis and links give their text, images their alt
        /// text, a hard line break a new line and a soft one a space.
        /// </summary>
        private static string GetText(ContainerInline container)
        {
            var text = new StringBuilder();
            AppendText(container, text);
            return text.ToString();
        }

        private static void AppendText(Inline inline, StringBuilder text)
        {
            switch (inline)
            {
                case null:
                    break;
                case LiteralInline literal:
                    text.Append(literal.Content.ToString());
                    break;
                case CodeInline code:
                    text.Append(code.Content);
                    break;
                case LineBreakInline lineBreak:
                    text.Append(lineBreak.IsHard ? "\n" : " ");
                    break;
                case AutolinkInline autolink:
                    text.Append(autolink.Url);
                    break;
                case HtmlEntityInline entity:
                    text.Append(entity.Transcoded.ToString());
                    break;
                case HtmlInline html:
                    text.Append(html.Tag);
                    break;
                case ContainerInline container:
                    foreach (var child in container)
                    {
                        AppendText(child, text);
                    }
                    break;
            }
        }
    }
}
