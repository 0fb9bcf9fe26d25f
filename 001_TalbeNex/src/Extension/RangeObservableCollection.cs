/*
 * Adds a batch of items to an observable collection and raises one set of change notifications at
 * the end, instead of one set per item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace TalbeNex.Extension
{
    /// <summary>
    /// ObservableCollection that adds many items with a single Reset notification.
    /// </summary>
    public class RangeObservableCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            // Throws if called from inside a CollectionChanged handler while several handlers are
            // attached, as the base Add does.
            CheckReentrancy();
            foreach (var item in items)
            {
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            // A Reset is raised even for an empty sequence.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
