using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;

namespace TagFlo
{
    /// <summary>
    /// The kinds of status update shown in the main window's popup.
    /// </summary>
    public enum StatusUpdateType { addFile, exportFile, exportError, information, rating }

    /// <summary>
    /// Shows queued status updates in the main window's popup on a background loop, oldest first,
    /// each for about a second, and lowers the popup once the queue is empty.
    /// </summary>
    internal class StatusWorker
    {
        private MainWindow parent;
        private static readonly Object _lockQueue = new Object();
        /// <summary>
        /// Auto-reset, so one Set wakes the loop once; the inner loop then drains the rest.
        /// </summary>
        private static AutoResetEvent _updateStatusEvent = new AutoResetEvent(false);
        private static readonly Queue<StatusItem> _statusQueue = new Queue<StatusItem>();

        private delegate void RaiseDelegate(string text, byte[] ba);
        private delegate void NoArgDelegate();

        public StatusWorker(MainWindow p)
        {
            parent = p;
        }

        public void AddStatusUpdate(StatusItem item)
        {
            lock (_lockQueue)
            {
                _statusQueue.Enqueue(item);
            }
            _updateStatusEvent.Set();
        }

        public void AddInformationUpdate(string text)
        {
            AddStatusUpdate(new StatusItem(StatusUpdateType.information, text));
        }

        public void AddRatingUpdate(string text)
        {
            AddStatusUpdate(new StatusItem(StatusUpdateType.rating, text));
        }

        /// <summary>
        /// Never returns; meant to be the body of a dedicated thread.
        /// </summary>
        public void UpdateStatusThread()
        {
            StatusItem item = null;
            Boolean bHaveItems = false;

            while (true)
            {
                _updateStatusEvent.WaitOne();
                do
                {
                    try
                    {
                        lock (_lockQueue)
                        {
                            item = null;
                            if (_statusQueue.Count > 0)
                            {
                                item = _statusQueue.Dequeue();
                            }
                        }

                        if (item != null)
                        {
                            parent.Dispatcher.Invoke(DispatcherPriority.Normal,
                                new RaiseDelegate(parent.RaiseStatusPopup), item.Text, item.ImageArray);
                            Thread.Sleep(1000);
                        }

                        lock (_lockQueue)
                        {
                            bHaveItems = _statusQueue.Count > 0;
                        }
                    }
                    catch
                    { }
                } while (bHaveItems);

                parent.Dispatcher.Invoke(DispatcherPriority.Normal, new NoArgDelegate(parent.LowerStatusPopup));
            }
        }
    }
}
