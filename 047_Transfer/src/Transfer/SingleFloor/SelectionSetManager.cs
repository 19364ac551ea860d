/*
 * Saves and restores named selections of Revit elements in an XML file beside the model, grouped
 * by model path and then by view id. SelectionSetManager holds the sets for one model path and one
 * view. AddSelectionSet keeps the newest five. WriteInfoToFile replaces that view's block in the
 * file, and ReadInfoFromFile appends the sets stored for the same path and view. Each SelectionSet
 * writes its own name, element ids and per-type check states, and on reading keeps only ids that
 * still resolve in the open document and type states whose category one of those elements has.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Transfer.CommonUnit;

namespace Transfer.SingleFloor
{
    /// <summary>
    /// A named group of element ids plus a checked flag per component type; the lists it holds can
    /// be shared with the code that created or copied it.
    /// </summary>
    public class SelectionSet
    {

        /// <summary>
        /// Pairs a component type with whether it is checked; the copy constructor copies both
        /// fields from the other instance.
        /// </summary>
        public class TypeSelectedState
        {
            ComponentType _TheType;
            bool _TheChecked;
        public ComponentType TheType { get => _TheType; set => _TheType = value; }
        public bool TheChecked { get => _TheChecked; set => _TheChecked = value; }

            public TypeSelectedState()
            {
            }

            public TypeSelectedState(TypeSelectedState other)
            {
                _TheType = other._TheType;
                _TheChecked = other._TheChecked;
            }

            public TypeSelectedState(ComponentType theType, bool theChecked)
            {
                _TheType = theType;
                _TheChecked = theChecked;
            }
        }

        string _SetName;
        List<ElementId> _SelectedElementIdList;
        List<TypeSelectedState> _TypeSelectedStateList;

        public string SetName { get => _SetName; set => _SetName = value; }
        public List<ElementId> SelectedElementIdList { get => _SelectedElementIdList; set => _SelectedElementIdList = value; }
        public List<TypeSelectedState> TypeSelectedStateList { get => _TypeSelectedStateList; set => _TypeSelectedStateList = value; }

        public SelectionSet()
        {
            _SetName = "";
            _SelectedElementIdList = new List<ElementId>();
            _TypeSelectedStateList = new List<TypeSelectedState>();
        }

        /// <summary>
        /// Copies the name and takes the other set's two list references, so ids added or removed
        /// through either set show up in both; the empty lists created first are replaced.
        /// </summary>
        public SelectionSet(SelectionSet other)
        {
            _SetName = "";
            _SelectedElementIdList = new List<ElementId>();
            _TypeSelectedStateList = new List<TypeSelectedState>();

            _SetName = other._SetName;
            _SelectedElementIdList = other._SelectedElementIdList;
            _TypeSelectedStateList = other._TypeSelectedStateList;
        }

        /// <summary>
        /// Keeps the given id list itself and starts every given type as checked; three types yield
        /// three states, all true.
        /// </summary>
        public SelectionSet(string setName, List<ElementId> elementsIdList, List<ComponentType> theTypeList)
        {
            _SetName = "";
            _SelectedElementIdList = new List<ElementId>();
            _TypeSelectedStateList = new List<TypeSelectedState>();

            _SetName = setName;
            _SelectedElementIdList = elementsIdList;
            foreach (ComponentType elementType in theTypeList)
            {
                TypeSelectedState tTypeSelectedState = new TypeSelectedState();
                tTypeSelectedState.TheType = elementType;
                tTypeSelectedState.TheChecked = true;
                _TypeSelectedStateList.Add(tTypeSelectedState);
            }
        }

        /// <summary>
        /// Rebuilds this set from one set element in the layout WriteInfoToFile produces; existing
        /// ids and states are cleared first, so on a filled set it replaces rather than merges.
        /// </summary>
        public void ReadInfoFromFile(Document doc, XmlElement setNode)
        {
            _SelectedElementIdList.Clear();
            _TypeSelectedStateList.Clear();

            _SetName = setNode.GetAttribute("SetName");

            XmlElement elementIdListNodes = setNode.SelectSingleNode("ElementIdList") as XmlElement;

            // Filled by HasElement with the distinct category names of the stored ids that still
            // exist, then used below to filter the type states.
            List<string> categoryNameList = new List<string>();
            foreach (XmlNode xmlNode in elementIdListNodes.ChildNodes)
            {
                ElementId id =
                new ElementId(Convert.ToInt32((xmlNode as XmlElement).GetAttribute("ElementId")));
                // Ids no longer found in the model are skipped; the check also records the
                // element's category in categoryNameList.
                if (HasElement(doc, id, ref categoryNameList))
                {
                    _SelectedElementIdList.Add(id);
                }
            }

            XmlElement typeSelectedStateListNodes = setNode.SelectSingleNode("TypeSelectedStateList") as XmlElement;
            foreach (XmlNode xmlNode in typeSelectedStateListNodes.ChildNodes)
            {
                string categoryName;


                XmlElement selectedStateNode = xmlNode as XmlElement;
                TypeSelectedState theState = new TypeSelectedState();

                string elementTypeName = selectedStateNode.GetAttribute("TheType");
                categoryName = selectedStateNode.GetAttribute("TheCategory");

                // Keeps a stored type state only if some surviving element has its category.
                // Example: id 101 in Walls plus a deleted id 202 give categoryNameList ["Walls"],
                // so a state with TheCategory "Floors" is dropped and one with "Walls" is kept.
                if (categoryNameList.FindIndex(a => a.CompareTo(categoryName) == 0) != -1)
                {
                    theState.TheType = new ComponentType(elementTypeName, categoryName);
                    // Parses the "True"/"False" text that WriteInfoToFile writes with
                    // bool.ToString.
                    theState.TheChecked = Convert.ToBoolean(selectedStateNode.GetAttribute("TheChecked"));
                    _TypeSelectedStateList.Add(theState);
                }
            }
        }

        /// <summary>
        /// Returns whether the id resolves to an element in doc and, if so, adds its category name
        /// unless an equal name is already listed, so the list holds no duplicates.
        /// </summary>
        public bool HasElement(Document doc, ElementId id, ref List<string> categoryNameList)
        {
            try
            {
                Element e = doc.GetElement(id);

                if (e != null)
                {
                    string categoryName = e.Category.Name;
                    if (categoryNameList.FindIndex(a => a.CompareTo(categoryName) == 0) == -1)
                    {
                        categoryNameList.Add(categoryName);
                    }
                    return true;
                }
                else return false;
            }
            catch (Exception)
            {
                // Any exception from the lookup, including the one raised when the element's
                // Category is null, makes the id count as missing.
                return false;
            }
        }

        /// <summary>
        /// Writes what ReadInfoFromFile expects: a SetName attribute, an ElementIdList of ElementId
        /// children holding the integer id, and a TypeSelectedStateList of TheSelectedState
        /// children with type, category and check flag. setNode must come from xmlDoc.
        /// </summary>
        public void WriteInfoToFile(XmlDocument xmlDoc, ref XmlElement setNode)
        {
            setNode.SetAttribute("SetName", _SetName);

            XmlElement elementIdListNodes = xmlDoc.CreateElement("", "ElementIdList", "");
            setNode.AppendChild(elementIdListNodes);

            foreach (ElementId id in _SelectedElementIdList)
            {
                XmlElement selectedStateNode = xmlDoc.CreateElement("", "ElementId", "");
                selectedStateNode.SetAttribute("ElementId", id.IntegerValue.ToString());
                elementIdListNodes.AppendChild(selectedStateNode);
            }

            XmlElement typeSelectedStateListNodes = xmlDoc.CreateElement("", "TypeSelectedStateList", "");
            setNode.AppendChild(typeSelectedStateListNodes);

            foreach (TypeSelectedState selectedState in _TypeSelectedStateList)
            {
                XmlElement selectedStateNode = xmlDoc.CreateElement("", "TheSelectedState", "");
                selectedStateNode.SetAttribute("TheType", selectedState.TheType.m_Type);
                selectedStateNode.SetAttribute("TheCategory", selectedState.TheType.m_Category);
                selectedStateNode.SetAttribute("TheChecked", selectedState.TheChecked.ToString());
                typeSelectedStateListNodes.AppendChild(selectedStateNode);
            }
        }
    }

    /// <summary>
    /// Keeps the selection sets of one model path and one view and stores them in a hidden XML file
    /// named after the model path.
    /// </summary>
    public class SelectionSetManager
    {
        List<SelectionSet> _SelectionSetList;
        string _DocumentPathName;
        ElementId _ViewId;
        /// <summary>
        /// Derived from _DocumentPathName by AdjustFilePathName; stays empty until a path
        /// containing a dot is set.
        /// </summary>
        string _FilePathName;

        public List<SelectionSet> SelectionSetList => _SelectionSetList;

        /// <summary>
        /// Copies field values; the set list is shared with the other manager, so sets added
        /// through either appear in both.
        /// </summary>
        public SelectionSetManager(SelectionSetManager other)
        {
            _SelectionSetList = new List<SelectionSet>();
            _DocumentPathName = "";
            _FilePathName = "";

            _SelectionSetList = other._SelectionSetList;
            _DocumentPathName = other._DocumentPathName;
            _ViewId = other._ViewId;
            _FilePathName = other._FilePathName;
        }

        public SelectionSetManager(string documentPathName, ElementId viewId)
        {
            _SelectionSetList = new List<SelectionSet>();
            _DocumentPathName = "";
            _FilePathName = "";

            SetDocumentPathName(documentPathName);
            _ViewId = viewId;
        }

        /// <summary>
        /// True when no file exists at the stored model path, such as when that path is empty.
        /// </summary>
        public bool FileIsNotSaved()
        {
            if (System.IO.File.Exists(_DocumentPathName))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public void SetDocumentPathName(string pathName)
        {
            _DocumentPathName = pathName;
            AdjustFilePathName();
        }

        /// <summary>
        /// Replaces everything from the last dot on with ".htrans", so "Tower.rvt" becomes
        /// "Tower.htrans"; a path without a dot leaves _FilePathName unchanged.
        /// </summary>
        void AdjustFilePathName()
        {
            int pos = _DocumentPathName.LastIndexOf('.');

            if (pos != -1)
            {
                _FilePathName = _DocumentPathName.Substring(0, pos) + ".htrans";
            }
        }

        /// <summary>
        /// When exactly five sets are held, the first (oldest) is removed before appending, so a
        /// sixth addition evicts the earliest.
        /// </summary>
        public void AddSelectionSet(SelectionSet selSet)
        {
            if (_SelectionSetList.Count == 5)
            {
                _SelectionSetList.RemoveAt(0);
            }
            _SelectionSetList.Add(selSet);
        }

        /// <summary>
        /// Appends the sets stored for this model path and view without clearing the list. Returns
        /// false when the file cannot be loaded, lacks the RevitHousePro root, or has no block for
        /// this path or view; otherwise true, even if no set survived.
        /// </summary>
        public bool ReadInfoFromFile(Document doc)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // Stops the parser from resolving external resources, such as DTDs, that the file
            // refers to.
            xmlDoc.XmlResolver = null;

            try
            {
                xmlDoc.Load(_FilePathName);
            }
            catch (Exception)
            {
                return false;
            }

            XmlNode rootNode = xmlDoc.SelectSingleNode("RevitHousePro");
            if (rootNode == null)
            {
                return false;
            }
            XmlNodeList l1 = rootNode.ChildNodes;

            XmlNode fileNode = null;
            foreach (XmlNode node in l1)
            {
                // Takes the first document block whose DocumentPathName compares equal to the
                // model path under a case-sensitive culture comparison.
                if ((node as XmlElement).GetAttribute("DocumentPathName").CompareTo(_DocumentPathName) == 0)
                {
                    fileNode = node;
                    break;
                }
            }

            if (fileNode == null)
            {
                return false;
            }
            XmlNodeList l2 = fileNode.ChildNodes;

            XmlNode selectionSetsNode = null;
            foreach (XmlNode node in l2)
            {
                // Each child of the document block is a view block whose ViewId is compared with
                // this view's integer id.
                int id = Convert.ToInt32((node as XmlElement).GetAttribute("ViewId"));
                if (_ViewId.IntegerValue == id)
                {
                    selectionSetsNode = node;
                    break;
                }
            }

            if (selectionSetsNode == null)
            {
                return false;
            }

            foreach (XmlNode setNode in selectionSetsNode.ChildNodes)
            {
                SelectionSet tSelectionSet = new SelectionSet();
                tSelectionSet.ReadInfoFromFile(doc, setNode as XmlElement);
                // Sets whose elements were all deleted from the model are dropped rather than
                // restored empty.
                if (tSelectionSet.SelectedElementIdList.Count > 0)
                {
                    _SelectionSetList.Add(tSelectionSet);
                }
            }

            return true;
        }

        /// <summary>
        /// Replaces this view's block with the current sets while keeping blocks for other models
        /// and views. If no file exists, a new one is built with a declaration and a RevitHousePro
        /// root.
        /// </summary>
        public void WriteInfoToFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            XmlElement selectionSetsNode = null;

            if (System.IO.File.Exists(_FilePathName))
            {
                try
                {
                    xmlDoc.Load(_FilePathName);
                }
                catch (Exception)
                {
                    // If the existing file cannot be parsed, or the root below is missing, nothing
                    // is written and the file stays as it was.
                    return;
                }

                XmlElement rootNode = xmlDoc.SelectSingleNode("RevitHousePro") as XmlElement;
                if (rootNode == null)
                {
                    return;
                }
                // The loop does not stop at the first match, so every block for this path loses
                // its first view block for this view, and the last such block receives the new
                // one.
                foreach (XmlNode xmlNode in rootNode.ChildNodes)
                {
                    XmlElement node = xmlNode as XmlElement;
                    if (node != null && node.GetAttribute("DocumentPathName").CompareTo(_DocumentPathName) == 0)
                    {
                        selectionSetsNode = node;
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            int id = Convert.ToInt32((child as XmlElement).GetAttribute("ViewId"));
                            if (_ViewId.IntegerValue == id)
                            {
                                node.RemoveChild(child);
                                break;
                            }
                        }
                    }
                }

                // No block exists for this model path yet, so one is added under the existing
                // root.
                if (selectionSetsNode == null)
                {
                    selectionSetsNode = xmlDoc.CreateElement("", "SelectionSets", "");
                    selectionSetsNode.SetAttribute("DocumentPathName", _DocumentPathName);
                    rootNode.AppendChild(selectionSetsNode);
                }
            }
            else
            {
                // Builds the XML declaration by appending version and encoding to the node's text.
                XmlNode declNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                declNode.InnerText += " version=\"1.0\" encoding=\"utf-8\"";
                xmlDoc.AppendChild(declNode);
                XmlElement rootNode = xmlDoc.CreateElement("", "RevitHousePro", "");
                selectionSetsNode = xmlDoc.CreateElement("", "SelectionSets", "");
                selectionSetsNode.SetAttribute("DocumentPathName", _DocumentPathName);
                rootNode.AppendChild(selectionSetsNode);
                xmlDoc.AppendChild(rootNode);
            }

            // The view block is a SelectionSet element carrying ViewId. Each set is nested in it
            // as another SelectionSet element in list order, which is the order ReadInfoFromFile
            // restores.
            XmlElement setNode = xmlDoc.CreateElement("", "SelectionSet", "");
            setNode.SetAttribute("ViewId", _ViewId.IntegerValue.ToString());
            selectionSetsNode.AppendChild(setNode);

            foreach (SelectionSet tSelectionSet in _SelectionSetList)
            {
                XmlElement _SetNode = xmlDoc.CreateElement("SelectionSet");
                tSelectionSet.WriteInfoToFile(xmlDoc, ref _SetNode);
                setNode.AppendChild(_SetNode);
            }

            try
            {
                if (System.IO.File.Exists(_FilePathName))
                {
                    // The file is kept hidden: its attributes are reset to Normal before saving
                    // over it, and Hidden is set again after the save.
                    System.IO.File.SetAttributes(_FilePathName, FileAttributes.Normal);
                }
                xmlDoc.Save(_FilePathName);
                System.IO.File.SetAttributes(_FilePathName, FileAttributes.Hidden);
            }
            catch (Exception ex)
            {
                // Failures while saving or setting attributes are shown in a message box and
                // otherwise ignored.
                string str = ex.Message;
                MessageBox.Show(str);
            }
        }
    }
}
