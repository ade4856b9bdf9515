// Stands in for Xamarin.MarkdownParser's supplier settings (Xamarin.MarkdownParser.Core.ViewSupplierSettings):
// the layout ids and bullet characters a view supplier builds its views from.
using System.Collections.Generic;

namespace Xamarin.MarkdownParser.Core
{
    /// <summary>
    /// Layout resource ids per kind of markdown block. An id of zero or less means the supplier
    /// builds a plain view instead.
    /// </summary>
    public class ViewSupplierSettings
    {
        public int TextViewLayoutResourceId { get; set; }

        public int BlockQuoteViewLayoutResourceId { get; set; }

        public int BlockQuoteTextViewStyleResourceId { get; set; }

        public int ImageViewLayoutResourceId { get; set; }

        public int ImageViewSubcriptionStyleResourceId { get; set; }

        public int ListViewLayoutResourceId { get; set; }

        public int ListItemViewLayoutResourceId { get; set; }

        public int ListItemBulletTextViewLayoutResourceId { get; set; }

        public int ListItemTextViewLayoutResourceId { get; set; }

        public int HorizontalRuleViewLayoutResourceId { get; set; }

        /// <summary>
        /// Bullet of unordered list items on odd nesting levels (1, 3, ...).
        /// </summary>
        public string ListItemBulletOddCharacter { get; set; } = "•";

        /// <summary>
        /// Bullet of unordered list items on even nesting levels (2, 4, ...).
        /// </summary>
        public string ListItemBulletEvenCharacter { get; set; } = "◦";

        /// <summary>
        /// Header layout per markdown header level, 1 to 6.
        /// </summary>
        public Dictionary<int, int> HeaderLevelLayoutResourceIds { get; set; } = new Dictionary<int, int>();
    }
}
