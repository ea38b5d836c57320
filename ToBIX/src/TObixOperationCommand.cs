/*
 * Runs a single oBIX operation through the link's protocol stack, sending the command's input
 * value and taking an output value back by reference.
 */
using TOPBase;
using TOPKernel;
using TObjectModel.TObjectMgr;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    internal class TObixOperationCommand : TOperationCommand
    {
        TObixLink m_obixLink;

        public TObixOperationCommand(TObixLink a_link)
        {
            Link = a_link;
        }

        #region ITCommand Members

        public override TStatus Execute()
        {
            // The stack receives a local copy of the output reference. OutputValue is reassigned
            // only when the stack returns something that compares unequal to what went in, so an
            // unchanged result never calls the property's setter.
            TSmartValue svBeforeCall = OutputValue;
            TSmartValue svAfterCall = svBeforeCall;
            TStatus ret = Link.ObixStack.Operation(URI.Identifier, InputValue, ref svAfterCall);
            if (svAfterCall != svBeforeCall)
            {
                OutputValue = svAfterCall;
            }
            return ret;
        }

        #endregion

        public TObixLink Link
        {
            get
            {
                return m_obixLink;
            }
            set
            {
                m_obixLink = value;
            }
        }
    }
}
