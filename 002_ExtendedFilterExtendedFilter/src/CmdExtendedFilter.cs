/*
 * Revit external command that first makes sure a usable view is active, then hands the command
 * data to FilterManager to run its extended filter.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using BraleZa;

namespace ExtendedFilter.ExtendedFilter
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public  class CmdExtendedFilter : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            CmdViewType notSupportviewTypes = CmdViewType.NotSupport | CmdViewType.DraftingView;
            // The bitwise complement passes every view type flag except NotSupport and
            // DraftingView; anything but Succeeded ends the command early as Cancelled.
            if (SwitchView.SetUsableView(~notSupportviewTypes, cmdData) != Result.Succeeded)
            {
                return Result.Cancelled;
            }
            try
            {
                FilterManager filterMananger = new FilterManager(cmdData);


                filterMananger.ExtendedFilter();


                return Result.Succeeded;
            }
            catch (Exception)
            {
                // Any exception from the filter returns Cancelled, and msg is left unset.
                return Result.Cancelled;
            }
        }
    }
}
