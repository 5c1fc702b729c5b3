/*
 * Pairs a key with an observable collection whose items are copied once from the given sequence
 * when constructed.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace DaltaFen.Helpers
{
    public class Grouping<K, T> : ObservableCollection<T>
    {
        public K Key { get; private set; }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
