/*
 * Carries the selected index before and after a selection change of the button bar, handed to
 * event handlers as read-only values.
 */
using System;

namespace TTU
{
	public class TopButtonBarIndexChangedEventArgs : EventArgs
	{
		private readonly int m_oldIndexVal;
		private readonly int m_newIndexVal;

		public TopButtonBarIndexChangedEventArgs(int a_oldVal, int a_newVal) 
		{ 
			m_oldIndexVal = a_oldVal;
			m_newIndexVal = a_newVal;
		}

		public int OldSelectedIndex
		{
			get { return m_oldIndexVal; }
		}

		public int NewSelectedIndex
		{
			get { return m_newIndexVal; }
		}
	}
}
