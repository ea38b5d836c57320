using System.Diagnostics.CodeAnalysis;

namespace TOPBase.Queues {
    /// <summary>
    /// Generic interface for a non-blocking queuing structure.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public interface ISimpleQueue<T> {
        /// <summary>
        /// Non-blocking: these calls return at once rather than waiting for an item or for room.
        /// </summary>
        void Enqueue(T a_Item);
        T Dequeue();
        void Clear();

        int Count { get; }
    }
}
