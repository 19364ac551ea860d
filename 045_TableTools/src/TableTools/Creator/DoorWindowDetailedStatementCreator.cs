/*
 * Builds the body of a door and window statement from the active Revit document. Door instances,
 * then window instances, are grouped by family type, and within each type by level, with levels
 * kept in elevation order and counted. CreateRows turns every type-and-level pair into one row
 * whose cells follow the order of the requested header keys. Each cell is filled from the family,
 * the type, the level entry or a type parameter. TypeIdFilter and LevelNameFilter hold the value
 * that the List.FindIndex predicates compare against.
 */
using System;
using System.Collections.Generic;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using TableTools.DataDefine;
using TableTools.Utilities;
using Geometry = NorvaDor.Geometry;

namespace TableTools.Creator
{
    /// <summary>
    /// Keeps the command data so every method can reach the active document.
    /// </summary>
    public class DoorWindowDetailedStatementCreator : TableCreator
    {
        public DoorWindowDetailedStatementCreator(ExternalCommandData cmdData)
        {
            this.m_Revit = cmdData;
        }

        /// <summary>
        /// Doors come before windows in the body. Within each category, groups follow the order in
        /// which the collector first met an instance of each type.
        /// </summary>
        public TableBody CreateTableBody(List<TableHeadCellKey> headerParameters)
        {
            List<TableBodyRow> rows = new List<TableBodyRow>();
            List<TypeGroup> doorGroups = this.CollectTypeGroups(BuiltInCategory.OST_Doors);
            // Advances once per type group and carries on from the doors into the windows.
            int number = 1;
            foreach (TypeGroup doorGroup in doorGroups)
            {
                List<TableBodyRow> doorRows = this.CreateRows(number, doorGroup, headerParameters);
                rows.AddRange(doorRows);
                number++;
            }
            List<TypeGroup> windowGroups = this.CollectTypeGroups(BuiltInCategory.OST_Windows);
            foreach (TypeGroup windowGroup in windowGroups)
            {
                List<TableBodyRow> windowRows = this.CreateRows(number, windowGroup, headerParameters);
                rows.AddRange(windowRows);
                number++;
            }
            return new TableBody(rows);
        }

        /// <summary>
        /// Returns one TypeGroup per distinct family type in the category, each with its level
        /// list. Example: three doors of one type, two on a level at elevation 0 and one on a level
        /// at 3, give one group with entries (level at 0, count 2) and (level at 3, count 1).
        /// </summary>
        private List<TypeGroup> CollectTypeGroups(BuiltInCategory category)
        {
            List<TypeGroup> typeGroups = new List<TypeGroup>();
            Document document = this.m_Revit.Application.ActiveUIDocument.Document;
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(document);
            FilteredElementCollector filteredElementCollector2 = filteredElementCollector.OfCategory(category);
            // The collector is not limited to instances, so it also yields the category's element
            // types; the FamilyInstance cast skips those, and only placed instances are counted.
            foreach (Element element in filteredElementCollector2)
            {
                // A new filter is made for each element; MatchesTypeId reads its targetTypeId
                // inside FindIndex.
                TypeIdFilter typeIdFilter = new TypeIdFilter();
                FamilyInstance familyInstance = element as FamilyInstance;
                if (familyInstance != null)
                {
                    typeIdFilter.targetTypeId = familyInstance.GetTypeId();
                    string name = familyInstance.GetHYLevel().Name;
                    double elevation = familyInstance.GetHYLevel().Elevation;
                    // Types are compared by their integer id value, not by ElementId reference.
                    int groupIndex = typeGroups.FindIndex(typeIdFilter.MatchesTypeId);
                    if (groupIndex >= 0)
                    {
                        typeGroups[groupIndex].AddLevel(name, elevation);
                    }
                    else
                    {
                        TypeGroup item = new TypeGroup
                        {
                            TypeId = typeIdFilter.targetTypeId,
                            Levels = new List<LevelEntry>()
                        };
                        item.AddLevel(name, elevation);
                        typeGroups.Add(item);
                    }
                }
            }
            return typeGroups;
        }

        /// <summary>
        /// Emits one row for each level entry of the group, so a type placed on three levels yields
        /// three rows. If the type id no longer resolves to a FamilySymbol, no rows are produced.
        /// </summary>
        private List<TableBodyRow> CreateRows(int index, TypeGroup typeGroup, List<TableHeadCellKey> headerParameters)
        {
            Document document = this.m_Revit.Application.ActiveUIDocument.Document;
            List<TableBodyRow> rows = new List<TableBodyRow>();
            for (int i = 0; i < typeGroup.Levels.Count; i++)
            {
                FamilySymbol familySymbol = RevitVersionFuncs.GetElement(document, typeGroup.TypeId) as FamilySymbol;
                if (familySymbol != null)
                {
                    List<TableBodyCell> cells = new List<TableBodyCell>();
                    // Adds one cell per header key, in header order, so every row lines up with
                    // the header. Known key names select the family name, the type name, the
                    // instance count on this level, a fixed text or the level name. Any other key
                    // is read as a parameter of the type.
                    foreach (TableHeadCellKey tableHeadCellKey in headerParameters)
                    {
                        string s = tableHeadCellKey.KeyName;
                        TableBodyCell cell = null;
                        if (s.CompareTo(StringResources.StringResources.DIS4yb8Uth(1828)) == 0)
                        {
                            string name = familySymbol.Family.Name;
                            cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, name);
                            cells.Add(cell);
                        }
                        else if (s.CompareTo(StringResources.StringResources.DIS4yb8Uth(1844)) == 0)
                        {
                            string typeName = familySymbol.Name;
                            cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, typeName);
                            cells.Add(cell);
                        }
                        else if (s.CompareTo(StringResources.StringResources.DIS4yb8Uth(1876)) == 0)
                        {
                            cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, typeGroup.Levels[i].Count.ToString());
                            cells.Add(cell);
                        }
                        else if (s.CompareTo(StringResources.StringResources.DIS4yb8Uth(1884)) == 0)
                        {
                            cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, StringResources.StringResources.DIS4yb8Uth(10276));
                            cells.Add(cell);
                        }
                        else if (s.CompareTo(StringResources.StringResources.DIS4yb8Uth(1868)) == 0)
                        {
                            cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, typeGroup.Levels[i].LevelName);
                            cells.Add(cell);
                        }
                        else
                        {
                            // This one header key is looked up under a different parameter name.
                            if (s.CompareTo(StringResources.StringResources.DIS4yb8Uth(1836)) == 0)
                            {
                                s = StringResources.StringResources.DIS4yb8Uth(9022);
                            }
                            Parameter parameter = familySymbol.GetParameter(s);
                            // A missing or unset parameter still adds an empty cell, which keeps
                            // the column positions intact.
                            if (parameter == null || !parameter.HasValue)
                            {
                                cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, "");
                                cells.Add(cell);
                            }
                            else
                            {
                                string text = null;
                                StorageType storageType = parameter.StorageType;
                                // Doubles go through feetToMM and are formatted with a resource
                                // format string. Integers also go through feetToMM, with default
                                // formatting. Strings and element ids are used as text, and any
                                // other storage type leaves text null.
                                if (storageType != StorageType.Double)
                                {
                                    if (storageType != StorageType.Integer)
                                    {
                                        if (storageType != StorageType.String)
                                        {
                                            if (storageType == StorageType.ElementId)
                                            {
                                                text = parameter.AsElementId().IntegerValue.ToString();
                                            }
                                        }
                                        else
                                        {
                                            text = parameter.AsString();
                                        }
                                    }
                                    else
                                    {
                                        text = AssistFunc.feetToMM((double)parameter.AsInteger()).ToString();
                                    }
                                }
                                else
                                {
                                    text = AssistFunc.feetToMM(parameter.AsDouble()).ToString(StringResources.StringResources.DIS4yb8Uth(10282));
                                }
                                // A null text, from an unhandled storage type or a null string
                                // value, gives an empty cell rather than a skipped one.
                                if (text != null)
                                {
                                    cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, text);
                                }
                                else
                                {
                                    cell = new TableBodyCell(TableBodyCell._tagDataType._DT_TEXT, "");
                                }
                                cells.Add(cell);
                            }
                        }
                    }
                    TableBodyRow item = new TableBodyRow(cells);
                    rows.Add(item);
                }
            }
            return rows;
        }

        /// <summary>
        /// Counts the instances of one type on one level; Elevation is used only to keep the level
        /// list ordered.
        /// </summary>
        private class LevelEntry
        {
            public void Increment()
            {
                this.Count++;
            }

            public string LevelName;

            public double Elevation;

            public int Count;
        }

        /// <summary>
        /// Levels stays sorted by ascending elevation as long as entries are added only through
        /// AddLevel.
        /// </summary>
        private class TypeGroup
        {
            private int FindLevelIndex(string levelName)
            {
                LevelNameFilter levelNameFilter = new LevelNameFilter();
                levelNameFilter.levelName = levelName;
                return this.Levels.FindIndex(levelNameFilter.MatchesLevelName);
            }

            /// <summary>
            /// Matches by level name first, so an existing name only has its count raised, even if
            /// the elevation differs. A new name is inserted before the first entry whose elevation
            /// is greater per Geometry.LessThan, or appended at the end. Example: with entries at 0
            /// and 6, a new level at 3 fails the test at index 0, passes at index 1, and is
            /// inserted at 1.
            /// </summary>
            public void AddLevel(string levelName, double elevation)
            {
                if (this.Levels.Count < 1)
                {
                    LevelEntry item = new LevelEntry
                    {
                        LevelName = levelName,
                        Elevation = elevation,
                        Count = 1
                    };
                    this.Levels.Add(item);
                    return;
                }
                int levelIndex = this.FindLevelIndex(levelName);
                if (levelIndex >= 0)
                {
                    this.Levels[levelIndex].Increment();
                    return;
                }
                for (int i = 0; i < this.Levels.Count; i++)
                {
                    if (Geometry.LessThan(elevation, this.Levels[i].Elevation))
                    {
                        LevelEntry item2 = new LevelEntry
                        {
                            LevelName = levelName,
                            Elevation = elevation,
                            Count = 1
                        };
                        this.Levels.Insert(i, item2);
                        return;
                    }
                }
                LevelEntry item3 = new LevelEntry
                {
                    LevelName = levelName,
                    Elevation = elevation,
                    Count = 1
                };
                this.Levels.Add(item3);
            }

            public ElementId TypeId;

            public List<LevelEntry> Levels;

            private sealed class LevelNameFilter
            {
                /// <summary>
                /// Name match through string.CompareTo equal to zero, which compares using the
                /// current culture.
                /// </summary>
                public bool MatchesLevelName(LevelEntry entry) => entry.LevelName.CompareTo(this.levelName) == 0;

                public string levelName;
            }
        }

        /// <summary>
        /// Holds the type id that MatchesTypeId compares when List.FindIndex searches the type
        /// groups.
        /// </summary>
        private sealed class TypeIdFilter
        {
            public bool MatchesTypeId(TypeGroup typeGroup) => typeGroup.TypeId.IntegerValue == this.targetTypeId.IntegerValue;

            public ElementId targetTypeId;
        }
    }
}
