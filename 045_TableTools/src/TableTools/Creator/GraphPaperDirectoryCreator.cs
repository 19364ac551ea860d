/*
 * Builds a table with one row per title block instance placed on the sheets of the active Revit
 * document. GetViewSheetList gathers every sheet and orders it by sheet number through
 * ViewSheetComparer. CreateTableBody then walks that list, fetches each sheet's title blocks and
 * turns each one into a row whose cells follow the order of the header keys. The constructor must
 * store the command data first, because getGraphs reads the active document through it.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using TableTools.DataDefine;

namespace TableTools.Creator
{
    public class GraphPaperDirectoryCreator : TableCreator
    {
        public GraphPaperDirectoryCreator(ExternalCommandData cmdData)
        {
            this.m_Revit = cmdData;
        }

        public static List<ViewSheet> GetViewSheetList(ExternalCommandData cmdData)
        {
            List<ViewSheet> viewSheetList = new List<ViewSheet>();
            FilteredElementCollector collector = new FilteredElementCollector(cmdData.Application.ActiveUIDocument.Document);

            foreach (Element el in collector.OfClass(typeof(ViewSheet)).ToElements())
            {
                if (el is ViewSheet viewSheet)
                {
                    viewSheetList.Add(viewSheet);
                }
            }

            // The order is a plain string comparison, not a numeric one, so "A10" sorts before
            // "A2". If the comparer throws for a sheet with no number, List.Sort reports it as an
            // InvalidOperationException.
            viewSheetList.Sort((viewSheet1, viewSheet2) => ViewSheetComparer.Compare(viewSheet1, viewSheet2));
            return viewSheetList;
        }

        public TableBody CreateTableBody(List<TableHeadCellKey> headerParameters, List<ViewSheet> viewSheetList)
        {
            List<TableBodyRow> rows = new List<TableBodyRow>();
            // An empty header gives null rather than an empty body, so callers must check for
            // null.
            if (headerParameters.Count == 0)
            {
                return null;
            }

            // The counter goes up once per title block and carries across sheets. For example, a
            // sheet with two title blocks takes numbers 1 and 2, the next sheet starts at 3, and
            // sheets with none use no number.
            int cnt = 1;
            foreach (ViewSheet v in viewSheetList)
            {
                if (v == null) { continue; }

                List<FamilyInstance> graphs = getGraphs(v);
                if (graphs.Count < 1)
                {
                    continue;
                }

                foreach (FamilyInstance f in graphs)
                {
                    TableBodyRow row = createTableBodyRow(cnt, f, headerParameters);
                    rows.Add(row);
                    cnt++;
                }
            }
            
            return new TableBody(rows);
        }

        private TableBodyRow createTableBodyRow(int index, FamilyInstance f, List<TableHeadCellKey> keys)
        {
            List<TableBodyCell> cells = new List<TableBodyCell>();
            foreach (TableHeadCellKey key in keys)
            {
                TableBodyCell cell;
                // The fallbacks below apply only when the instance has no parameter with this
                // key's name.
                Parameter param = f.GetParameter(key.KeyName);
                if (param == null)
                {
                    // Without a real parameter, TypeMark shows the running row number and Name
                    // shows the instance name. Any other key gets an empty cell, so every row
                    // keeps one cell per header key.
                    if(key.KeyName.CompareTo(Tables.TableDefine.TypeMark) == 0)
                    {
                        cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, index.ToString());
                    }
                    else if (key.KeyName.CompareTo(Tables.TableDefine.Name) == 0)
                    {
                        cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, f.Name);
                    }
                    else
                    {                        
                        cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, "");
                    }
                }
                else
                {
                    cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, param.AsString());
                }

                cells.Add(cell);                
            }

            return new TableBodyRow(cells);
        }
   
        private List<FamilyInstance> getGraphs(ViewSheet v)
        {
            // Passing the sheet's id limits the collector to elements in that sheet view, and the
            // filters keep only title block family instances.
            IList<Element> graphs = new FilteredElementCollector(m_Revit.Application.ActiveUIDocument.Document, v.Id)
                                        .OfClass(typeof(FamilyInstance))
                                        .OfCategory(BuiltInCategory.OST_TitleBlocks)
                                        .ToElements();
            var ret = new List<FamilyInstance>();
            foreach (Element el in graphs)
            {
                if (el is FamilyInstance f)
                {
                    ret.Add(f);
                }
            }

            return ret;
        }
    }


    public class ViewSheetComparer
	{
        private static string getViewSheetNumber(ViewSheet a)
		{
			Parameter parameter = a.get_Parameter(BuiltInParameter.SHEET_NUMBER);
            if(parameter == null)
			{
                throw new Exception(Tables.TableDefine.ExceptionMsgGraphsTableError);
			}
			return parameter.AsString();
		}
        public static int Compare(ViewSheet viewSheet1, ViewSheet viewSheet2)
		{
			string txt1 = getViewSheetNumber(viewSheet1);
			string txt2 = getViewSheetNumber(viewSheet2);
			return txt1.CompareTo(txt2);
		}
	}
}
