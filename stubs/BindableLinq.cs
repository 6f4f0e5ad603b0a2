// Stand-in for the Bindable.Linq library, which no registry here serves. AsBindable() and the
// Where, Select and Distinct chained on it give a query that raises CollectionChanged (as a
// Reset) whenever its source collection changes, so a control bound to it follows the source;
// over a source that never changes it is a plain query.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Bindable.Linq
{
    public class BindableQuery<T> : IEnumerable<T>, INotifyCollectionChanged
    {
        private readonly IEnumerable<T> query;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public BindableQuery(IEnumerable<T> query, object source)
        {
            this.query = query;
            INotifyCollectionChanged notifier = source as INotifyCollectionChanged;
            if (notifier != null)
            {
                notifier.CollectionChanged += Source_CollectionChanged;
            }
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static class BindableExtensions
    {
        public static BindableQuery<T> AsBindable<T>(this IEnumerable<T> source)
        {
            return new BindableQuery<T>(source, source);
        }

        public static BindableQuery<T> Where<T>(this BindableQuery<T> source, Func<T, bool> predicate)
        {
            return new BindableQuery<T>(Enumerable.Where(source, predicate), source);
        }

        public static BindableQuery<TResult> Select<T, TResult>(this BindableQuery<T> source, Func<T, TResult> selector)
        {
            return new BindableQuery<TResult>(Enumerable.Select(source, selector), source);
        }

        public static BindableQuery<T> Distinct<T>(this BindableQuery<T> source)
        {
            return new BindableQuery<T>(Enumerable.Distinct(source), source);
        }
    }
}
