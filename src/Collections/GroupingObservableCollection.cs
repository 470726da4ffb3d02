namespace S9MobileViewApp.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;

    using Model;

    /// <summary>
    /// Class GroupingObservableCollection.
    /// </summary>
    /// <typeparam name="K"></typeparam>
    /// <typeparam name="T"></typeparam>
    public class GroupingObservableCollection<K, T> : INotifyCollectionChanged, INotifyPropertyChanged, IReadOnlyCollection<Grouping<K, T>>, IList, ICollection
    {

        /// <summary>
        /// The _groupping
        /// </summary>
        private readonly Func<T, K> _groupping;

        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The _interno
        /// </summary>
        private readonly ObservableCollection<Grouping<K, T>> _interno = new ObservableCollection<Grouping<K, T>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingObservableCollection{K, T}"/> class.
        /// </summary>
        /// <param name="groupping">The groupping.</param>
        public GroupingObservableCollection(Func<T, K> groupping)
        {
            _groupping = groupping;
            // Hooked before any group is added so every later change to the inner list reaches
            // bound views.
            this._interno.CollectionChanged += _interno_CollectionChanged;
        }

        /// <summary>
        /// Handles the CollectionChanged event of the _interno control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void _interno_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Forwards each change of the inner list unchanged, so handlers get the inner
            // collection as sender, not this object.
            if (CollectionChanged != null)
                CollectionChanged(sender, e);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupingObservableCollection{K, T}"/> class.
        /// </summary>
        /// <param name="groupping">The groupping.</param>
        /// <param name="items">The items.</param>
        public GroupingObservableCollection(Func<T, K> groupping, IEnumerable<T> items)
        {
            _groupping = groupping;
            this._interno.CollectionChanged += _interno_CollectionChanged;

            // No handler can be attached while the constructor runs, so these initial groups raise
            // no notifications; views see them on first read.
            foreach (Grouping<K, T> grupo in items.Agrupar(groupping))
            {
                _interno.Add(grupo);
            }
        }

        /// <summary>
        /// Gets the <see cref="Grouping{K,T}"/> at the specified index.
        /// </summary>
        /// <value>The <see cref="Grouping{K,T}"/>.</value>
        /// <param name="index">The index.</param>
        /// <returns>Grouping&lt;K, T&gt;.</returns>
        public Grouping<K, T> this[int index] => _interno[index];

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A <see cref="IEnumerator{T}"/> that can be used to iterate through the collection.</returns>
        public IEnumerator<Grouping<K, T>> GetEnumerator()
        {
            // The inner list's enumerator throws if an item is added while enumerating, so don't
            // call Add inside a loop over groups.
            return _interno.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator"/> object that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _interno.GetEnumerator();
        }

        /// <summary>
        /// Adds the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        public void Add(T item)
        {
            var chave = _groupping(item);
            Grouping<K, T> grupo =
                _interno.FirstOrDefault(i => i.Key.Equals(chave));
            // A new key makes a new group. Only then does the group count change, so only this
            // branch reports Count.
            if (grupo == null)
            {
                grupo = new Grouping<K, T>(chave, new[] { item });
                _interno.Add(grupo);
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Count)));
            }
            else
            {
                // The number of groups stays the same here, so no Count or collection change is
                // raised by this class.
                grupo.Add(item);
            }
        }

        /// <summary>
        /// Gets the number of grouppings contained in the <see cref="T:System.Collections.Generic.IReadOnlyCollection`1" />.
        /// </summary>
        /// <returns>The number of grouppings in the collection.</returns>
        public int Count => _interno.Count;

        #region IList

        public bool IsFixedSize => false;

        public bool IsReadOnly => false;

        public bool IsSynchronized => true;

        public object SyncRoot => null;

        /// <summary>
        /// Reading by index works; setting through IList always throws.
        /// </summary>
        object IList.this[int index] { get => _interno[index]; set => throw new NotImplementedException(); }

        /// <summary>
        /// Non-generic list edits all throw; the only way to add is Add(T), which picks or creates
        /// the group.
        /// </summary>
        public int Add(object value)
        {
            throw new NotImplementedException();
        }

        public void Clear()
        {
            throw new NotImplementedException();
        }

        public bool Contains(object value)
        {
            throw new NotImplementedException();
        }

        public int IndexOf(object value)
        {
            throw new NotImplementedException();
        }

        public void Insert(int index, object value)
        {
            throw new NotImplementedException();
        }

        public void Remove(object value)
        {
            throw new NotImplementedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotImplementedException();
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
