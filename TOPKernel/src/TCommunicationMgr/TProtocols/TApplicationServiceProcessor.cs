/*
 * Dispatches received application data to handler callbacks keyed by a numeric service type. The
 * handler table is static, so registrations made through any instance and every static ProcessX
 * entry point share one registry. Each ProcessX method forwards its list under a fixed service
 * code to ProcessService. ProcessService copies that type's handlers under the table's monitor,
 * then invokes each one outside the lock and logs handler failures instead of propagating them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TOPBase;
using TOPBase.TLogMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
	public abstract class TApplicationServiceProcessor
	{
		public virtual TStatus Initialize()
		{
			return TStatus.OK;
		}

		/// <summary>
		/// Lock and Unlock take the monitor on the static table, which is the same object
		/// ProcessService locks, so registration and dispatch exclude each other.
		/// </summary>
		private void Lock()
		{
			System.Threading.Monitor.Enter(m_pServiceHandlerTable);
		}

		private void Unlock()
		{
			System.Threading.Monitor.Exit(m_pServiceHandlerTable);
		}

		public static void ProcessAlarm(IList<Object> pObjects)
		{
			ProcessService(4096u, pObjects);
		}

		/// <summary>
		/// Unlike the other entry points, this one is virtual and per instance, so a derived class
		/// can reroute generic requests; by default it uses the same shared table.
		/// </summary>
		public virtual void ProcessGenericRequest(IList<Object> pObjects)
		{
			ProcessService(8192u, pObjects);
		}

		public static void ProcessNotification(IList<Object> pObjects)
		{
			ProcessService(4099u, pObjects);
		}

		public static void ProcessRead(IList<TObjectModel.TSmartData> pObjects)
		{
			ProcessService(4102u, pObjects);
		}

		public static void ProcessSchedule(IList<Object> pObjects)
		{
			ProcessService(4098u, pObjects);
		}

		public static void ProcessTrend(IList<Object> pObjects)
		{
			ProcessService(4097u, pObjects);
		}

		public static void ProcessWrite(IList<TObjectModel.TSmartData> pObjects)
		{
			ProcessService(4103u, pObjects);
		}

		public TStatus RegisterProcessor(UInt32 uiServiceType, ProcessReceivedDataFunction pProcessingFunction)
		{
			TStatus tStatus = TStatus.FAIL;
			// Monitor on the static table itself, so two instances registering at once exclude
			// each other.
			Lock();
			try
			{
				IList<ProcessReceivedDataFunction> pList;
				// TryGetValue leaves pList null when the type is absent, and that null triggers
				// creating an empty list for the type. The same delegate can be added twice, and
				// it is then invoked twice per dispatch.
				m_pServiceHandlerTable.TryGetValue(uiServiceType, out pList);
				if (pList == null)
				{
					pList = new List<ProcessReceivedDataFunction>();
					m_pServiceHandlerTable[uiServiceType] = pList;
				}
				pList.Add(pProcessingFunction);
				tStatus = TStatus.OK;
			}
			catch (Exception e)
			{
				TLogManager.UniqueInstance.WriteToSystemLog(e);
			}
			Unlock();
			return tStatus;
		}

		public TStatus UnregisterProcessor(UInt32 uiServiceType, ProcessReceivedDataFunction pProcessingFunction)
		{
			TStatus tStatus = TStatus.FAIL;
			Lock();
			try
			{
				IList<ProcessReceivedDataFunction> pFunctionList;
				// List.Remove drops only the first matching delegate. When the list becomes empty
				// the type's entry is removed, so a later register starts fresh. An unknown type
				// or delegate still reports OK.
				if (m_pServiceHandlerTable.TryGetValue(uiServiceType, out pFunctionList))
				{
					pFunctionList.Remove(pProcessingFunction);
					if (pFunctionList.Count == 0)
						m_pServiceHandlerTable.Remove(uiServiceType);
				}
				tStatus = TStatus.OK;
			}
			catch (Exception e)
			{
				TLogManager.UniqueInstance.WriteToSystemLog(e);
			}
			Unlock();
			return tStatus;
		}

		protected static void ProcessService(UInt32 uiServiceType, Object pObjects)
		{
			try
			{
				IList<ProcessReceivedDataFunction> pFunctionList;
				// The lookup and a copy of the list are taken under the table lock, so
				// concurrent register or unregister calls do not change the list mid-dispatch.
				lock (m_pServiceHandlerTable)
				{
					if (m_pServiceHandlerTable.TryGetValue(uiServiceType, out pFunctionList))
						pFunctionList = new List<ProcessReceivedDataFunction>(pFunctionList);
				}
				if (pFunctionList != null)
				{
					IEnumerator<ProcessReceivedDataFunction> iEnumerator = pFunctionList.GetEnumerator();
					while (iEnumerator.MoveNext())
					{
						// Each handler has its own try block, so a handler that throws is logged
						// and the remaining handlers still run. Every handler receives the service
						// code along with the objects.
						try
						{
							iEnumerator.Current.Invoke(uiServiceType, pObjects);
						}
						catch (Exception e)
						{
							TLogManager.UniqueInstance.WriteToSystemLog(e);
						}
					}
				}
			}
			catch (Exception e)
			{
				TLogManager.UniqueInstance.WriteToSystemLog(e);
			}
		}

		// Fields
		private static IDictionary<UInt32, IList<ProcessReceivedDataFunction>> m_pServiceHandlerTable = new Dictionary<uint, IList<ProcessReceivedDataFunction>>();
	}
}
