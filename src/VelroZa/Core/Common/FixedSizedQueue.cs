/*
 * A queue holding at most Size items, where adding past the limit drops the oldest ones. Every
 * member takes the same lock, so concurrent callers see whole operations. Snapshots are returned
 * as new arrays or queues that later changes do not touch.
 */
using System.Collections.Generic;

namespace VelroZa.Core.Common
{
    internal class FixedSizedQueue<T>
    {
        private readonly Queue<T> queue;
        public int Size { get; }
        private readonly object syncRoot = new object();
        public FixedSizedQueue(int size)
        {
            queue = new Queue<T>();
            this.Size = size;
        }

        public void Enqueue(T obj)
        {
            lock (syncRoot)
            {
                // Example with Size 3 holding a, b, c: adding d leaves b, c, d. A Size of zero or
                // below leaves the queue empty after each add.
                queue.Enqueue(obj);
                while (queue.Count > Size) queue.Dequeue();
            }
        }

        /// <summary>
        /// Like Queue, this throws InvalidOperationException when the queue is empty, and so does
        /// Peek.
        /// </summary>
        public T Dequeue()
        {
            lock (syncRoot)
            {
                return queue.Dequeue();
            }
        }
        public T Peek()
        {
            lock (syncRoot)
            {
                return queue.Peek();
            }
        }

        public void Dqueue(T obj)
        {
            lock (syncRoot)
            {
                queue.Enqueue(obj);
                while (queue.Count > Size) queue.Dequeue();
            }
        }

        public int Count()
        {
            lock (syncRoot)
            {
                return queue.Count;
            }
        }

        public Queue<T> GetCopyOfCurrentQueue()
        {
            lock (syncRoot)
            {
                return new Queue<T>(queue.ToArray());
            }
        }

        public T[] GetItems()
        {
            lock (syncRoot)
            {
                return queue.ToArray();
            }
        }

        public void Reset()
        {
            lock (syncRoot)
            {
                queue.Clear();
            }
        }
    }
}
