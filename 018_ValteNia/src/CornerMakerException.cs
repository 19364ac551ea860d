/*
 * Exception for a corner that cannot be built. InputDataStack.CheckCorner catches it during trial
 * construction and treats it as a rejected point.
 */
using System;
using System.Runtime.Serialization;
namespace ValteNia {

  [Serializable()]
  public class CornerMakerException : System.Exception {
public CornerMakerException() {
   }

public CornerMakerException(string message) : base(message) {
   }

public CornerMakerException(string message, Exception inner) : base(message, inner) {
   }

    protected CornerMakerException(
    SerializationInfo info,
    StreamingContext context) 
        : base(info, context) {
   }
  }
}
