using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace TOPBase.Queues
{
  /// <summary>
  /// A Queue that can organize items enqueued and assign a priority for service. The
  /// greater the priority, the more it takes precedence. In the event the priorities
  /// are the same, then the items are served in the order that they were added.
  /// 
  /// This is an unbounded queue.
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
  public class TPriorityQueue<T> : ISimpleQueue<T>
      where T : IPrioritizable
  {
    /// <summary>
    /// Sorted by descending priority through the comparer below, so iterating the keys visits the
    /// highest priority first.
    /// </summary>
    private SortedList<Int32, TDoubleBufferedQueue<T>> m_AssociativeArray;
    private AutoResetEvent m_QueuedItemsEvent;
    private object m_DequeueSyncRoot;
    private object m_EnqueueSyncRoot;
    private int m_Size;

    #region Private Classes

    private class TPriorityComparer : Comparer<Int32>
    {
      #region IComparer<Int32> Members

      /// <summary>
      /// Reverses the usual integer ordering, so larger priorities sort first.
      /// </summary>
      public override int Compare(int x, int y)
      {
        if (x < y)
        {
          return 1;
        }
        else if (x == y)
        {
          return 0;
        }
        else
        {
          return -1;
        }
      } // Compare

      #endregion
    } // class TPriorityComparer

    #endregion Private Classes

    #region Public

    #region Construction

    /// <summary>
    /// Constructs a TPriorityQueue.
    /// </summary>
    public TPriorityQueue()
      :
      this( null )
    {
    } // TPriorityQueue

    /// <summary>
    /// Constructs a TPriorityQueue that has an enqueue notification event object.
    /// </summary>
    /// <param name="a_EnqueueEvent">Event to notify thread after an enqueue operation.</param>
    public TPriorityQueue(AutoResetEvent a_EnqueueEvent)
    {
      m_AssociativeArray = new SortedList<int, TDoubleBufferedQueue<T>>(new TPriorityComparer());
      m_QueuedItemsEvent = a_EnqueueEvent;
    } // TPriorityQueue

    #endregion Construction

    /// <summary>
    /// Thread-Safe Enqueue function.
    /// </summary>
    public void Enqueue(T a_Item)
    {
      int iPriority = 0;
      // T is constrained to IPrioritizable, so this cast fails only when the item is null; a null
      // item gets priority 0.
      IPrioritizable prioritizableItem = a_Item as IPrioritizable;

      if (prioritizableItem != null)
      {
        iPriority = prioritizableItem.Priority;
      }

      Add(a_Item, iPriority);
    } // Enqueue

    /// <summary>
    /// Thread-Safe Dequeue function.
    /// </summary>
    public T Dequeue()
    {
      T item = default(T);

      lock (DequeueSyncRoot)
      {
        // Serves the first non-empty sub-queue in priority order; within one priority, items leave
        // in FIFO order. Empty sub-queues are kept.
        lock (EnqueueSyncRoot)
        {
        foreach (int iKey in m_AssociativeArray.Keys)
        {
          TDoubleBufferedQueue<T> queue = m_AssociativeArray[iKey];

          if (queue.Count > 0)
          {
            item = queue.Dequeue();
            // Count is changed through Interlocked because Enqueue and Dequeue use different
            // locks.
            Interlocked.Decrement(ref m_Size);
            break;
          }
        }
        }

        if (m_QueuedItemsEvent != null)
        {
          // The event is raised again while items remain, because an auto-reset event wakes only
          // one waiter per Set.
          if (Count > 0)
          {
            m_QueuedItemsEvent.Set();
          }
        }
      }

      // Returns default(T) when the queue is empty, which looks the same as a dequeued null item.
      return item;
    } // Dequeue

    /// <summary>
    /// Used to clear the contents of the Queue.
    /// </summary>
    public virtual void Clear()
    {
      // Both locks are taken, always dequeue first, so the order matches Dequeue and GetCount and
      // they cannot deadlock with one another.
      lock (DequeueSyncRoot)
      {
        lock (EnqueueSyncRoot)
        {
          m_AssociativeArray.Clear();
          Interlocked.Exchange(ref m_Size, 0);
        }
      }
    } // Clear

    public int Count
    {
      // Read without a lock, so the value may be stale while other threads are enqueuing or
      // dequeuing.
      get { return m_Size; }
    } // Count

    public int GetCount(int a_Priority)
    {
      int count = 0;

      lock (DequeueSyncRoot)
      {
        lock (EnqueueSyncRoot)
        {
          if (m_AssociativeArray.ContainsKey(a_Priority))
          {
            count = m_AssociativeArray[a_Priority].Count;
          }
        }
      }

      return count;
    } // GetCount

    #endregion Public

    #region Private

    #region Private Methods

    /// <summary>
    /// The event is raised outside the lock, so a waiter woken by it does not immediately block on
    /// the enqueue lock.
    /// </summary>
    private void Add(T a_Item, int a_Priority)
    {
      TDoubleBufferedQueue<T> queue = null;

      lock (EnqueueSyncRoot)
      {
        m_AssociativeArray.TryGetValue(a_Priority, out queue);

        if (queue == null)
        {
          queue = new TDoubleBufferedQueue<T>();
          m_AssociativeArray[a_Priority] = queue;
        }

        queue.Enqueue(a_Item);
        Interlocked.Increment(ref m_Size);
      }

      if (m_QueuedItemsEvent != null)
      {
        m_QueuedItemsEvent.Set();
      }
    }

    #endregion Private Methods

    #region Private Properties

    /// <summary>
    /// Creates the lock object lazily without a race: CompareExchange installs only one object, and
    /// every caller returns that same one.
    /// </summary>
    private object DequeueSyncRoot
    {
      get
      {
        if (m_DequeueSyncRoot == null)
        {
          Interlocked.CompareExchange(ref m_DequeueSyncRoot, new object(), null);
        }

        return m_DequeueSyncRoot;
      }
    } // DequeueSyncRoot

    private object EnqueueSyncRoot
    {
      get
      {
        if (m_EnqueueSyncRoot == null)
        {
          Interlocked.CompareExchange(ref m_EnqueueSyncRoot, new object(), null);
        }

        return m_EnqueueSyncRoot;
      }
    } // EnqueueSyncRoot

    #endregion Private Properties

    #endregion Private
  } // class TPriorityQueue
} // namespace TOPBase.Queues
