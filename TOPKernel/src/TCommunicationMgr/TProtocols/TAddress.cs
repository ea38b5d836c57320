using System;
using System.Net;
using TOPBase;
using TOPBase.TLogMgr;
using TOPKernel.Properties;

namespace TOPKernel.TCommunicationMgr.TProtocols
{
  /// <summary>
  /// This class defines the abstract address type for the transport layer packets.
  /// </summary>
  public class TAddress
  {
    /// <summary>
    /// The maximum address length in bytes.
    /// </summary>
    public const int MAX_ADDR_LENGTH = 8;

    /// <summary>
    /// IP layout in the 8-byte buffer: bytes 0-3 hold the IPv4 address and bytes 4-5 the port, high
    /// byte first.
    /// </summary>
    protected const int MAX_IP_ADDR_LENGTH = 4;
    protected const int MAX_IP_PORT_LENGTH = 2;

    /// <summary>
    /// Length of the specific address.
    /// </summary>
    private int m_iAddressLength;

    /// <summary>
    /// Physical address.
    /// </summary>
    private byte[] m_pAddress = new byte[MAX_ADDR_LENGTH];

    /// <summary>
    /// Default constructor.
    /// </summary>
    public TAddress()
    {
    }

    //--------------------------------------------------------
    // ACCESS
    //--------------------------------------------------------

    /// <summary>
    /// Returns the byte array containing the address from this TAddress object.
    /// This method is virtual so derived classes can provide custom byte arrays.
    /// </summary>
    /// <returns>Byte array containing the TAddress data from this object.</returns>
    public virtual byte[] GetAddressBytes()
    {
      // Returns the internal buffer itself, so changes by the caller alter this address.
      return m_pAddress;
    }

    /// <summary>
    /// The length of the address stored in this TAddress object.
    /// </summary>
    /// <returns>Length of the address</returns>
    public virtual int Length
    {
      get { return m_iAddressLength; }
      protected set { m_iAddressLength = value; }
    }

    /// <summary>
    /// The address without any formatting (i.e. no colons, hyphens, or padding.  Masked or virtual
    /// otherByte information will not be found here.
    /// </summary>
    public virtual String AddressAsString
    {
      get { return String.Empty; }
    }

    public virtual Int64 AddressAsLong
    {
      get
      {
        Int64 ret = 0;

        byte[] addr = GetAddressBytes();

        if ( addr != null )
        {
          // Big-endian over the first Length bytes; for example bytes 0A 00 00 01 with length 4
          // give 0x0A000001.
          for ( int i = 0; i < this.Length; i++ )
            ret = ret * (Int64)0x100 + (Int64)addr[i];
        }

        return ret;
      }
    }

    /// <summary>
    /// The number of the network this address belongs to.
    /// </summary>
    public virtual int NetworkNumber
    {
      get { return 0; }
      set { }
    }

    public virtual int PortNumber
    {
      get
      {
        int portNumber = 0;

        try
        {
          // The port is read from bytes 4-5 whatever Length is; on a non-IP address these may hold
          // other data.
          byte portByte = m_pAddress[MAX_IP_ADDR_LENGTH];
          portNumber = TDataManipulator.MakeInt(m_pAddress[MAX_IP_ADDR_LENGTH + 1], portByte);
        }
        catch ( Exception e )
        {
          TLogManager.UniqueInstance.WriteToSystemLog(e);
        }

        return portNumber;
      }

      set
      {
        // For example port 47808 (0xBAC0) stores 0xBA then 0xC0; Length is not changed.
        m_pAddress[MAX_IP_ADDR_LENGTH] = (Byte)((value >> 8) & 0x0ff);
        m_pAddress[MAX_IP_ADDR_LENGTH + 1] = (Byte)(value & 0x0ff);
      }
    }

    /// <summary>
    /// This will create a new address object of the type of the calling object.
    /// </summary>
    /// <returns>A new address object.</returns>
    public virtual TAddress Clone()
    {
      // Only a new empty address of this type is returned; the contents are not copied.
      return new TAddress();
    }

    public virtual IPAddress IPAddress
    {
      get
      {
        IPAddress ret = null;

        try
        {
          ret = new IPAddress(
              TDataManipulator.MakeLong(m_pAddress[0], m_pAddress[1], m_pAddress[2], m_pAddress[3]));
        }
        catch ( Exception ex )
        {
          TLogManager.UniqueInstance.WriteToSystemLog(ex);
        }

        return ret;
      }
    }

    //--------------------------------------------------------
    // MANIPULATION
    //--------------------------------------------------------

    /// <summary>
    /// This method sets the contents of this address to the contents of the passed
    /// address parameter.
    /// </summary>
    /// <param name="address">the address object that contains address information.</param>
    public virtual void Set(TAddress address)
    {
      if ( address == null )
        throw new ArgumentNullException(String.Format(Resources.NullReference, "TAddress = address"));

      // Only the first Length bytes are copied; bytes past it keep their old values.
      Set(address.GetAddressBytes(), address.Length);
    }

    /// <summary>
    /// This method sets the contents of the byte array passed to this object.
    /// </summary>
    public virtual void Set(Byte[] address, int length)
    {
      try
      {
        // Lengths over 8 are logged and ignored, leaving the address unchanged; a short source
        // array throws and is also only logged.
        if ( length <= MAX_ADDR_LENGTH )
        {
          m_iAddressLength = length;

          Array.Copy(address, m_pAddress, m_iAddressLength);
        }
        else
        {
          TLogManager.UniqueInstance.WriteToSystemLog("SetAddress has invalid length parameter (too big).");
        }
      }
      catch ( Exception e )
      {
        TLogManager.UniqueInstance.WriteToSystemLog(e);
      }
    }

    public virtual void Set(IPAddress address, int portNumber)
    {
      try
      {
        if ( address == null )
          throw new ArgumentNullException(String.Format(Resources.NullReference, "IPAddress = address"));

        if ( address != null )
        {
          byte[] b = address.GetAddressBytes();

          // An IPv6 address is 16 bytes, does not fit the 8-byte buffer, and throws here; it is
          // only logged.
          Array.Copy(b, m_pAddress, b.Length);

          m_pAddress[5] = TDataManipulator.LowByte(portNumber);
          m_pAddress[4] = TDataManipulator.HighByte(portNumber);

          m_iAddressLength = 6;
        }
      }
      catch ( Exception ex )
      {
        TLogManager.UniqueInstance.WriteToSystemLog(ex);
      }
    }

    public override Int32 GetHashCode()
    {
      Int32 hashcode = 0;

      try
      {
        // Folds only the first Length bytes, matching what Equals compares.
        byte[] folded = new byte[MAX_IP_ADDR_LENGTH];
        for ( int i = 0; i < m_iAddressLength; i++ )
          folded[i % MAX_IP_ADDR_LENGTH] ^= m_pAddress[i];
        Byte b1 = folded[0];
        Byte b2 = folded[1];
        Byte b3 = folded[2];
        Byte b4 = folded[3];

        hashcode = (Int32)TDataManipulator.MakeLong(b1, b2, b3, b4);
      }
      catch ( Exception ex )
      {
        TLogManager.UniqueInstance.WriteToSystemLog(ex);
        throw;
      }

      return hashcode;
    }


    public override bool Equals(Object obj)
    {
      bool equal = false;
      try
      {
        // Any object that is not a TAddress throws on the cast, is logged, and compares unequal.
        TAddress address = (TAddress)obj;

        if ( address != null )
          equal = (CompareArray(address.GetAddressBytes(), address.Length) && (NetworkNumber == address.NetworkNumber));
      }
      catch ( Exception e )
      {
        TLogManager.UniqueInstance.WriteToSystemLog(e);
      }

      return equal;
    }

    /// <summary>
    /// This function compares the array with the contents of its address value.
    /// </summary>
    /// <param name="array">the value for comparison.</param>
    /// <returns>true if both values holds the same value.</returns>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods")]
    public bool CompareArray(byte[] array, Int32 length)
    {
      bool compare = false;

      try
      {
        if ( ( array != null ) && ( length == m_iAddressLength ) )
        {
          compare = true;

          for ( int i = 0; i < m_iAddressLength; i++ )
          {
            if ( m_pAddress[i] != array[i] )
            { // if the array does not match the address then return false
              compare = false;

              break;
            }
          }
        }
      }
      catch ( Exception e )
      {
        TLogManager.UniqueInstance.WriteToSystemLog(e);

        compare = false;
      }

      return compare;
    }    
  }
}
