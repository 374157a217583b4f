/*
 * An exception for content that could not be saved; when Save throws it, the tab manager's close
 * handler keeps that tab open.
 */
using System;

namespace EvbeTor.ReusableCode.Util {
    /// <summary>
    /// Thrown when content could not be saved.
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    public class SaveException : Exception {
        public SaveException() : base() {}

        public SaveException(string message) : base(message) {}

        /// <summary>
        /// Rebuilds the exception from serialized data, as the Serializable attribute requires.
        /// </summary>
        protected SaveException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}

        public SaveException(string message, Exception innerException) : base(message, innerException) {}
    }
}
