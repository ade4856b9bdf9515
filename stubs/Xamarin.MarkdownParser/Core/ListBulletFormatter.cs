// Stands in for Xamarin.MarkdownParser's bullet formatter (Xamarin.MarkdownParser.Core.ListBulletFormatter):
// the bullet text shown before a list item.
namespace Xamarin.MarkdownParser.Core
{
    public static class ListBulletFormatter
    {
        /// <summary>
        /// Ordered items get their number with a dot ("3."). Unordered items get the odd character
        /// on nesting levels 1, 3, ... and the even character on levels 2, 4, ...
        /// </summary>
        public static string GetListItemBullet(bool isOrderedList, int sequenceNumber, int listLevel, string oddChar, string evenChar)
        {
            if (isOrderedList)
            {
                return sequenceNumber + ".";
            }

            return listLevel % 2 == 1 ? oddChar : evenChar;
        }
    }
}
