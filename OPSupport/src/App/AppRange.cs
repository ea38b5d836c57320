/*
 * Reads the allowed values of a range from the controller and keeps them as name to display-name
 * pairs in RangeCollection. ReadRangesFromContract sends Range as input to the readContract
 * operation and collects the constituents of the output. ReadRangesFromUri instead reads Range as
 * an object URI and collects that object's constituents. Both require non-null ServerAddress and
 * Range and throw on any failure instead of returning it, so a normal return always carries OK.
 * FindEnumValueForDisplayName then maps a display name back to its key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using TObjectModel.TObjectMgr;
using TMetadata;
using TObjectModel;
using TOPBase;
using TOPKernel;

namespace OPSupport.App
{
    public class AppRange
    {
        private const string RELATIVE_LOCATION = "/evox/contract/readContract";
        /// <summary>
        /// Both read methods add to this and nothing clears it, so reading twice on one instance
        /// meets names already present, and Dictionary.Add throws ArgumentException for those.
        /// </summary>
        private readonly Dictionary<string, string> m_RangeCollection = new Dictionary<string, string>();

        private string m_range;
        private string m_serverAddress;

        public string Range
        {
            get { return m_range; }
            set { m_range = value; }
        }
        public string ServerAddress
        {
            get { return m_serverAddress; }
            set { m_serverAddress = value; }
        }
        public Dictionary<string, string> RangeCollection
        {
            get { return m_RangeCollection; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AppRange()
        {
            // Empty strings pass the null checks in the read methods.
            Range = "";
            ServerAddress = "";
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_range"></param>
        public AppRange(string a_range)
        {
            // ServerAddress stays null here, so a read throws until it is set.
            Range = a_range;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_range"></param>
        /// <param name="a_serverAddress"></param>
        public AppRange(string a_range, string a_serverAddress)
        {
            Range = a_range;
            ServerAddress = a_serverAddress;
        }

        /// <summary>
        /// Reads a range contract from the controller
        /// </summary>
        /// <returns>Status flag</returns>
        public TStatus ReadRangesFromContract()
        {
            // Null is the only value rejected; an empty address or range goes on to the
            // controller.
            if (null == ServerAddress)
            {
                throw new Exception("Server address not found");
            }

            if (null == Range)
            {
                throw new Exception("Range not found");
            }

            TStatus status;

            AppOperation op = new AppOperation();
            op.ServerAddress = this.ServerAddress;
            op.RelativeLocation = RELATIVE_LOCATION;

            // Input and output are both URI smart values, and the input carries the Range string
            // as the contract to read.
            TSmartValue input = TConnectionManager.UniqueInstance.CreateURISmartValue();
            TSmartValue output = TConnectionManager.UniqueInstance.CreateURISmartValue();

            input.SetValue(Range);

            op.InputValue = input;
            op.OutputValue = output;

            status = op.PerformOperation((BackgroundWorker)null, (DoWorkEventArgs)null);
            if (status != TStatus.OK)
            {
                throw new Exception("Opearation failed to read the range contract");
            }

            // A call whose status is OK can still carry an error in its output, which is checked
            // separately.
            if(op.HasOutputError())
            {
                string errorMessage = op.GetOutputErrorMessage;
                throw new Exception("Output error message while reading the range contract : \n" + errorMessage);
            }

            // The output is read back from op rather than reusing the local that was passed in.
            output = op.OutputValue;

            // Each output constituent that is a smart value with a name becomes a name to
            // display-name entry, and the rest are skipped.
            for(IDictionaryEnumerator enumerator = ((DictionaryBase)output.ConstituantSmartValues).GetEnumerator(); enumerator.MoveNext();)
            {
                TSmartValue parameter = enumerator.Value as TSmartValue;
                if (null != parameter && null != parameter.Name)
                {
                    m_RangeCollection.Add(parameter.Name, parameter.InstanceMetadata.DisplayName);
                }
            }
            return status;
       }

        /// <summary>
        /// Reads a range uri from the controller
        /// </summary>
        /// <returns>Status flag</returns>
        public TStatus ReadRangesFromUri()
        {
            if (null == ServerAddress)
            {
                throw new Exception("Server address not found");
            }

            if (null == Range)
            {
                throw new Exception("Range not found");
            }

            TStatus status;
            
            AppObjectRead op = new AppObjectRead();
            op.ServerAddress = this.ServerAddress;
            op.AddObject(Range);

            status = op.Read(null, null);
     
            if (status != TStatus.OK)
            {
                throw new Exception("Opearation failed to read the range contract");
            }

            // Errors are checked per URI, because the overall status can be OK while this object
            // failed.
            if(op.HasError(Range))
            {
                string errorMessage = op.GetErrorMessage(Range);
                throw new Exception("Output error message while reading the range contract : \n" + errorMessage);
            }

            TSmartValue rangeHolder = op.GetObjectSmartValue(Range);
            for (IDictionaryEnumerator enumerator = ((DictionaryBase)rangeHolder.ConstituantSmartValues).GetEnumerator(); enumerator.MoveNext(); )
            {
                // Each smart-value constituent of the read object becomes a name to display-name
                // entry.
                TSmartValue parameter = enumerator.Value as TSmartValue;
                if (null != parameter)
                {
                    m_RangeCollection.Add(parameter.Name, parameter.InstanceMetadata.DisplayName);
                }
            }

            return status;
       }


        /// <summary>
        /// Returns the key to use for the display string
        /// </summary>
        /// <param name="disStr">display string to use for the search</param>
        /// <returns>The enum key for the display string</returns>
        public string FindEnumValueForDisplayName( string disStr)
        {
            // Reverse lookup by linear scan: returns the first key whose display name equals
            // disStr, or null when none does; for example, with {"off":"Off"}, "Off" gives "off".
            // disStr must not be null, since Equals is called on it.
            Dictionary<string,string>.Enumerator enumerator = RangeCollection.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (disStr.Equals(enumerator.Current.Value))
                {
                    return enumerator.Current.Key;
                }
            }
            return null;
        } 
    }
}
