/*
 * Parses a URI to find which of nine point categories it addresses, and the URI prefix that ends
 * just after the point's own segment. The constructor runs SetPointType, which tests the base
 * segments in a fixed order and, on the first hit, records the category and calls ExtractPointUri
 * to cut the prefix. Both results are computed once and exposed read-only; the copy constructor
 * duplicates all three fields.
 */
using System;

namespace OPSupport.Roles.Documents
{
    /// <summary>
    /// Holds the information about a keyword point path
    /// </summary>
    public class TKeyPointInfo
    {
        /// <summary>
        /// Base segments searched for inside the URI; ordinal matching makes them case-sensitive.
        /// </summary>
        private const string POINT_BASE_AI = "/point/ai/";
        private const string POINT_BASE_AO = "/point/ao/";
        private const string POINT_BASE_AV = "/point/av/";
        private const string POINT_BASE_BI = "/point/bi/";
        private const string POINT_BASE_BO = "/point/bo/";
        private const string POINT_BASE_BV = "/point/bv/";
        private const string POINT_BASE_MI = "/point/mi/";
        private const string POINT_BASE_MO = "/point/mo/";
        private const string POINT_BASE_MV = "/point/mv/";
        
        private PointType m_pointType;

        /// <summary>
        /// Full URI as given; PointUri is derived from it.
        /// </summary>
        private string m_strUri;
        /// <summary>
        /// Null until a category matches; after that it always ends with a slash.
        /// </summary>
        private string m_strPointUri;

        /// <summary>
        /// Exposes the point type
        /// </summary>
        public PointType PointType
        {
            get
            {
                return m_pointType;
            }
        }

        /// <summary>
        /// True for any category other than None, which is set when no base segment occurs in the
        /// URI.
        /// </summary>
        public bool IsPoint
        {
            get
            {
                return PointType != PointType.None;
            }
        }

        /// <summary>
        /// Access the Uri of the point
        /// </summary>
        public string PointUri
        {
            get
            {
                return m_strPointUri;
            }            
        }

        /// <summary>
        /// Takes the last occurrence of the base segment, then keeps everything up to and including
        /// the first slash after the point's name segment. Example: "/x/point/ai/3/present" with
        /// "/point/ai/" finds the base at 2, start 12, next slash at 13, giving "/x/point/ai/3/".
        /// For "/x/point/ai/3" there is no further slash, so a slash is appended, again giving
        /// "/x/point/ai/3/".
        /// </summary>
        private void ExtractPointUri(string a_strPointBaseUri)
        {
            int nBaseUriIndex = m_strUri.LastIndexOf(a_strPointBaseUri, StringComparison.Ordinal);
            if (-1 != nBaseUriIndex)
            {
                int nStartPos = nBaseUriIndex + a_strPointBaseUri.Length;
                if (-1 != nStartPos)
                {
                    // Searching from one past the start treats the name segment as at least one
                    // character long before any slash.
                    int nCount = m_strUri.IndexOf("/", nStartPos + 1);
                    if (-1 == nCount)
                    {
                        m_strPointUri = m_strUri + "/";                        
                    }
                    else 
                    {
                        m_strPointUri = m_strUri.Substring(0, nCount + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Checks ai, ao, av, bi, bo, bv, mi, mo and mv in that order. A URI holding more than one
        /// base segment therefore takes the earliest in this list, not the earliest in the string.
        /// </summary>
        private void SetPointType(  )
        {            
            if (-1 != m_strUri.IndexOf(POINT_BASE_AI, StringComparison.Ordinal))
            {                
                m_pointType = PointType.AnalogInput;
                ExtractPointUri(POINT_BASE_AI);
            }
            else if (-1 != m_strUri.IndexOf(POINT_BASE_AO, StringComparison.Ordinal))
            {                
                m_pointType = PointType.AnalogOutput;
                ExtractPointUri(POINT_BASE_AO);
            }
            else if (-1 != m_strUri.IndexOf(POINT_BASE_AV, StringComparison.Ordinal))
            {                
                m_pointType = PointType.AnalogValue;
                ExtractPointUri(POINT_BASE_AV);
            }
            else if (-1 != m_strUri.IndexOf(POINT_BASE_BI, StringComparison.Ordinal))
            {                
                m_pointType = PointType.BinaryInput;
                ExtractPointUri(POINT_BASE_BI);
            }
            else if (-1 != m_strUri.IndexOf(POINT_BASE_BO, StringComparison.Ordinal))
            {                
                m_pointType = PointType.BinaryOutput;
                ExtractPointUri(POINT_BASE_BO);
            }
            else if (-1 != m_strUri.IndexOf(POINT_BASE_BV, StringComparison.Ordinal))
            {                
                m_pointType = PointType.BinaryValue;
                ExtractPointUri(POINT_BASE_BV);
            }
            else if (-1 != m_strUri.IndexOf(POINT_BASE_MI, StringComparison.Ordinal))
            {                
                m_pointType = PointType.MultiStateInput;
                ExtractPointUri(POINT_BASE_MI);
            }
            else if (-1 != m_strUri.IndexOf(POINT_BASE_MO, StringComparison.Ordinal))
            {                
                m_pointType = PointType.MultiStateOutput;
                ExtractPointUri(POINT_BASE_MO);
            }
            else if (-1 != m_strUri.IndexOf(POINT_BASE_MV, StringComparison.Ordinal))
            {                
                m_pointType = PointType.MultiStateValue;
                ExtractPointUri(POINT_BASE_MV);
            }
            else
            {                
                m_pointType = PointType.None;
            }
            
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="a_strUri"></param>
        public TKeyPointInfo(string a_strUri)
        {
            m_strUri = a_strUri;
            // For a null or empty URI, SetPointType is skipped, so the category keeps its field
            // default and PointUri stays null.
            if (!string.IsNullOrEmpty(a_strUri))
            {
                SetPointType();                
            }
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="a_rhs"></param>
        public TKeyPointInfo(TKeyPointInfo a_rhs)
        {
            // Strings are immutable, so sharing the references gives an independent copy.
            m_pointType = a_rhs.PointType;
            m_strUri = a_rhs.m_strUri;
            m_strPointUri = a_rhs.m_strPointUri;
        }        
    }
}
