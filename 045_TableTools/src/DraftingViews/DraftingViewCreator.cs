/*
 * Creates and picks Revit drafting views whose names are built from a per-mode prefix. The
 * constructor resolves that prefix once from the creation mode. GetNextViewName and
 * GetMatchingViews then share it: both scan every drafting view in the active document and keep
 * those whose name contains the prefix. SelectView passes the next free numbered name and the
 * matching names to a selection dialog, then either activates an existing view or creates a new
 * one. CreateDraftingView skips the dialog and creates a view directly. Both creation paths open a
 * transaction, create and rename the view, commit, then activate it and zoom to a fixed rectangle.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

using TableTools.Utilities;
using TableTools.Designer;
using TableTools.DataDefine;

namespace DraftingViews
{
    internal partial class DraftingViewCreator
    {
        /// <summary>
        /// Source of the active UI document and application used for every lookup, transaction and
        /// view switch.
        /// </summary>
        private ExternalCommandData commandData;

        private CreationMode mode;
        /// <summary>
        /// Substring that marks a drafting view as belonging to this mode, and the base for new
        /// view names; CreateDraftingView may lengthen it.
        /// </summary>
        private string viewNamePrefix;

        /// <summary>
        /// Picks the prefix from a localized resource chosen by mode. Modes with no case here,
        /// including Custom, leave the prefix empty, so later substring checks match every drafting
        /// view.
        /// </summary>
        public DraftingViewCreator(ExternalCommandData commandData, CreationMode mode)
        {
            this.mode = CreationMode.Default;
            viewNamePrefix = string.Empty;
            this.commandData = commandData;
            this.mode = mode;
            switch (mode)
            {
                case CreationMode.Schedule:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9484);
                        break;
                    }
                case CreationMode.Legend:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9494);
                        break;
                    }
                case CreationMode.GraphPaperDirectory:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9508);
                        break;
                    }
                case CreationMode.Detail:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(4932);
                        break;
                    }
                case CreationMode.Default:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9522);
                        break;
                    }
                case CreationMode.Common:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9544);
                        break;
                    }
                case CreationMode.Statistics:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9554);
                        break;
                    }
                case CreationMode.Summary:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9568);
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Same mapping as the two-argument constructor, plus Custom, which takes customPrefix as
        /// given; for every other mode customPrefix is ignored.
        /// </summary>
        public DraftingViewCreator(ExternalCommandData commandData, CreationMode mode, string customPrefix)
        {
            this.mode = CreationMode.Default;
            viewNamePrefix = string.Empty;
            this.commandData = commandData;
            this.mode = mode;
            switch (mode)
            {
                case CreationMode.Schedule:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9484);
                        break;
                    }
                case CreationMode.Legend:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9494);
                        break;
                    }
                case CreationMode.GraphPaperDirectory:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9508);
                        break;
                    }
                case CreationMode.Detail:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(4932);
                        break;
                    }
                case CreationMode.Default:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9522);
                        break;
                    }
                case CreationMode.Common:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9544);
                        break;
                    }
                case CreationMode.Statistics:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9554);
                        break;
                    }
                case CreationMode.Summary:
                    {
                        viewNamePrefix = StringResources.StringResources.GetString(9568);
                        break;
                    }
                case CreationMode.Custom:
                    {
                        viewNamePrefix = customPrefix;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// 设置视图
        /// </summary>
        public ViewSelectResult SelectView(int size = 100)
        {
            // Computed before the dialog opens so the form can offer the next free numbered name
            // as its default.
            string viewName = GetNextViewName();
            var views = GetMatchingViews();
            List<string> viewNames = new List<string>();
            foreach (var view in views)
            {
                viewNames.Add(view.Name);
            }

            var form = new TableTools.Forms.ViewSelectionForm(viewName, viewNamePrefix, viewNames, commandData);

            var result = form.ShowDialog();
            // Abort maps to VSR_Current with nothing created or activated, OK is handled below,
            // and any other dialog result counts as a cancel.
            if (result == System.Windows.Forms.DialogResult.Abort)
            {
                return ViewSelectResult.VSR_Current;
            }
            else if (result == System.Windows.Forms.DialogResult.OK)
            {
                // A new view is made when the user typed a new name or left the list unselected
                // (index -1).
                if (form.IsNewName || form.SelectViewIndex == -1)
                {
                    viewName = form.NewName;

                    Document document = commandData.Application.ActiveUIDocument.Document;

                    // Creation and rename share one transaction; if CreateViewDrafting reports
                    // failure the transaction is rolled back and the caller gets VSR_Cancel.
                    Transaction transaction = new Transaction(document);
                    transaction.Start(StringResources.StringResources.GetString(9582));

                    ViewDrafting newView = null;
                    if (!TopologySearch.LoopSearch.Common.CreateViewDrafting(document, size, out newView))
                    {
                        transaction.RollBack();

                        return ViewSelectResult.VSR_Cancel;
                    }

                    TrySetViewName(newView, viewName);

                    transaction.Commit();

                    // Activation comes after Commit because Revit does not allow changing the
                    // active view while a transaction is open.
                    commandData.Application.ActiveUIDocument.ActiveView = newView;

                    UIDocument uiDocument = commandData.Application.ActiveUIDocument;
                    uiDocument.RefreshActiveView();

                    // Finds the open UIView that shows the new active view; if none matches, the
                    // zoom step is skipped.
                    UIView activeUIView = null;
                    foreach (UIView uiView in uiDocument.GetOpenUIViews())
                    {
                        if (uiView.ViewId.Equals(uiDocument.ActiveView.Id))
                        {
                            activeUIView = uiView;
                            break;
                        }
                    }

                    // Frames a 200 by 200 square centred on the origin, with a small depth range
                    // in Z.
                    if (activeUIView != null)
                    {
                        XYZ minPoint = new XYZ(-100, -100, -5);
                        XYZ maxPoint = new XYZ(100, 100, 5);
                        activeUIView.ZoomAndCenterRectangle(minPoint, maxPoint);
                    }

                }
                else
                {
                    // The dialog index is applied directly to views, so it relies on the form
                    // listing names in the same order as viewNames, which was built from views.
                    int index = form.SelectViewIndex;
                    commandData.Application.ActiveUIDocument.ActiveView = views[index];
                }
            }
            else
            {
                return ViewSelectResult.VSR_Cancel;
            }

            return ViewSelectResult.VSR_UserSelect;
        }

        /// <summary>
        /// Renames the view; if the setter throws, for example on a name Revit rejects, the old
        /// name is assigned back and the exception is swallowed so the caller's transaction can
        /// still commit.
        /// </summary>
        private void TrySetViewName(ViewDrafting view, string name)
        {
            string oldName = view.Name;
            try
            {
                view.Name = name;
            }
            catch (Exception)
            {
                view.Name = oldName;
            }
        }

        /// <summary>
        /// Returns prefix + separator resource + n for the smallest n, starting at 1, that no
        /// prefix-matching drafting view already uses. For example, with views numbered 1 and 2 it
        /// returns number 3; with only 2 present it returns 1, filling the gap.
        /// </summary>
        private string GetNextViewName()
        {
            var collector = new Autodesk.Revit.DB.FilteredElementCollector(commandData.Application.ActiveUIDocument.Document)
                            .OfClass(typeof(Autodesk.Revit.DB.ViewDrafting));
            string candidateName = string.Empty;
            List<string> existingNames = new List<string>();
            foreach (var element in collector)
            {
                if (element is ViewDrafting drafting)
                {
                    string name = drafting.Name;
                    // Any name containing the prefix anywhere is collected, not only names that
                    // start with it.
                    if (name.IndexOf(viewNamePrefix) != -1)
                    {
                        existingNames.Add(name);
                    }
                }
            }

            int index = 0;
            while (true)
            {
                candidateName = viewNamePrefix + StringResources.StringResources.GetString(1040) + (index + 1).ToString();
                // A zero CompareTo means the candidate is taken, so the loop tries the next
                // number; it always ends because the list of taken names is finite.
                if (existingNames.FindIndex(x => x.CompareTo(candidateName) == 0) == -1)
                {
                    break;
                }
                ++index;
            }

            return candidateName;
        }

        /// <summary>
        /// Collects drafting views whose name contains the prefix, in collector order; SelectView
        /// indexes this list with the dialog's selection.
        /// </summary>
        private List<ViewDrafting> GetMatchingViews()
        {
            var collector = new Autodesk.Revit.DB.FilteredElementCollector(commandData.Application.ActiveUIDocument.Document)
                                    .OfClass(typeof(Autodesk.Revit.DB.ViewDrafting));
            List<ViewDrafting> views = new List<ViewDrafting>();
            foreach (var element in collector)
            {
                if (element is ViewDrafting drafting && drafting.Name.IndexOf(viewNamePrefix) != -1)
                {
                    views.Add(drafting);
                }
            }
            return views;
        }

        /// <summary>
        /// Creates a drafting view named after the prefix itself rather than a numbered name,
        /// without showing a dialog. Returns false only when CreateViewDrafting fails and the
        /// transaction is rolled back.
        /// </summary>
        public bool CreateDraftingView(int size = 100)
        {
            string viewName = GetNextViewName();

            var views = GetMatchingViews();

            List<string> viewNames = new List<string>();
            foreach (var view in views)
            {
                viewNames.Add(view.Name);
            }
            // List.IndexOf tests for an exact name, so the suffix resource is appended only when a
            // view is already named exactly the prefix. The field itself changes, so later calls
            // on this instance use the longer prefix for both matching and naming.
            if (viewNames.IndexOf(viewNamePrefix) != -1)
            {
                viewNamePrefix = viewNamePrefix + StringResources.StringResources.GetString(9624);
            }

            // If the extended name is also taken, TrySetViewName leaves the view with the name
            // Revit gave it on creation.
            viewName = viewNamePrefix;
            Document document = commandData.Application.ActiveUIDocument.Document;
            Transaction transaction = new Transaction(document);
            transaction.Start(StringResources.StringResources.GetString(9582));

            ViewDrafting newView = null;
            if (!TopologySearch.LoopSearch.Common.CreateViewDrafting(document, size, out newView))
            {
                transaction.RollBack();

                return false;
            }

            TrySetViewName(newView, viewName);

            transaction.Commit();

            // As in SelectView, the switch and zoom follow Commit since the active view cannot
            // change inside a transaction.
            commandData.Application.ActiveUIDocument.ActiveView = newView;

            UIDocument uiDocument = commandData.Application.ActiveUIDocument;
            uiDocument.RefreshActiveView();

            UIView activeUIView = null;
            foreach (UIView uiView in uiDocument.GetOpenUIViews())
            {
                if (uiView.ViewId.Equals(uiDocument.ActiveView.Id))
                {
                    activeUIView = uiView;
                    break;
                }
            }

            if (activeUIView != null)
            {
                XYZ minPoint = new XYZ(-100, -100, -5);
                XYZ maxPoint = new XYZ(100, 100, 5);
                activeUIView.ZoomAndCenterRectangle(minPoint, maxPoint);
            }

            return true;
        }

    }
}
