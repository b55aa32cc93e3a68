using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ContactQR.Helpers
{
    /// <summary>One group of a grouped list; the list shows it by its title.</summary>
    public class GroupedOC<T> : ObservableCollection<T>
    {
        public GroupedOC(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }

        public override string ToString()
        {
            return Title;
        }
    }

    public static class CollectionHelpers
    {
        private const string GroupKeys = "#abcdefghijklmnopqrstuvwxyz";

        /// <summary>Groups the items under a to z by the first letter of their text, ignoring case,
        /// and the rest under "#"; each group is sorted, and empty groups are left out.</summary>
        public static ObservableCollection<GroupedOC<T>> CreateGroupedOC<T>(ObservableCollection<T> items)
        {
            ObservableCollection<GroupedOC<T>> groups = new ObservableCollection<GroupedOC<T>>();
            foreach (IGrouping<char, T> group in items.GroupBy(i => KeyOf(i.ToString())).OrderBy(g => GroupKeys.IndexOf(g.Key)))
            {
                groups.Add(new GroupedOC<T>(group.Key.ToString()));
                foreach (T item in group.OrderBy(i => i.ToString(), StringComparer.OrdinalIgnoreCase))
                {
                    groups.Last().Add(item);
                }
            }
            return groups;
        }

        private static char KeyOf(string text)
        {
            char first = text.Length > 0 ? Char.ToLowerInvariant(text[0]) : '#';
            return GroupKeys.IndexOf(first) > 0 ? first : '#';
        }
    }
}
