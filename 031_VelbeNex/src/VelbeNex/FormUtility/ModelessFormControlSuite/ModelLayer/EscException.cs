/*
 * Defines an exception the loop managers treat like a Revit OperationCanceledException, so a
 * pending pick can be ended and the form's flags then decide what follows.
 */
using System;
using System.Runtime.Serialization;

namespace VelbeNex.FormUtility.ModelessFormControlSuite.ModelLayer
{
    [Serializable]
    public class EscException : System.Exception
    {
        // 建構函式
        public EscException() : base() { }

        public EscException(string message) : base(message) { }

        public EscException(string message, Exception inner) : base(message, inner) { }

        // 可序列化(Serializable)的例外類別都需要正確的實作反序列化建構式。
        protected EscException(SerializationInfo info, StreamingContext context)
        : base(info, context) { }
    }
}
