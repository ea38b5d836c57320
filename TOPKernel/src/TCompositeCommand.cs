/*
 * Builds the list of sub-requests carried by one composite command; each sub-request is a relative
 * URI with a command kind and input and output smart values. The Add methods check their
 * arguments, append a CompositeCommandParam and return its position. Callers later pass that
 * position to GetOutputSmartValue to fetch the entry's output value.
 */
using System;
using System.Collections.Generic;

using TOPBase;
using TObjectMgr = TObjectModel.TObjectMgr;

namespace TOPKernel
{
    public  class CompositeCommandParam
    {
        private string m_relativeURI;
        private TCommand.CommandType m_CommandType;
        private TObjectMgr.TSmartValue m_InputSV;
        private TObjectMgr.TSmartValue m_OutputSV;

        public string RelativeURI
        {
            get { return m_relativeURI; }
            set { m_relativeURI=value; }
        }
        public TCommand.CommandType CommandType
        {
            get { return m_CommandType; }
            set { m_CommandType = value; }
        }
        public TObjectMgr.TSmartValue InputSV
        {
            get { return m_InputSV; }
            set { m_InputSV = value; }
        }
        public TObjectMgr.TSmartValue OutputSV
        {
            get { return m_OutputSV; }
            set { m_OutputSV = value; }
        }

    }
    public class TCompositeCommand : TCommand
    {
        private URI m_uri;
        private IList<CompositeCommandParam> m_CommandParams;


        public URI URI
        {
            get { return m_uri; }
            set { m_uri=value; }
        }
        protected IList<CompositeCommandParam> CommandParams
        {
            get { return m_CommandParams; }
            set { m_CommandParams=value; }
        }
        public TCompositeCommand()
        {
            m_CommandParams = new List<CompositeCommandParam>();
        }

        /// <summary>
        /// A null or empty URI throws ArgumentNullException, even when it is only empty. The smart
        /// value is stored as InputSV and OutputSV stays null, so GetOutputSmartValue returns null
        /// for read entries.
        /// </summary>
        public virtual int AddReadCommand(String uri, TObjectMgr.TSmartValue smartValue)
        {
            if(string.IsNullOrEmpty(uri))
            {
                throw new ArgumentNullException("uri");
            }
          
            return Add(uri, TCommand.CommandType.Read, smartValue, null);
            
        }
        public virtual int AddWriteCommand(String uri, TObjectMgr.TSmartValue smartValue)
        {
            if(string.IsNullOrEmpty(uri))
            {
                throw new ArgumentNullException("uri");
            }
            if(smartValue == null)
            {
                throw new ArgumentNullException("smartValue");
            }
            return Add(uri, TCommand.CommandType.Write, smartValue, null);
        }
        /// <summary>
        /// This method does no checks of its own: Add rejects a null or empty URI, and either smart
        /// value may be null.
        /// </summary>
        public virtual int AddOperationCommand(String uri, TObjectMgr.TSmartValue inputSV, TObjectMgr.TSmartValue outputSV)
        {
            return Add(uri, TCommand.CommandType.Operation, inputSV, outputSV);
        }

        protected virtual int Add(String uri, TCommand.CommandType commandType,
                                  TObjectMgr.TSmartValue inputSV, TObjectMgr.TSmartValue outputSV)
        {
            // Validate the input parameters
            if(string.IsNullOrEmpty(uri))
            {
                throw new ArgumentNullException("uri");
            }
            // Only writes require an input value; reads and operations accept null.
            if(inputSV == null && commandType.Equals(TCommand.CommandType.Write))
            {
                throw new ArgumentNullException("inputSV");
            }

            CompositeCommandParam paramsToAdd = new CompositeCommandParam();
            paramsToAdd.RelativeURI = uri;
            paramsToAdd.CommandType = commandType;
            paramsToAdd.InputSV = inputSV;
            paramsToAdd.OutputSV = outputSV;
            m_CommandParams.Add(paramsToAdd);
            // Each entry is a fresh object and CompositeCommandParam does not override Equals, so
            // with the default list IndexOf finds it in the last position; three adds return 0, 1
            // and 2.
            return m_CommandParams.IndexOf(paramsToAdd);

        }
        public virtual TObjectMgr.TSmartValue GetOutputSmartValue(System.Int32 a_Index)
        {
            // Indexes at or past the end and -1 are rejected here; lower negative indexes reach
            // the list indexer, which also throws for them.
            if ((m_CommandParams.Count <= a_Index) || (a_Index == -1))
            {
                throw new ArgumentOutOfRangeException("a_Index");
            }

            return m_CommandParams[a_Index].OutputSV;
        }
        /// <summary>
        /// Indexes returned by earlier Add calls refer to nothing after this.
        /// </summary>
        public void ClearCommands()
        {
            m_CommandParams.Clear();
        }
    }
}
