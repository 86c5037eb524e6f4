/*
 * Exception for an operation attempted without a connection, with the usual constructors; the
 * protected one lets serializers rebuild it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace CrossCOM.Utilities
{
    [Serializable]
    public class NotConnectedException : Exception
    {
        public NotConnectedException(string message) : base(message)
        {
        }

        public NotConnectedException(string message, Exception inner) : base(message, inner)
        {
        }

        public NotConnectedException()
        {
        }

        protected NotConnectedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
