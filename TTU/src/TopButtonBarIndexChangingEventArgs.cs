/*
 * Adds a writable Cancel flag to the index pair; if it is true after SelectedIndexChanging
 * handlers run, the old index is restored.
 */
namespace TTU
{
    public class TopButtonBarIndexChangingEventArgs : TopButtonBarIndexChangedEventArgs
    {
        private bool m_cancel;

        public TopButtonBarIndexChangingEventArgs(int a_oldVal, int a_newVal) :
            base(a_oldVal, a_newVal)
        { }

        public bool Cancel
        {
            get { return m_cancel; }
            set { m_cancel = value; }
        }
    }
}
