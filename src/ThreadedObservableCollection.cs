/*
 * An observable collection that can be changed from worker threads. Add, Remove and Clear check
 * the dispatcher given at construction. Off its thread, each call is sent back to that thread, so
 * change notifications are raised there.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace TagFlo
{
    public class ThreadedObservableCollection<CollectionType> : ObservableCollection<CollectionType>
    {

        private Dispatcher dispatcherUIThread;

        public ThreadedObservableCollection(Dispatcher dispatcher)
        {
            this.dispatcherUIThread = dispatcher;
        }
        public ThreadedObservableCollection(Dispatcher dispatcher, List<CollectionType> list)
            : base(list)
        {
            this.dispatcherUIThread = dispatcher;
        }

        /// <summary>
        /// This hides the base Add rather than overriding it, so it marshals only when called
        /// through this type. Calls through Collection&lt;T&gt; or IList go straight to the base
        /// method.
        /// </summary>
        public void Add(CollectionType item)
        {
            if (this.dispatcherUIThread.CheckAccess())
            {
                base.Add(item);
            }
            else
            {
                // Invoke blocks the calling thread until the UI thread has run the delegate.
                // There, CheckAccess is true, so the base method runs.
                this.dispatcherUIThread.Invoke(DispatcherPriority.Send, new AddCallback(this.Add), item);
            }
        }
        private delegate void AddCallback(CollectionType item);

        public void Remove(CollectionType item)
        {
            if (this.dispatcherUIThread.CheckAccess())
            {
                base.Remove(item);
            }
            else
            {

                this.dispatcherUIThread.Invoke(DispatcherPriority.Send, new RemoveCallback(this.Remove), item);
            }
        }
        private delegate void RemoveCallback(CollectionType item);


        public void Clear()
        {
            if (this.dispatcherUIThread.CheckAccess())
            {
                base.Clear();
            }
            else
            {
                this.dispatcherUIThread.Invoke(DispatcherPriority.Send, new ClearCallback(this.Clear));
            }
        }
        private delegate void ClearCallback();

    }
}
