/*
 * Exception type for CSV reader errors, derived from ApplicationException, whose constructors pass
 * a message, an inner exception or serialized data to the base class.
 */
using System;

namespace Resources
{
 
    [Serializable()]
    public class clsCsvReaderException : ApplicationException
    {

        /// <summary>
        /// With no arguments, it chains to the message constructor with a fixed default text.
        /// </summary>
        public clsCsvReaderException()
            : this("The CSV Reader encountered an error.")
        {
        }

        public clsCsvReaderException(string message)
            : base(message)
        {
        }

        public clsCsvReaderException(string message, Exception inner)
            : base(message, inner) 
        {
        }

        /// <summary>
        /// Rebuilds the exception from serialized data, which goes with the Serializable attribute
        /// above the class.
        /// </summary>
        protected clsCsvReaderException(
            System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
       
    }
}
