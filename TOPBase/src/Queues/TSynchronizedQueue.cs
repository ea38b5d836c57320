using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace TOPBase.Queues
{
  /// <summary>
  /// Defines a  Thread-safe Queue.  All Queue methods are made thread safe and
  /// synchronized to their counterpart when making calls.
  /// This is an unbounded queue.
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
  public class TSynchronizedQueue<T> : ISimpleQueue<T>
  {
    private Queue<T> m_Queue = new Queue<T>();
    private object m_SyncRoot;
    private AutoResetEvent m_QueuedItemsEvent;

    #region Public

    #region Construction

    /// <summary>
    /// Constructs a TSynchronizedQueue.
    /// </summary>
    public TSynchronizedQueue()
      :
      this( null )
    {
    } // TSynchronizedQueue

    /// <summary>
    /// Constructs a TSynchronizedQueue that has an enqueue notification event object.
    /// </summary>
    /// <param name="a_EnqueueEvent">Event to notify thread after an enqueue operation.</param>
    public TSynchronizedQueue(AutoResetEvent a_EnqueueEvent)
    {
      m_QueuedItemsEvent = a_EnqueueEvent;
    } // TSynchronizedQueue

    #endregion Construction

    /// <summary>
    /// Clears the contents of the TSynchronizedQueue.
    /// </summary>
    public virtual void Clear()
    {
      // Unlike Enqueue, clearing does not touch the notification event.
      lock(SyncRoot)
      {
        m_Queue.Clear();
      }
    } // Clear

    /// <summary>
    /// Checks if the particular item given is contained in the queue.
    /// </summary>
    /// <param name="a_Item">Item to look for.</param>
    /// <returns>True if contained, false otherwise.</returns>
    public bool Contains(T a_Item)
    {
      lock(SyncRoot)
      {
        return m_Queue.Contains(a_Item);
      }
    } // Contains

    /// <summary>
    /// Copies the TSynchronizedQueue to a destination array starting
    /// at the particular index.
    /// </summary>
    /// <param name="a_Array">Array to copy to.</param>
    /// <param name="a_ArrayIndex">Index to start in the destination array.</param>
    public void CopyTo(T[] a_Array, int a_ArrayIndex)
    {
      lock(SyncRoot)
      {
        m_Queue.CopyTo(a_Array, a_ArrayIndex);
      }
    } // CopyTo

    /// <summary>
    /// Enqueues an item into the TSynchronizedQueue.
    /// </summary>
    /// <param name="a_Item">Item to enqueue.</param>
    public void Enqueue(T a_Item)
    {
      lock(SyncRoot)
      {
        m_Queue.Enqueue(a_Item);
      }

      if(m_QueuedItemsEvent != null)
      {
        m_QueuedItemsEvent.Set();
      }
    } // Enqueue

    /// <summary>
    /// Dequeues an item from the TSynchronizedQueue.
    /// </summary>
    public T Dequeue()
    {
      T item = default(T);

      lock(SyncRoot)
      {
        // Returns default(T) on an empty queue instead of throwing, unlike Peek.
        if(m_Queue.Count > 0)
        {
          item = m_Queue.Dequeue();
        } // if

        if(m_QueuedItemsEvent != null)
        {
          if(m_Queue.Count > 0)
          {
            m_QueuedItemsEvent.Set();
          }
        } // if
      }

      return item;
    } // Dequeue

    /// <summary>
    /// Peek at the next item that will be dequeued without actually
    /// dequeueing the item.
    /// </summary>
    /// <returns>Item that would be dequeued.</returns>
    public T Peek()
    {
      lock(SyncRoot)
      {
        // Queue.Peek throws InvalidOperationException when the queue is empty.
        return m_Queue.Peek();
      }
    } // Peek

    /// <summary>
    /// Removes all items within the TSynchronizedQueue.
    /// </summary>
    /// <returns>All items removed from queue.</returns>
    public T[] RemoveAll()
    {
      T[] resultArray = null;

      lock(SyncRoot)
      {
        resultArray = m_Queue.ToArray();
        m_Queue.Clear();
      }

      return resultArray;
    } // RemoveAll

    /// <summary>
    /// Removes out some set of items within the TSynchronizedQueue given
    /// the criteria by the IFilter.
    /// </summary>
    /// <param name="a_Filter">Filter containing criteria for some subset of items to be removed from the queue.</param>
    /// <returns>All items removed from queue.</returns>
    public T[] Remove(IFilter a_Filter)
    {
      List<T> collectedObjectList = new List<T>();

      lock(SyncRoot)
      {
        // Monitor locks are re-entrant, so calling RemoveAll while holding SyncRoot is allowed;
        // items that are kept go back in their original order.
        foreach(T item in RemoveAll())
        {
          // The filter must not be null, and it must not call back into another thread that needs
          // this lock.
          if(a_Filter.IsFilterable(item) == false)
          {
            m_Queue.Enqueue(item);
          }
          else
          {
            collectedObjectList.Add(item);
          } // if
        } // foreach
      } // lock

      return collectedObjectList.ToArray();
    } // Remove

    /// <summary>
    /// Transforms the TSynchronizedQueue into an array of items.  No items
    /// are removed from the queue.
    /// </summary>
    /// <returns>All items within the queue.</returns>
    public T[] ToArray()
    {
      lock(SyncRoot)
      {
        return m_Queue.ToArray();
      }
    } // ToArray

    public int Count
    {
      get
      {
        lock(SyncRoot)
        {
          return m_Queue.Count;
        }
      }
    } // Count

    #endregion Public

    #region Private

    #region Private Properties

    /// <summary>
    /// Public so callers can hold it to make several operations atomic; all members lock this same
    /// object.
    /// </summary>
    public object SyncRoot
    {
      get
      {
        if(m_SyncRoot == null)
        {
          Interlocked.CompareExchange(ref m_SyncRoot, new object(), null);
        }

        return m_SyncRoot;
      }
    } // SyncRoot

    #endregion Private Properties

    #endregion Private
  } // class TSynchronizedQueue

} // TOPBase.Queues
