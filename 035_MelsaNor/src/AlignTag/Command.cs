/*
 * Provides an exception type that carries an optional message, and a Revit failure preprocessor
 * that deletes the four room-tag-outside-room warnings and lets every other failure pass through
 * unchanged.
 */
using System;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace AlignTag
{
    /// <summary>
    /// 定义 ApplicationException 的新实例。
    /// </summary>
    public class ErrorMessageException : ApplicationException
    {
        public ErrorMessageException() : base()
        { }
        ///<summary>使用指定的错误消息初始化 ErrorMessageException 类的一个新实例。</summary>
        /// <param name="message">描述错误的消息。</param>
        public ErrorMessageException(String message) : base(message)
        { }
    }

    /// <summary>
    /// Revit calls PreprocessFailures for a transaction whose failure handling options carry an
    /// instance of this class, before any failure dialog is shown.
    /// </summary>
    public class TemporaryCommitPreprocessor : IFailuresPreprocessor
    {
        #region IFailuresPreprocessor Members

        // A failure preprocessor dismisses warnings:
        // http://adndevblog.typepad.com/aec/2012/04/a-preprocessor-to-dismiss-revit-warnings-when-apidocumentsavingsaving-a-document.html
        // https://forums.autodesk.com/t5/revit-api-forum/how-can-i-avoid-warnings-when-moving-a-room-tag/m-p/5188721

        public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
        {
            foreach (var item in failuresAccessor.GetFailureMessages())
            {
                var failureDefinitionId = item.GetFailureDefinitionId();
                // Only these four room tag definitions are matched; other warnings and all errors
                // stay in the accessor for Revit's normal handling.
                if (
                    failureDefinitionId == BuiltInFailures.RoomFailures.RoomTagNotInRoom ||
                    failureDefinitionId == BuiltInFailures.RoomFailures.RoomTagNotInRoomToArea ||
                    failureDefinitionId == BuiltInFailures.RoomFailures.RoomTagNotInRoomToRoom ||
                    failureDefinitionId == BuiltInFailures.RoomFailures.RoomTagNotInRoomToSpace)
                {
                    failuresAccessor.DeleteWarning(item);
                }
            }
            // Continue is returned even when nothing was deleted, so the transaction goes on with
            // whatever failures remain.
            return FailureProcessingResult.Continue;
        }

        #endregion
    }
}
