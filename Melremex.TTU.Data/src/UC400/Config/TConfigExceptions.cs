/*
 * Defines a small exception hierarchy with TConfigExceptions as the common base, so a single catch
 * of it covers all three derived types. Each class offers the usual message, inner-exception and
 * serialization constructors. TDownloadCompletedWithError also carries an ErrorCode fixed at
 * construction and read through ExceptionErrorCode.
 */
namespace Melremex.TTU.Data.UC400.Config
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Exceptions for a Rule/Logic config loading
    /// </summary>
    public class TConfigExceptions : Exception
    {
        /// <summary>
        /// The four constructors only pass their arguments to Exception and add no state of their
        /// own.
        /// </summary>
        public TConfigExceptions()
        {
        }

        public TConfigExceptions(string message) :
            base(message)
        {
        }

        public TConfigExceptions(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        /// <summary>
        /// Serialization constructor, protected so that it serves derived types and deserialization
        /// only.
        /// </summary>
        protected TConfigExceptions(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    /// <summary>
    /// Adds no members; its type alone tells a catch block which failure occurred.
    /// </summary>
    public class TCofigNotPresentException : TConfigExceptions
    {
        public TCofigNotPresentException()
        {
        }

        public TCofigNotPresentException(string message) :
            base(message)
        {
        }

        public TCofigNotPresentException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        protected TCofigNotPresentException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    /// <summary>
    /// Same shape as its sibling and told apart only by its type.
    /// </summary>
    public class TRuleInitFailedException : TConfigExceptions
    {
        public TRuleInitFailedException()
        {
        }

        public TRuleInitFailedException(string message) :
            base(message)
        {
        }

        public TRuleInitFailedException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        protected TRuleInitFailedException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }
    }

    public class TDownloadCompletedWithError : TConfigExceptions
    {
        /// <summary>
        /// None is the first member and therefore the enum's default value.
        /// </summary>
        public enum ErrorCode { None, DownloadCanceled, FinalPingFailed }

        /// <summary>
        /// Only the constructors assign this field; afterwards it is exposed through a getter
        /// alone.
        /// </summary>
        private TDownloadCompletedWithError.ErrorCode m_ErrorCode;

        public TDownloadCompletedWithError.ErrorCode ExceptionErrorCode
        {
            get { return this.m_ErrorCode; }
        }


        /// <summary>
        /// There is no parameterless constructor, so every instance is created with an explicit
        /// code.
        /// </summary>
        public TDownloadCompletedWithError(TDownloadCompletedWithError.ErrorCode a_ErrorCode)
        {
            this.m_ErrorCode = a_ErrorCode;
        }

        public TDownloadCompletedWithError(TDownloadCompletedWithError.ErrorCode a_ErrorCode, string message) :
            base(message)
        {
            this.m_ErrorCode = a_ErrorCode;
        }

        public TDownloadCompletedWithError(TDownloadCompletedWithError.ErrorCode a_ErrorCode, string message, Exception innerException) :
            base(message, innerException)
        {
            this.m_ErrorCode = a_ErrorCode;
        }

        /// <summary>
        /// The code comes from the argument and is not read from info.
        /// </summary>
        protected TDownloadCompletedWithError(TDownloadCompletedWithError.ErrorCode a_ErrorCode, SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            this.m_ErrorCode = a_ErrorCode;
        }
    }
}
