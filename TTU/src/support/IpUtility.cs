using System;

namespace TTU.support
{
    /// <summary>Utility functions related to IP addressing.</summary>
    /// <remarks>A few helpful reference items, <see cref="System.Uri"/></remarks>
    internal static class IpUtility
    {
        /// <summary>Valid, unencrypted hypertext transfer protocol.</summary>
        /// <remarks>Use sparingly, better to use secure only http</remarks>
        public const string HttpProtocol       = @"http://";

        /// <summary>Secure form of hypertext transfer protocol for encrypted service.</summary>
        public const string HttpProtocolSecure = @"https://";

        #region Error Messages

        /// <summary>
        /// Messages with {0} or {1} are string.Format patterns, so the number of arguments at each
        /// call site must match the placeholders.
        /// </summary>
        private static string ErrorMessageUriEmpty = @"Uri not provided.";
        private static string ErrorMessageUriInvalid = @"The Uri, {0}, is not valid.";

        private static string ErrorMessageHostEmpty = @"Empty address provided.";

        private static string ErrorMessagePortEmpty = @"Port number not provided.";
        private static string ErrorMessagePortNotInteger = @"The port number, {0}, is not an integer.";
        private static string ErrorMessagePortNegative = @"The port number, {0}, is less than zero.";
        private static string ErrorMessagePortTooLarge = @"The port number, {0}, to too large.";

        private static string ErrorMessageBadIp = @"The IP address, {0}, is not valid.";

        private static string ErrorMessageHostBasic = @"The address, {0}, type cannot be determined.";
        private static string ErrorMessageHostDns = @"The address, {0}, is a DNS host address.";
        private static string ErrorMessageHostIpv4 = @"The address, {0}, is an IP version 4 host address.";
        private static string ErrorMessageHostIpv6 = @"The address, {0}, is an IP version 6 host address.";
        private static string ErrorMessageHostUndefined = @"The address, {0}, is an unknown host name type.";

        private static string ErrorPingReplyNull = @"Ping reply information unavailable.";
        private static string ErrorPingException = @"Pinging address {0} encountered an exception: {1}.";

        private static string ErrorPingStatusUnsuccessfulDefault = @"Pinging address {0} unsuccessful (Status {1}).";

        private static string ErrorPingUnknownExceptionBadDestination                = @"Destination address, {0}, cannot receive requests or the address is bad.";
        private static string ErrorPingUnknownExceptionDestinationHostUnreachable    = @"Destination host, {0}, unreachable.";
        private static string ErrorPingUnknownExceptionDestinationNetworkUnreachable = @"Destination host, {0}, network unreachable.";
        private static string ErrorPingUnknownExceptionTimeout                       = @"Pinging {0} timed out.";

        #endregion

        #region Uri

        /// <summary>
        /// Is this a valid Uri (Uniform Resource Identifier).
        /// </summary>
        /// <param name="uriString">Uri to be tested.</param>
        /// <returns>Valid or not.</returns>
        public static bool IsValidUri(string uriString)
        {
            try
            {
                Uri uri;

                // With RelativeOrAbsolute, plain words without a scheme also count as valid. The
                // catch turns any exception into false.
                return Uri.TryCreate(uriString, UriKind.RelativeOrAbsolute, out uri);
            }
            catch // intentional ... 
            {
                return false;
            }
        }

        /// <summary>
        /// Is this a valid Uri (Uniform Resource Identifier).
        /// </summary>
        /// <param name="uriString">Uri to be tested.</param>
        /// <param name="errorDescription">String to contain error message(s).</param>
        /// <returns>Valid or not.</returns>
        public static bool IsValidUri(string uriString, out string errorDescription)
        {
            errorDescription = string.Empty;

            // Null and empty get their own message. The one-argument overload would only return
            // false, with no description.
            if (string.IsNullOrEmpty(uriString))
            {
                errorDescription = ErrorMessageUriEmpty;
                return false;
            }

            if (IsValidUri(uriString))
                return true;

            // The rejected text is echoed back so the user can see what was typed.
            errorDescription = string.Format(ErrorMessageUriInvalid, uriString);

            return false;
        }

        #endregion

        #region IP Address

        /// <summary>
        /// Test if the address is a valid address (well defined IP or host name).
        /// </summary>
        /// <param name="address">String containing the IP / host name.</param>
        /// <returns>True if address is valid, otherwise false.</returns>
        public static bool IsValidAddress(string address)
        {
            // The description is discarded; callers that need a reason use the two-argument
            // overload.
            string errorDescription;

            return IsValidAddress(address, out errorDescription);
        }

        /// <summary>
        /// Test if the address is a valid address (well defined IP or host name).
        /// </summary>
        /// <param name="address">String containing the IP / host name.</param>
        /// <param name="errorDescription">Supplemental information regarding error.</param>
        /// <returns>True if address is valid, otherwise false.</returns>
        public static bool IsValidAddress(string address, out string errorDescription)
        {
            // This is set before any return so the out value is always assigned, even on success.
            errorDescription = string.Empty;

            if (string.IsNullOrEmpty(address))
            {
                errorDescription = ErrorMessageHostEmpty;
                return false;
            }

            // Only this check reduces the input to its host first, so a full web address is judged
            // by its host part. IsValidDns and IsValidIp test the string exactly as given.
            address = GetHost(address);

            // Basic is accepted here but rejected by IsValidDns and IsValidIp. Unknown, which
            // CheckHostName gives for anything it cannot classify, falls through to the error
            // below.
            switch (Uri.CheckHostName(address))
            {
                case UriHostNameType.Basic: return true;
                case UriHostNameType.Dns:   return true;
                case UriHostNameType.IPv4:  return true;
                case UriHostNameType.IPv6:  return true;
            }

            errorDescription = string.Format(ErrorMessageHostUndefined, address);

            return false;
        }

        #endregion

        #region DNS

        /// <summary>
        /// Test if the address is a valid DNS name.
        /// </summary>
        /// <remarks>Does not ping the address.</remarks>
        /// <param name="address">String containing the IP / host name.</param>
        /// <returns>True if address is valid, otherwise false.</returns>
        public static bool IsValidDns(string address)
        {
            string errorDescription;

            return IsValidDns(address, out errorDescription);
        }

        /// <summary>
        /// Test if the address is a valid DNS name.
        /// </summary>
        /// <remarks>Does not ping the address.</remarks>
        /// <param name="address">String containing the IP / host name.</param>
        /// <param name="errorDescription">Supplemental information regarding error.</param>
        /// <returns>True if address is valid, otherwise false.</returns>
        public static bool IsValidDns(string address, out string errorDescription)
        {
            errorDescription = string.Empty;

            if (string.IsNullOrEmpty(address))
            {
                errorDescription = ErrorMessageHostEmpty;
                return false;
            }

            // Only Dns succeeds. An IP address is rejected here with a message naming its version.
            switch (Uri.CheckHostName(address))
            {
                case UriHostNameType.Basic: errorDescription = string.Format(ErrorMessageHostBasic, address); return false;
                case UriHostNameType.Dns:   return true;
                case UriHostNameType.IPv4:  errorDescription = string.Format(ErrorMessageHostIpv4,  address); return false;
                case UriHostNameType.IPv6:  errorDescription = string.Format(ErrorMessageHostIpv6,  address); return false;
            }

            errorDescription = string.Format(ErrorMessageHostUndefined, address);

            return false;
        }

        #endregion

        #region IP

        /// <summary>
        /// Test if the address is a valid IPv4 or IPv6 address.
        /// </summary>
        /// <remarks>See <c>address</c> for DNS address tests.</remarks>
        /// <param name="address">String containing the IP address.</param>
        /// <returns>True if address is valid, otherwise false.</returns>
        public static bool IsValidIp(string address)
        {
            string errorDescription;

            return IsValidIp(address, out errorDescription);
        }

        /// <summary>
        /// Test if the address is a valid IPv4 or IPv6 address.
        /// </summary>
        /// <remarks>See <c>address</c> for DNS address tests.</remarks>
        /// <param name="address">String containing the IP address.</param>
        /// <param name="errorDescription">Supplemental information regarding error.</param>
        /// <returns>True if address is valid, otherwise false.</returns>
        public static bool IsValidIp(string address, out string errorDescription)
        {
            errorDescription = string.Empty;

            if (string.IsNullOrEmpty(address))
            {
                errorDescription = ErrorMessageHostEmpty;
                return false;
            }

            // Only IPv4 and IPv6 succeed. A host name is rejected with the DNS message.
            switch (Uri.CheckHostName(address))
            {
                case UriHostNameType.Basic: errorDescription = string.Format(ErrorMessageHostBasic, address); return false;
                case UriHostNameType.Dns:   errorDescription = string.Format(ErrorMessageHostDns,   address); return false;
                case UriHostNameType.IPv4:  return true;
                case UriHostNameType.IPv6:  return true;
            }

            errorDescription = string.Format(ErrorMessageBadIp, address);

            return false;
        }

        #endregion

        #region Port

        /// <summary>
        /// Test if the port number is a valid as a port address.
        /// </summary>
        /// <param name="portNumber">String containing the port address.</param>
        /// <returns>True if address is valid, otherwise false.</returns>
        public static bool IsValidPort(string portNumber)
        {
            string errorDescription;

            return IsValidPort(portNumber, out errorDescription);
        }

        /// <summary>
        /// Test if the port number is a valid as a port address.
        /// </summary>
        /// <param name="portNumber">String containing the port address.</param>
        /// <param name="errorDescription">Supplemental information regarding error.</param>
        /// <returns>True if address is valid, otherwise false.</returns>
        public static bool IsValidPort(string portNumber, out string errorDescription)
        {
            errorDescription = string.Empty;

            if (string.IsNullOrEmpty(portNumber))
            {
                errorDescription = ErrorMessagePortEmpty;
                return false;
            }

            int port;

            // A value outside the int range also fails here. For example, "99999999999" is
            // reported as not an integer rather than as too large.
            if (!int.TryParse(portNumber, out port))
            {
                errorDescription = string.Format(ErrorMessagePortNotInteger, portNumber);
                return false;
            }

            // Port 0 passes; the accepted range is 0 to 65535 inclusive.
            if (port < 0)
            {
                errorDescription = string.Format(ErrorMessagePortNegative, port);
                return false;
            }

            // 65535 is the largest value a 16-bit port field can hold.
            if (port > 65535)
            {
                errorDescription = string.Format(ErrorMessagePortTooLarge, port);
                return false;
            }

            return true;
        }

        #endregion

        #region Ping Check

        /// <summary>
        /// Ping an address to see if it responds.
        /// </summary>
        /// <param name="address">String containing the IP / host name.</param>
        /// <returns>True if ping was successful, false otherwise where error contains the reason.</returns>
        public static bool PingCheck(string address)
        {
            string statusMessage;

            return PingCheck(address, out statusMessage);
        }

        /// <summary>
        /// Ping an address to see if it responds.
        /// </summary>
        /// <param name="address">String containing the IP / host name.</param>
        /// <param name="statusMessage">String containing details of failed ping attempt.</param>
        /// <returns>True if ping was successful, false otherwise where error contains the reason.</returns>
        public static bool PingCheck(string address, out string statusMessage)
        {
            // A timeout of 0 selects the default Send overload in the three-argument PingCheck.
            return PingCheck(address, 0, out statusMessage);
        }

        /// <summary>
        /// Ping an address to see if it responds.
        /// </summary>
        /// <param name="address">String containing the IP / host name.</param>
        /// <param name="timeout">Time in milliseconds to wait for response.</param>
        /// <param name="statusMessage">String containing details of failed ping attempt.</param>
        /// <returns>True if ping was successful, false otherwise where error contains the reason.</returns>
        public static bool PingCheck(string address, int timeout, out string statusMessage)
        {
            // The message stays empty on success, so callers can show it without checking the
            // result first.
            statusMessage = string.Empty;

            if (string.IsNullOrEmpty(address))
            {
                statusMessage = ErrorMessageHostEmpty;
                return false;
            }

            try
            {
			    System.Net.NetworkInformation.PingReply pingReply = null;

                // The Ping is disposed before the reply is examined. Only the reply object is used
                // after the block.
                using (System.Net.NetworkInformation.Ping pingSender = new System.Net.NetworkInformation.Ping())
                {
                    // A timeout of zero or less uses the library's default Send timeout rather
                    // than waiting zero milliseconds.
                    if (timeout > 0)
                        pingReply = pingSender.Send(address, timeout);
                    else
                        pingReply = pingSender.Send(address);
                }

                // A null reply is treated as a failure and is described separately by
                // GetPingStatusMessage.
                if (pingReply != null && (pingReply.Status == System.Net.NetworkInformation.IPStatus.Success))
                    return true;

                // This is reached both for a null reply and for any status other than Success.
                statusMessage = GetPingStatusMessage(address, pingReply);

                return false;
            }
            // for some reason Ping doesn't support IPV6 on XP
            catch (NotSupportedException)
            {
                // A NotSupportedException from Ping counts as a reachable device: the caller gets
                // true and an empty message, and the event is only logged.
                Melremex.TracerTU.Logger.LogWriter.WriteErrorLogItem("TryPingCheck not support for IPv6 on OS");
                statusMessage = string.Empty;
                return true;

            }
            catch (System.Net.NetworkInformation.PingException pingException) // intentional ...
            {
                // The innermost exception's message is reported because a PingException usually
                // wraps the real cause, and the wrapper's own text says little.
                string message = GetRoot(pingException).Message;
                Melremex.TracerTU.Logger.LogWriter.WriteErrorLogItem("TryPingCheck PingException" + message);
                statusMessage = string.Format(ErrorPingException, address, message);
                return false;
            }
            catch (Exception exception) // intentional ...
            {
                string message = GetRoot(exception).Message;
                Melremex.TracerTU.Logger.LogWriter.WriteErrorLogItem("TryPingCheck Exception" + message);
                statusMessage = string.Format(ErrorPingException, address, message);
                return false;
            }
        }

        /// <summary>
        /// Turns a failed reply into readable text. Null gets its own message, four common statuses
        /// get specific wording, and any other status is named in the default message.
        /// </summary>
        private static string GetPingStatusMessage(string address, System.Net.NetworkInformation.PingReply pingReply)
        {
            if (pingReply == null)
                return ErrorPingReplyNull;

            switch (pingReply.Status)
            {
                case System.Net.NetworkInformation.IPStatus.BadDestination:                return string.Format(ErrorPingUnknownExceptionBadDestination,                address);
                case System.Net.NetworkInformation.IPStatus.DestinationHostUnreachable:    return string.Format(ErrorPingUnknownExceptionDestinationHostUnreachable,    address);
                case System.Net.NetworkInformation.IPStatus.DestinationNetworkUnreachable: return string.Format(ErrorPingUnknownExceptionDestinationNetworkUnreachable, address);
                case System.Net.NetworkInformation.IPStatus.TimedOut:                      return string.Format(ErrorPingUnknownExceptionTimeout,                       address);

                // The status is formatted by its enum name, for example "(Status
                // DestinationProtocolUnreachable)".
                default: return string.Format(ErrorPingStatusUnsuccessfulDefault, address, pingReply.Status);
            }
        }

        /// <summary>
        /// Remove any protocol indicator from the host or IP address.
        /// </summary>
        /// <param name="address">Address possibly containing protocol indicator.</param>
        /// <returns>Address with protocol indicator removed.</returns>
        public static string RemoveProtocol(string address)
        {
            if (string.IsNullOrEmpty(address))
                return address;

            if (address.StartsWith(HttpProtocol))
                address = address.Replace(HttpProtocol, "");
            else if (address.StartsWith(HttpProtocolSecure))
                address = address.Replace(HttpProtocolSecure, "");
            else if (address.ToUpper().StartsWith(HttpProtocol.ToUpper()))
                address = address.Substring(HttpProtocol.Length);
            else if (address.ToUpper().StartsWith(HttpProtocolSecure.ToUpper()))
                address = address.Substring(HttpProtocolSecure.Length);

            return address;
        }

        /// <summary>
        /// Get the host part of the provided address.
        /// </summary>
        /// <param name="address">Address possibly containing protocol and other indicators.</param>
        /// <returns>Address with protocol and other indicators removed, probably.</returns>
        public static string GetHost(string address)
        {
            if (string.IsNullOrEmpty(address))
                return address;

            Uri uri;

            // RelativeOrAbsolute lets bare host names parse. If parsing fails, the input is
            // returned as is.
            var isUri = Uri.TryCreate(address, UriKind.RelativeOrAbsolute, out uri);

            if (!isUri)
                return address;

            try
            {
                 // Host throws for a relative Uri. A bare name such as "controller01" parses as
                 // relative, so it reaches the catch and comes back unchanged.
                 return uri.Host;
            }
            catch // intentional ... 
            {
                return address;
            }
        }

        /// <summary>
        /// Get root cause (outer most) of exceptions.
        /// </summary>
        /// <param name="exception">Exception to start with.</param>
        /// <returns>Original root cause or startup/given exception.</returns>
        private static Exception GetRoot(Exception exception)
        {
            // Walks to the innermost exception. An exception without an inner one is returned
            // itself, and null is returned as null.
            if(exception == null || exception.InnerException == null)
                return exception;

            Exception innerException = exception.InnerException;

            while (innerException.InnerException != null)
                innerException = innerException.InnerException;

            return innerException;
        }

        #endregion

    } // IpUtility
}
