using System;
using System.Text;
using System.Resources;
using System.Diagnostics.CodeAnalysis;


namespace TOPBase
{
	/// <summary>
	/// Summary description for URI.
	/// </summary>
	[ Serializable() ]
	public abstract class URI 
	{
		#region Constructors
		/// <summary>
		/// Class default constructor
		/// </summary>
		protected URI ()
		{
		}
		
		
		/// Microsoft.Design : CA1057 : URI-like method parameters should use the System.Uri type. Change 'identity' into a 'System.Uri' instead of 'string'
		[SuppressMessage("Microsoft.Design", "CA1057:StringUriOverloadsCallSystemUriOverloads")]
		protected URI(string identity) 
		{
			// Null and empty strings both raise ArgumentNullException. A malformed string raises
			// UriFormatException from the Uri constructor.
			if ((identity == null) || (identity.Length == 0)) 
			{
				throw new ArgumentNullException("identity"); 
			}
			m_identifier = new Uri(identity);
		}

		protected URI(Uri uri)
		{
			m_identifier = uri; 
		}
		
		
		/// <summary>
		/// copy constructor
		/// </summary>
		protected URI(URI uri)
		{ 
            // Makes a new Uri from the source's OriginalString so the copy does not share the
            // source's Uri object. A null source, or one with no identifier, leaves the identifier
            // null.
            if (uri != null && uri.m_identifier != null)
			    m_identifier = new Uri(uri.m_identifier.OriginalString);
		}
		
		

		public abstract URI DeepCopy();
  
		public override string ToString()
		{
			// Throws NullReferenceException when the identifier is null, for example after copying
			// an empty URI.
			return m_identifier.ToString();
		}
  
		/// <summary>
		/// Provides a static method to join an absolute URI and a relative
		/// URI part with exactly one '/' between them.
		/// 
		/// 
		/// CA1054 : URI-like parameters should not be strings. Change the type of parameter 'a_baseUri' to 'System.URI'.
		/// CA1054 : URI-like parameters should not be strings. Change the type of parameter 'a_relativeUri' to 'System.URI'
		/// </summary>
		/// <param name="a_baseUri">First URI string part to add to, absolute</param>
		/// <param name="a_relativeUri">Second URI string part to add to, relative</param> 
		/// <returns>The new URI for the resource</returns>
		[ SuppressMessage(
		    "Microsoft.Design", 
		    "CA1054:UriParametersShouldNotBeStrings") ]
		public static String Add(String a_baseUri, 
		    String a_relativeUri) 
		{
			StringBuilder lb_uri = new StringBuilder();
			if (a_baseUri == null)
			{
				throw new ArgumentNullException("a_baseUri"); 
			}
			if (a_relativeUri == null)
			{
				throw new ArgumentNullException("a_relativeUri"); 
			}
			lb_uri.Append(a_baseUri);
			// Joins the parts with exactly one slash between them. For example "a/" + "/b" gives
			// "a/b", "a" + "b" gives "a/b", and "a/" + "b" is kept as "a/b". Only one slash is
			// trimmed, so "a//" + "/b" gives "a//b".
			if (a_baseUri.EndsWith("/", StringComparison.Ordinal) && 
				a_relativeUri.StartsWith("/", StringComparison.Ordinal)) 
			{
				lb_uri.Length -= 1; 
			} 
			else 
			{
				if ( !a_baseUri.EndsWith("/", StringComparison.Ordinal) && 
					!a_relativeUri.StartsWith("/", StringComparison.Ordinal)) 
				{
					lb_uri.Append("/"); 
				}
			}       
			lb_uri.Append(a_relativeUri);
			return lb_uri.ToString();
		}
		#endregion
		
		
		#region Attributes
		internal Uri m_identifier; 
		

		/// <summary>
		/// Property getter to access URI identifier
		/// </summary>
		public virtual Uri Identifier 
		{
			get 
			{
				return m_identifier;
			}
			internal set 
			{
				m_identifier = value;
			}
		}
		#endregion
	}
}
