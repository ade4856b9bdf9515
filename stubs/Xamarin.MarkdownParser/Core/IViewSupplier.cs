// Stands in for Xamarin.MarkdownParser's view supplier contract (Xamarin.MarkdownParser.Core.IViewSupplier<T>):
// the parser asks it for one view per markdown block.
using System.Collections.Generic;

namespace Xamarin.MarkdownParser.Core
{
    /// <summary>
    /// Supplies the views (or view descriptions) for the parsed markdown blocks. A null result means
    /// the block gets no view.
    /// </summary>
    public interface IViewSupplier<T>
    {
        T GetTextView(string content);

        T GetBlockquotesView(T childView);

        T GetHeaderView(string content, int headerLevel);

        T GetImageView(string url, string subscription, string imageId);

        T GetListView(List<T> items);

        T GetListItemView(T childView, bool isOrderedList, int sequenceNumber, int listLevel);

        T GetStackLayoutView(List<T> childViews);

        T GetThematicBreak();

        T GetPlaceholder(string placeholderName);
    }
}
