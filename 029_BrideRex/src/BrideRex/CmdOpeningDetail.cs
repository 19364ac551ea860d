/*
 * Checks the license first and, if allowed, runs the opening-detail export on the current Revit
 * session, turning its boolean outcome into a Revit command result. Which license module is
 * checked depends on IsMEIPRO. A failed check, a false return from OpeningDetailExporter.Execute
 * or any exception ends as Result.Failed.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;


namespace BrideRex
{
    /// <summary>
    /// With manual transaction mode Revit opens no transaction for the command, so any model change
    /// must run inside a transaction the called code starts itself.
    /// </summary>
    [Autodesk.Revit.Attributes.TransactionAttribute(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.RegenerationAttribute(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdOpeningDetail : IExternalCommand
    {

        #region   功能入口函数   
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            bool isAuthorizeOk = false;
            //Mark     判断是否已经授权
            if (WelviVio.LIB.Product.IsMEIPRO())
            {
                // The module type is chosen by IsMEIPRO; only the check that matches the product
                // is run.
                isAuthorizeOk = WelviVio.LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(WelviVio.LIB.EMIModuleType.MAIN_FENGFOXPRO_HYBRIDGE_CREATEOPENINGWALL);
            }
            else
            {
                isAuthorizeOk = WelviVio.LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(WelviVio.LIB.EMIModuleType.HYBRIDGE_CREATEOPENINGWALL);
            }
            if (!isAuthorizeOk)
            {
                // Returns without setting message, so the caller gets no reason text.
                return Result.Failed;
            }
           
            WallOpeningExport.OpeningDetailExporter opcalc = new WallOpeningExport.OpeningDetailExporter(commandData);

            try
            {

                if (opcalc.Execute())
                {
                    return Result.Succeeded;
                }
                else
                {
                    return Result.Failed;
                }
            }
            catch (Exception)
            {
                // Any exception from the exporter is swallowed and message stays unchanged, so it
                // surfaces only as a plain failure.
                return Result.Failed;
            }
        }
       
        #endregion
    }
}
