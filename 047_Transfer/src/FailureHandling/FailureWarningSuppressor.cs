using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Runtime.CompilerServices;

namespace FailureHandling
{
    /// <summary>
    /// Deleting every message assumes all of them are warnings; Continue then lets the transaction
    /// commit.
    /// </summary>
    class FailureWarningSuppressor:IFailuresPreprocessor
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            IList<FailureMessageAccessor> failMessAccessors = failuresAccessor.GetFailureMessages();
            foreach (FailureMessageAccessor failMessAccessor in failMessAccessors)
            {
                failuresAccessor.DeleteWarning(failMessAccessor);
            }
            return FailureProcessingResult.Continue;
        }             
    }
}
