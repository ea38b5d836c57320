using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace TOPBase.Queues
{
  /// <summary>
  /// A Queue that can buffer items enqueued.  Once the items 
  /// are buffered then buffer will show up as operations on
  /// the enqueue and dequeue buffers.  Via the use of two queues
  /// though, this Queue is able to execute a synchronized dequeue
  /// and enqueue operation simultaneously.  This simultaneous 
  /// operation gives an extra boost in speed.
  /// This is an unbounded queue.
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
  public class TDoubleBufferedQueue<T> : ISimpleQueue<T>
  {
    /// <summary>
    /// Two queues swap roles: producers fill one under the enqueue lock while consumers drain the
    /// other under the dequeue lock.
    /// </summary>
    private Queue<T> m_Buffer1 = new Queue<T>();
    private Queue<T> m_Buffer2 = new Queue<T>();
    private Queue<T> m_EnqueueBuffer;
    private Queue<T> m_DequeueBuffer;
    private AutoResetEvent m_QueuedItemsEvent;
    private object m_DequeueSyncRoot;
    private object m_EnqueueSyncRoot;
    private int m_Size;

    #region Public

    #region Construction

    /// <summary>
    /// Constructs a TDoubleBufferedQueue.
    /// </summary>
    public TDoubleBufferedQueue()
      :
      this( null )
    {
    }

    /// <summary>
    /// Constructs a TDoubleBufferedQueue that has an enqueue notification event object.
    /// </summary>
    /// <param name="a_EnqueueEvent">Event to notify thread after an enqueue operation.</param>
    public TDoubleBufferedQueue(AutoResetEvent a_EnqueueEvent)
    {
      m_EnqueueBuffer = m_Buffer1;
      m_DequeueBuffer = m_Buffer2;
      m_QueuedItemsEvent = a_EnqueueEvent;
    } // TDoubleBufferedQueue

    #endregion Construction

    /// <summary>
    /// Thread-Safe Enqueue function.
    /// </summary>
    public void Enqueue(T a_Item)
    {
      lock(EnqueueSyncRoot)
      {
        m_EnqueueBuffer.Enqueue(a_Item);
        Interlocked.Increment(ref m_Size);
      }

      if(m_QueuedItemsEvent != null)
      {
        m_QueuedItemsEvent.Set();
      } // if
    } // Enqueue

    /// <summary>
    /// Thread-Safe Dequeue function.
    /// </summary>
    public T Dequeue()
    {
      T item = default(T);

      lock(DequeueSyncRoot)
      {
        // Buffers are swapped only when the dequeue side is empty, which keeps FIFO order across
        // the swap.
        if(m_DequeueBuffer.Count == 0)
        {
          // The enqueue lock is always taken inside the dequeue lock, never the other way round,
          // which avoids deadlock.
          lock(EnqueueSyncRoot)
          {
            Queue<T> queueTemp = m_EnqueueBuffer;
            m_EnqueueBuffer = m_DequeueBuffer;
            m_DequeueBuffer = queueTemp;
          }
        }

        // If both buffers were empty, the swap still happens and default(T) is returned.
        if(m_DequeueBuffer.Count > 0)
        {
          item = m_DequeueBuffer.Dequeue();
          Interlocked.Decrement(ref m_Size);
        }

        if(m_QueuedItemsEvent != null)
        {
          // Only the current dequeue buffer is checked, so items still in the enqueue buffer do
          // not re-raise the event.
          if(m_DequeueBuffer.Count > 0)
          {
            m_QueuedItemsEvent.Set();
          }
        }
      }

      return item;
    } // Dequeue

    /// <summary>
    /// Used to clear the contents of the Queue.
    /// </summary>
    public virtual void Clear()
    {
      lock(DequeueSyncRoot)
      {
        lock(EnqueueSyncRoot)
        {
          m_EnqueueBuffer.Clear();
          m_DequeueBuffer.Clear();
          Interlocked.Exchange(ref m_Size, 0);
        }
      }
    } // Clear

    #endregion Public

    #region Private

    #region Private Properties

    private object DequeueSyncRoot
    {
      get
      {
        if(m_DequeueSyncRoot == null)
        {
          Interlocked.CompareExchange(ref m_DequeueSyncRoot, new object(), null);
        } // if

        return m_DequeueSyncRoot;
      }
    } // DequeueSyncRoot

    private object EnqueueSyncRoot
    {
      get
      {
        if(m_EnqueueSyncRoot == null)
        {
          Interlocked.CompareExchange(ref m_EnqueueSyncRoot, new object(), null);
        } // if

        return m_EnqueueSyncRoot;
      }
    } // EnqueueSyncRoot

    /// <summary>
    /// Count is updated with Interlocked under either lock; reads are unsynchronized and may be
    /// momentarily stale.
    /// </summary>
    public int Count
    {
      get 
      {
        return m_Size;
      }
    } // Count

    #endregion Private Properties

    #endregion Private
  } // TDoubleBufferedQueue
} // namespace TOPBase.Queues
