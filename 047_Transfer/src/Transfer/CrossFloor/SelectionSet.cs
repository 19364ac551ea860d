/*
 * Keeps named sets of Revit element ids, each with a checked flag per component type, and stores
 * them in an XML side file next to the model with the extension changed to .ssp.
 * SelectionSetManager derives the side-file path from the document path. When reading, it finds
 * the DocView node whose SetName equals the document path, then the ViewId node for the current
 * view, and lets each SelectionSet parse its own node. When writing, it reloads the file, replaces
 * this view's ViewId node with a fresh one holding every current set, and saves the file as
 * Hidden. Reading drops ids that no longer resolve in the document, and type states whose category
 * no longer occurs among the remaining elements.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using System.Xml;
using Transfer.CommonUnit;

namespace Transfer.CrossFloor
{
    /// <summary>
    /// One selection: a name, the element ids, and a checked flag per component type.
    /// </summary>
    public class SelectionSet
    {
        #region class filed
        private string m_strName;
        /// <summary>
        /// After ReadInfoFromFile this holds only ids that still resolve to elements in the
        /// document.
        /// </summary>
        private List<ElementId> m_aryElementsId;
        private List<TypeSelectedState> m_aryTypeState;

        public string SetName
        {
            get { return m_strName; }
            set { m_strName = value; }
        }
        public List<ElementId> SelectedElementIdList
        {
            get { return m_aryElementsId; }
            set { m_aryElementsId = value; }
        }
        public List<TypeSelectedState> TypeSelectedStateList
        {
            get { return m_aryTypeState; }
            set { m_aryTypeState = value; }
        }
        #endregion our fileds

        #region class operation
        public SelectionSet()
        {
            m_strName = "";
            m_aryElementsId = new List<ElementId>();
            m_aryTypeState = new List<TypeSelectedState>();
        }

        /// <summary>
        /// The lists are assigned by reference, so this set and other share the same id and
        /// type-state lists, and a change made through one shows in the other.
        /// </summary>
        public SelectionSet(SelectionSet other)
        {
            m_strName = "";
            m_aryElementsId = new List<ElementId>();
            m_aryTypeState = new List<TypeSelectedState>();
            m_strName = other.m_strName;
            m_aryElementsId = other.m_aryElementsId;
            m_aryTypeState = other.m_aryTypeState;
        }

        /// <summary>
        /// elementsIdList is stored as given, not copied; every type starts checked. For example,
        /// two types produce two states, both with TheChecked true.
        /// </summary>
        public SelectionSet(string setName, List<ElementId> elementsIdList, List<ComponentType> theTypeList)
        {
            m_strName = "";
            m_aryElementsId = new List<ElementId>();
            m_aryTypeState = new List<TypeSelectedState>();

            m_strName = setName;
            m_aryElementsId = elementsIdList;
            foreach(ComponentType cpt in theTypeList)
            {
                TypeSelectedState state = new TypeSelectedState();
                state.TheType = cpt;
                state.TheChecked = true;
                m_aryTypeState.Add(state);
            }
        }
        #endregion our operation

        #region read and write xml file
        /// <summary>
        /// Order matters here: ids are read first because HasElement collects the category names of
        /// elements that still exist, and type states are then kept only when their Category is in
        /// that list. If ids 100 and 200 are listed and only 100 exists, in category A, then only
        /// 100 and the states with Category A remain.
        /// </summary>
        public void ReadInfoFromFile(Autodesk.Revit.DB.Document doc, XmlElement setNode)
        {
            m_aryElementsId.Clear();
            m_aryTypeState.Clear();

            m_strName = setNode.GetAttribute("SetName");

            XmlElement eleIdNode = setNode.SelectSingleNode("SelectedIds") as XmlElement;
            List<string> categoryNameList = new List<string>();
            foreach (var eachNode in eleIdNode.ChildNodes)
            {
                // The Id attribute must be numeric text; Convert.ToInt32 throws otherwise, and
                // nothing here catches it.
                ElementId id = new ElementId(System.Convert.ToInt32((eachNode as XmlElement).GetAttribute("Id")));
                if (HasElement(doc, id, ref categoryNameList) == true)
                {
                    m_aryElementsId.Add(id);
                }
            }

            XmlElement typeSteteNode = setNode.SelectSingleNode("TypeSelState") as XmlElement;
            foreach (XmlNode node in typeSteteNode.ChildNodes)
            {
                XmlElement theNode = node as XmlElement;
                TypeSelectedState state = new TypeSelectedState();
                string theType = theNode.GetAttribute("Type");
                string theCategory = theNode.GetAttribute("Category");

                int index = categoryNameList.FindIndex(a => a.CompareTo(theCategory) == 0);
                if(index != -1)
                {
                    state.TheType = new ComponentType(theType, theCategory);
                    // Parses the "True"/"False" text that bool.ToString produced in
                    // WriteInfoToFile.
                    state.TheChecked = System.Convert.ToBoolean(theNode.GetAttribute("TheChecked"));
                    
                    m_aryTypeState.Add(state);
                }
            }
        }

        /// <summary>
        /// Returns true when id resolves in doc and, as a side effect, appends that element's
        /// category name unless it is already listed, so the list stays free of duplicates. Any
        /// exception is caught and reported as false, including an element whose Category is null.
        /// </summary>
        public bool HasElement(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId id, ref List<string> categoryNameList)
        {
            try
            {
                Element element = doc.GetElement(id);
                if (element != null)
                {
                    string theCategory = element.Category.Name;
                    int index = categoryNameList.FindIndex(a => a.CompareTo(theCategory) == 0);
                    if (index == -1)
                    {
                        categoryNameList.Add(theCategory);
                    }
                    return true;
                }
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The caller creates setNode; this fills it with the SetName attribute, a SelectedIds
        /// child holding one Id element per id, and a TypeSelState child holding one TypeElement
        /// per type state, which is the layout ReadInfoFromFile reads back.
        /// </summary>
        public void WriteInfoToFile(XmlDocument xmlDoc, ref XmlElement setNode)
        {
            setNode.SetAttribute("SetName", m_strName);

            XmlElement eleIdNode = xmlDoc.CreateElement("", "SelectedIds", "");
            setNode.AppendChild(eleIdNode);
            foreach (ElementId id in m_aryElementsId)
            {
                XmlElement addIdNode = xmlDoc.CreateElement("", "Id", "");
                // Written as the plain integer that ReadInfoFromFile converts back with
                // Convert.ToInt32.
                addIdNode.SetAttribute("Id", id.IntegerValue.ToString());
                eleIdNode.AppendChild(addIdNode);
            }

            XmlElement typeSteteNode = xmlDoc.CreateElement("", "TypeSelState", "");
            setNode.AppendChild(typeSteteNode);
            foreach (TypeSelectedState each in m_aryTypeState)
            {
                XmlElement childNode = xmlDoc.CreateElement("", "TypeElement", "");
                childNode.SetAttribute("Type", each.TheType.m_Type);
                childNode.SetAttribute("Category", each.TheType.m_Category);
                childNode.SetAttribute("TheChecked", each.TheChecked.ToString());

                typeSteteNode.AppendChild(childNode);
            }
        }
        #endregion read and write xml file

        #region public structure
        /// <summary>
        /// Pairs a component type with whether it is checked in the set.
        /// </summary>
        public class TypeSelectedState
        {
            private ComponentType m_theType;
            private bool m_bTheChecked;

            public ComponentType TheType
            {
                get { return m_theType; }
                set { m_theType = value; }
            }
            public bool TheChecked
            {
                get { return m_bTheChecked; }
                set { m_bTheChecked = value; }
            }

            public TypeSelectedState()
            { }

            public TypeSelectedState(TypeSelectedState other)
            {
                m_theType = other.m_theType;
                m_bTheChecked = other.m_bTheChecked;
            }

            public TypeSelectedState(ComponentType theType, bool theChecked)
            {
                m_theType = theType;
                m_bTheChecked = theChecked;
            }
        }
        #endregion public structure

    }

    /// <summary>
    /// Holds the selection sets for one document path and one view, plus the path of their side
    /// file.
    /// </summary>
    public class SelectionSetManager
    {
        #region class field
        private List<SelectionSet> m_aryAllSelectionSet;
        /// <summary>
        /// Also used as the SetName attribute that identifies this model's DocView node in the XML.
        /// </summary>
        private string m_strCurrDocPathName;
        private ElementId m_currViewId;
        /// <summary>
        /// Stays empty when the document path contains no dot.
        /// </summary>
        private string m_ProFilePathName;

        public List<SelectionSet> SelectionSetList
        {
            get { return m_aryAllSelectionSet; }
        }
        #endregion class field


        #region class operation
        /// <summary>
        /// Shares the other manager's set list by reference rather than copying it.
        /// </summary>
        public SelectionSetManager(SelectionSetManager other)
        {
            m_aryAllSelectionSet = new List<SelectionSet>();
            m_strCurrDocPathName = "";
            m_ProFilePathName = "";

            m_aryAllSelectionSet = other.m_aryAllSelectionSet;
            m_strCurrDocPathName = other.m_strCurrDocPathName;
            m_currViewId = other.m_currViewId;
            m_ProFilePathName = other.m_ProFilePathName;
        }

        public SelectionSetManager(string documentPathName, ElementId viewId)
        {
            m_aryAllSelectionSet = new List<SelectionSet>();
            m_strCurrDocPathName = "";
            m_ProFilePathName = "";

            SetDocumentPathName(documentPathName);
            m_currViewId = viewId;
        }

        /// <summary>
        /// True when nothing exists at the document path, as with a model that has never been saved
        /// and so has an empty path.
        /// </summary>
        public bool FileIsNotSaved()
        {
            bool bIsNotSave = true;
            if(System.IO.File.Exists(m_strCurrDocPathName) == true)
            {
                bIsNotSave = false;
            }
            return bIsNotSave;
        }

        public void SetDocumentPathName(string pathName)
        {
            m_strCurrDocPathName = pathName;
            SetProfilePathName();
        }

        /// <summary>
        /// For example, "model.rvt" becomes "model.ssp"; everything after the last dot is replaced.
        /// </summary>
        private void SetProfilePathName()
        {
            int index = m_strCurrDocPathName.LastIndexOf('.');
            if (index != -1)
            {
                m_ProFilePathName = m_strCurrDocPathName.Substring(0, index) + ".ssp";
            }
        }

        /// <summary>
        /// Eviction is first in, first out: with five sets held, the set at index 0 is removed, so
        /// a sixth add drops the earliest one.
        /// </summary>
        public void AddSelectionSet(SelectionSet selSet)
        {
            // 根据应用的需求，保存最多5个移动对象集合
            if (m_aryAllSelectionSet.Count == 5)
            {
                m_aryAllSelectionSet.RemoveAt(0);
            }
            m_aryAllSelectionSet.Add(selSet);
        }
        #endregion class operation

        #region read and write info to file
        /// <summary>
        /// Returns false when the file cannot be loaded, has no Dictionary root, or has no DocView
        /// for this path or no ViewId for this view. Matching sets are appended to the current
        /// list, which is not cleared first and gets no five-set cap here. Sets left with no
        /// existing elements are skipped. It returns true even when no set is added.
        /// </summary>
        public bool ReadInfoFromFile(Autodesk.Revit.DB.Document doc)
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(m_ProFilePathName);
            }
            catch (Exception)
            {
                return false;
            }

            XmlNode docDictNode = xmlDoc.SelectSingleNode("Dictionary");
            if(docDictNode == null)
            {
                return false;
            }
            XmlNodeList docViewList = docDictNode.ChildNodes;

            XmlNode currDocViewNode = null;
            foreach (XmlNode eachNode in docViewList)
            {
                if ((eachNode as XmlElement).GetAttribute("SetName").CompareTo(m_strCurrDocPathName) == 0)
                {
                    currDocViewNode = eachNode;
                    break;
                }
            }

            if (currDocViewNode == null)
            {
                return false;
            }

            XmlNodeList viewIdList = currDocViewNode.ChildNodes;
            XmlNode currViewNodeId = null;
            foreach (XmlNode eachNode in viewIdList)
            {
                // Every ViewId child must carry a numeric Id, because Convert.ToInt32 throws on
                // anything else.
                int viewId = System.Convert.ToInt32((eachNode as XmlElement).GetAttribute("Id"));
                if(m_currViewId.IntegerValue == viewId)
                {
                    currViewNodeId = eachNode;
                    break;
                }
            }

            if (currViewNodeId == null)
            {
                return false;
            }

            XmlNodeList selectionSetList = currViewNodeId.ChildNodes;
            foreach(XmlNode eachSetNode in selectionSetList)
            {
                SelectionSet selSet = new SelectionSet();
                selSet.ReadInfoFromFile(doc, eachSetNode as XmlElement);
                if(selSet.SelectedElementIdList.Count > 0)
                {
                    m_aryAllSelectionSet.Add(selSet);
                }
            }

            return true;
        }

        /// <summary>
        /// Entries for other documents and views are carried over. A file that exists but fails to
        /// load, or lacks a Dictionary root, makes this return without saving. Save failures are
        /// only shown in a message box.
        /// </summary>
        public void WriteInfoToFile()
        {
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement currDocViewNode = null;
            if (System.IO.File.Exists(m_ProFilePathName) == true)
            {
                try
                {
                    xmlDoc.Load(m_ProFilePathName);
                }
                catch (Exception)
                {
                    return;
                }

                XmlElement docViewNode = xmlDoc.SelectSingleNode("Dictionary") as XmlElement;
                if (docViewNode == null)
                {
                    return;
                }
                XmlNodeList docViewList = docViewNode.ChildNodes;

                // The loop does not stop at the first match: each DocView with this path has its
                // ViewId for this view removed, and currDocViewNode ends as the last such DocView.
                foreach (XmlNode eachNode in docViewList)
                {
                    XmlElement eachElement = eachNode as XmlElement;
                    if (eachElement != null && eachElement.GetAttribute("SetName").CompareTo(m_strCurrDocPathName) == 0)
                    {
                        currDocViewNode = eachElement;

                        XmlNodeList viewIdList = currDocViewNode.ChildNodes;
                        foreach (XmlNode eachSubNode in viewIdList)
                        {
                            int viewId = System.Convert.ToInt32((eachSubNode as XmlElement).GetAttribute("Id"));
                            if (m_currViewId.IntegerValue == viewId)
                            {
                                // Breaking right after the removal keeps the loop from continuing
                                // over a child list it has just changed.
                                currDocViewNode.RemoveChild(eachSubNode);
                                break;
                            }
                        }
                    }
                }

                if (currDocViewNode == null)
                {
                    currDocViewNode = xmlDoc.CreateElement("", "DocView", "");
                    currDocViewNode.SetAttribute("SetName", m_strCurrDocPathName);
                    docViewNode.AppendChild(currDocViewNode);
                }
            }
            else
            {
                // A new file starts with an XML declaration whose version and encoding are set
                // through its text, followed by the Dictionary root holding one DocView.
                XmlNode docNode = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
                docNode.InnerText += "version=\"1.0\" encoding=\"UTF-8\"";
                xmlDoc.AppendChild(docNode);

                XmlElement docViewDict = xmlDoc.CreateElement("", "Dictionary", "");
                currDocViewNode = xmlDoc.CreateElement("", "DocView", "");
                currDocViewNode.SetAttribute("SetName", m_strCurrDocPathName);
                docViewDict.AppendChild(currDocViewNode);
                xmlDoc.AppendChild(docViewDict);
            }

            // When an existing file has no DocView for this model, a new DocView was added above,
            // so currDocViewNode is never null here.
            XmlElement currViewNode = xmlDoc.CreateElement("", "ViewId", "");
            currViewNode.SetAttribute("Id", m_currViewId.IntegerValue.ToString());
            currDocViewNode.AppendChild(currViewNode);
            // Each set gets its own SelectionSet element, filled by SelectionSet.WriteInfoToFile.
            foreach (SelectionSet each in m_aryAllSelectionSet)
            {
                XmlElement selSetNode = xmlDoc.CreateElement("SelectionSet");
                each.WriteInfoToFile(xmlDoc, ref selSetNode);
                currViewNode.AppendChild(selSetNode);
            }

            try
            {
                if (System.IO.File.Exists(m_ProFilePathName))
                {
                    // The file is saved Hidden, so clear that flag first. Saving over a hidden
                    // file can fail, and then the catch below would only show the error.
                    System.IO.File.SetAttributes(m_ProFilePathName, System.IO.FileAttributes.Normal);
                }
                xmlDoc.Save(m_ProFilePathName);
                // After every successful save the file is marked Hidden again, which is why the
                // next save clears the flag first.
                System.IO.File.SetAttributes(m_ProFilePathName, System.IO.FileAttributes.Hidden);
            }
            catch (Exception exc)
            {
                string error = exc.Message;
                System.Windows.Forms.MessageBox.Show(error);
            }
        }
        #endregion our operation
    }
}
