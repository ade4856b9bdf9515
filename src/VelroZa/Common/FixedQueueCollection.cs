/*
 * Keeps a fixed-size window of the most recently enqueued items, oldest at index 0 and newest in
 * the last slot, plus the last three items enqueued. Enqueue and Clear share one lock; the indexer
 * reads without it.
 */
namespace VelroZa.Common
{
    public class FixedQueueCollection<T>
    {
        private readonly T[] innerCollection;

        private readonly object syncRoot = new object();

        public FixedQueueCollection(int maxQueueSize)
        {
            innerCollection = new T[maxQueueSize];
        }

        public T LastItem { get; private set; }
        public T SecondlyLastItem { get; private set; }
        public T ThirdLastItem { get; private set; }

        public void Enqueue(T item)
        {
            lock (syncRoot)
            {
                // Shifting starts only once the last slot holds a non-null item. With size 3, A
                // gives [_,_,A], B gives [_,A,B], C gives [A,B,C], and D drops A for [B,C,D].
                if (innerCollection[innerCollection.Length - 1] != null)
                {
                    for (var i = 0; i < innerCollection.Length - 1; i++)
                    {
                        innerCollection[i] = innerCollection[i + 1];
                    }
                }

                innerCollection[innerCollection.Length - 1] = item;
                // These three follow enqueue order apart from the array size, so they hold values
                // even when the size is below three.
                ThirdLastItem = SecondlyLastItem;
                SecondlyLastItem = LastItem;
                LastItem = item;
            }
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                for (var i = 0; i < innerCollection.Length; i++)
                {
                    innerCollection[i] = default(T);
                }

                LastItem = default(T);
                SecondlyLastItem = default(T);
                ThirdLastItem = default(T);
            }
        }

        public T this[int i]
        {
            get => innerCollection[i];
            private set => innerCollection[i] = value;
        }
    }
}
