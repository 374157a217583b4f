using System;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using EvbeTor.ReusableCode.MSHTMLHost.Helpers;

namespace EvbeTor.ReusableCode.MSHTMLHost
{
    /// <summary>
    /// Thrown when a command is not supported.
    /// </summary>
    [Serializable]
    public class CommandUnsupportedException : COMException
    {
        /// <summary>
        /// Held in a field so the ErrorCode override can report a fixed HRESULT whichever
        /// constructor was used.
        /// </summary>
        private int m_errorCode;

        /// <summary>
        /// The default constructor.
        /// </summary>
        public CommandUnsupportedException()
            : base("Command unsupported")
        {
            // Every constructor sets this same HRESULT, so ErrorCode never depends on the message
            // or inner exception.
            this.m_errorCode = (int)MSHTMLHostHelpers.OleCommandErrors.OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// Constructor which takes a message.
        /// </summary>
        public CommandUnsupportedException(String message)
            : base(message)
        {
            this.m_errorCode = (int)MSHTMLHostHelpers.OleCommandErrors.OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        public CommandUnsupportedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The stored HRESULT is not read from the serialization data; it is reset to the fixed
            // value after the base class deserializes.
            this.m_errorCode = (int)MSHTMLHostHelpers.OleCommandErrors.OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// The constructor which can takes a message and an exception which caused
        /// this to be thrown.
        /// </summary>
        public CommandUnsupportedException(String message, Exception inner)
            : base(message, inner)
        {
            this.m_errorCode = (int)MSHTMLHostHelpers.OleCommandErrors.OLECMDERR_E_NOTSUPPORTED;
        }

        /// <summary>
        /// This overrides the base error code, so the value set by the base constructors is never
        /// reported.
        /// </summary>
        public override int ErrorCode
        {
            get
            {
                return m_errorCode;
            }
        }
    }

    /// <summary>
    /// Represents an S_FALSE result.
    /// </summary>
    public class SFalseException : COMException
    {
        /// <summary>
        /// Held in a field so the ErrorCode override always reports S_FALSE.
        /// </summary>
        private int m_errorCode;

        /// <summary>
        /// The default constructor.
        /// </summary>
        public SFalseException()
            : base("False")
        {
            // S_FALSE is HRESULT 1, which counts as success, so this exception carries a success
            // code rather than a failure code.
            this.m_errorCode = 1;
        }

        /// <summary>
        /// Constructor which takes a message.
        /// </summary>
        public SFalseException(String message)
            : base(message)
        {
            this.m_errorCode = 1;
        }

        /// <summary>
        /// Serialization constructor.
        /// </summary>
        public SFalseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The code is reset to 1 after deserialization instead of being read from the stream.
            this.m_errorCode = 1;
        }

        /// <summary>
        /// The constructor which can takes a message and an exception which caused
        /// this to be thrown.
        /// </summary>
        public SFalseException(String message, Exception inner)
            : base(message, inner)
        {
            this.m_errorCode = 1;
        }

        public override int ErrorCode
        {
            get
            {
                return m_errorCode;
            }
        }
    }
}
