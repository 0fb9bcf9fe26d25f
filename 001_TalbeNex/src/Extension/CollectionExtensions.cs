using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TalbeNex.Extension
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Sorts in place with Move so bound views see moves instead of a reset.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
        {
            var sortableList = new List<T>(collection);
            sortableList.Sort(comparison);

            for (int i = 0; i < sortableList.Count; i++)
            {
                // The search starts at i, past the items already placed, so an equal copy placed
                // earlier is not moved again; each pass is linear, giving quadratic cost.
                collection.Move(new List<T>(collection).IndexOf(sortableList[i], i), i);
            }
        }
    }
}
