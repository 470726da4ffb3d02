/*
 * An observable collection tagged with a read-only Key and filled from the given items when
 * constructed.
 */
using System.Collections.Generic;

namespace S9MobileViewApp.Model
{
    public class Grouping<K,T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public K Key { get; private set; }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            // Adding to Items writes the inner list directly, so no change notifications are
            // raised while the collection fills.
            foreach(var item in items)
                this.Items.Add(item);
        }
    }
}
