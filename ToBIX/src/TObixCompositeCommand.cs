/*
 * Wraps a batch of oBIX reads, writes and operations into one command that the link's protocol
 * stack runs in a single composite call. Entries are queued through the Add methods into the base
 * class. Execute then hands the base URI identifier and the collected CommandParams to the stack,
 * so every addition must come before Execute.
 */
using TObjectModel.TObjectMgr;
using TOPBase;
using TOPKernel;

namespace TOPKernel.TCommunicationMgr.TProtocols.ToBIX
{
    internal class TObixCompositeCommand : TCompositeCommand
    {
        private TObixLink m_obixLink;

        public TObixCompositeCommand(TObixLink a_link)
        {
            this.Link = a_link;
        }

        /// <summary>
        /// Relies on Link, set by the constructor, whose stack must already exist, since the call
        /// goes through Link.ObixStack.
        /// </summary>
        public override TStatus Execute()
        {
            return this.Link.ObixStack.CompositeOperation(base.URI.Identifier, base.CommandParams);
        }

        public TObixLink Link
        {
            get
            {
                return this.m_obixLink;
            }
            set
            {
                this.m_obixLink = value;
            }
        }

        /// <summary>
        /// Read and write entries pass the same smart value to the base Add as both input and
        /// output; only operation entries take separate input and output values.
        /// </summary>
        public override int AddReadCommand(string uri, TSmartValue smartValue)
        {
            return base.Add(uri, TCommand.CommandType.CT_READ, smartValue, smartValue);
        }
        public override int AddWriteCommand(string uri, TSmartValue smartValue)
        {
            return base.Add(uri, TCommand.CommandType.CT_WRITE, smartValue, smartValue);
        }
        public override int AddOperationCommand(string uri, TSmartValue inputSV, TSmartValue outputSV)
        {
            return base.Add(uri, TCommand.CommandType.CT_OPERATION, inputSV, outputSV);
        }
    }
}
