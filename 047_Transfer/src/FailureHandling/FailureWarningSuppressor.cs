/*
 * Acts as a failures preprocessor for a transaction commit: it walks the reported failure messages
 * and deletes each one whose severity is a warning.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Runtime.CompilerServices;

namespace FailureHandling
{
    /// <summary>
    /// Only messages that are warnings are deleted; Continue then lets the transaction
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
                // Messages of any other severity, such as errors, are left untouched here, so the
                // preprocessor does not hide them.
                if (failMessAccessor.GetSeverity() == FailureSeverity.Warning)
                    failuresAccessor.DeleteWarning(failMessAccessor);
            }
            return FailureProcessingResult.Continue;
        }             
    }
}
