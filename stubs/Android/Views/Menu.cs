// Stands in for Android.Views.IMenu and IMenuItem: the options menu an activity builds in
// OnCreateOptionsMenu; the host picks its items by id.
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;

namespace Android.Views
{
    /// <summary>
    /// Only Never and Always exist here; Android also defines IfRoom, WithText and
    /// CollapseActionView.
    /// </summary>
    public enum ShowAsAction
    {
        Never = 0,
        Always = 2,
    }

    public interface IMenu : IJavaObject
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    public interface IMenuItem : IJavaObject
    {
        int ItemId { get; }

        IMenuItem SetIcon(int iconRes);

        void SetShowAsAction(ShowAsAction actionEnum);
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<MenuItem> items = new List<MenuItem>();

        public Menu(Android.Content.Context context)
        {
        }

        public IReadOnlyList<MenuItem> Items => items.OrderBy(i => i.Order).ToList();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            // The group id is dropped here, while Android keeps it as the item's group id.
            var item = new MenuItem(itemId, order, title);
            items.Add(item);
            return item;
        }

        public MenuItem FindItem(int id) => items.FirstOrDefault(i => i.ItemId == id);
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int itemId, int order, string title)
        {
            ItemId = itemId;
            Order = order;
            Title = title;
        }

        public int ItemId { get; }

        public int Order { get; }

        public string Title { get; }

        public int IconRes { get; private set; }

        public ShowAsAction ShowAsAction { get; private set; }

        public IMenuItem SetIcon(int iconRes)
        {
            IconRes = iconRes;
            return this;
        }

        public void SetShowAsAction(ShowAsAction actionEnum)
        {
            ShowAsAction = actionEnum;
        }
    }
}
