/*
 * Stores lists of column-name pairs in one XML file under the product's working location, keyed by
 * a source name and a sheet index. Reading loads the file, finds the TableColumnMapping root, then
 * the ColumnMappingScheme child whose Name attribute matches the source name, then its SheetN
 * child, and appends each Item's ColumnA/ColumnB pair to the caller's scheme. Writing loads the
 * file or builds a fresh document with that root, replaces only the matching sheet element, and
 * saves the whole document back. Both public methods report load and save errors as false instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Runtime.CompilerServices;

namespace TableTools.Forms
{
    public class TableHeadColumnMappingStorage
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ReadColumnMappingInfo( ref HeadColumnMappingScheme scheme )
        {
            // A missing file means nothing has been stored yet, so false is returned and the
            // scheme is left untouched.
            string programData = GetProgramDataLocation();
            if( !File.Exists( programData ) )
                return false;
            XmlDocument doc = new XmlDocument();
            try
            {
                // A file that cannot be parsed is treated the same way as a missing one.
                doc.Load( programData );
            }
            catch( Exception ex )
            {
                ex.ToString();
                return false;
            }
            // A bare name in SelectSingleNode matches only direct children of the document, so the
            // root element itself must be named TableColumnMapping.
            XmlNode rootNode = doc.SelectSingleNode( "TableColumnMapping" );
            if( rootNode == null )
                return false;
            // The scheme's SourceName and SheetIndex select the entry, and items are appended to
            // whatever the scheme already holds, so a scheme that already has items ends up with
            // both sets.
            return InnerReadColumnMappingInfoSchemeWithRootNode( rootNode, ref scheme );
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool WriteColumnMappingInfo( HeadColumnMappingScheme scheme )
        {
            string programData = GetProgramDataLocation();
            XmlDocument doc = new XmlDocument();
            XmlElement rootNode = null;
            // With no file yet, the document gets an XML declaration first and then the empty
            // root, and the new scheme is added beneath it.
            if( !File.Exists( programData ) )
            {
                XmlNode theData = doc.CreateNode( XmlNodeType.XmlDeclaration, "", "" );
                theData.InnerText = "version=\"1.0\" encoding=\"UTF-8\"";
                doc.AppendChild( theData );
                rootNode = doc.CreateElement( "", "TableColumnMapping", "" );
                doc.AppendChild( rootNode );
            }
            else
            {
                try
                {
                    doc.Load( programData );
                }
                catch (Exception ex)
                {
                    ex.ToString();
                    return false;
                }
                // An existing file whose root has another name is left unchanged on disk, and
                // false is returned.
                rootNode = doc.SelectSingleNode( "TableColumnMapping" ) as XmlElement;
                if( rootNode == null )
                    return false;
            }

            // This only changes the document in memory; the file on disk changes only if the Save
            // below succeeds.
            InnerWriteColumnMappingInfoWithRootNode( doc, rootNode, scheme );
            try
            {
                doc.Save( programData );
                return true;
            }
            catch( Exception ex )
            {
                var str = ex.Message;
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool InnerReadColumnMappingInfoSchemeWithRootNode( XmlNode rootNode, ref HeadColumnMappingScheme scheme )
        {
            XmlNode schemeNode = InnerFindNodeWithSchemeName( rootNode, scheme.SourceName );
            if( schemeNode == null )
                return false;
            // SheetIndex 2, for example, gives the element name "Sheet2".
            string sheetIndexStr = "Sheet" + scheme.SheetIndex.ToString();
            XmlNode indexNode = schemeNode.SelectSingleNode( sheetIndexStr );
            if( indexNode == null )
                return false;
            // read
            foreach( var obNode in indexNode.ChildNodes )
            {
                // A non-element child such as a comment gives a null item, so GetAttribute throws
                // and the catch skips that node. A missing attribute comes back as an empty
                // string, so an Item without ColumnA yields the key "".
                XmlElement item = obNode as XmlElement;
                try
                {
                    string aName = item.GetAttribute( "ColumnA" );
                    string bName = item.GetAttribute( "ColumnB" );
                    scheme.AddMappingItem( new KeyValuePair<string, string>( aName, bName ) );
                }
                catch( Exception ex )
                {
                    ex.ToString();
                }
            }
            // Returns true even when the sheet element has no Item children and nothing was added.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InnerWriteColumnMappingInfoWithRootNode( XmlDocument doc, XmlNode rootNode, HeadColumnMappingScheme scheme )
        {
            // An existing scheme element for this source is kept, and only the element of this
            // sheet is replaced, so stored sheets of the same source survive.
            XmlNode schemeNode = InnerFindNodeWithSchemeName( rootNode, scheme.SourceName );
            if( schemeNode != null )
            {
                // Removing the old sheet element before appending the new one keeps one element
                // per sheet index. The rebuilt sheet moves to the end of the scheme's children.
                XmlNode oldSheetNode = schemeNode.SelectSingleNode( "Sheet" + scheme.SheetIndex.ToString() );
                if( oldSheetNode != null )
                    schemeNode.RemoveChild( oldSheetNode );
            }
            else
            {
                // This is the first write for this source name, so a scheme element carrying it as
                // Name is created under the root.
                schemeNode = doc.CreateElement( "", "ColumnMappingScheme", "" );
                ((XmlElement)schemeNode).SetAttribute( "Name", scheme.SourceName );
                rootNode.AppendChild( schemeNode );
            }

            XmlNode sheetIndexNode = doc.CreateElement( "", "Sheet" + scheme.SheetIndex.ToString(), "" );
            schemeNode.AppendChild( sheetIndexNode );
            // write
            foreach( var item in scheme.MappingInfo )
            {
                XmlElement mappingItem = doc.CreateElement( "Item" );
                mappingItem.SetAttribute( "ColumnA", item.Key );
                mappingItem.SetAttribute( "ColumnB", item.Value );
                sheetIndexNode.AppendChild( mappingItem );
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XmlNode InnerFindNodeWithSchemeName( XmlNode rootNode, string schemeName )
        {
            // A linear scan in which the first child whose Name equals schemeName under
            // string.CompareTo wins. Later elements with the same name are never reached, and
            // non-element children throw inside the try and are skipped.
            foreach( XmlNode obNode in rootNode.ChildNodes )
            {
                XmlElement item = obNode as XmlElement;
                try
                {
                    if( item.GetAttribute( "Name" ).CompareTo( schemeName ) == 0 )
                    {
                        return obNode;
                    }
                }
                catch( Exception ex )
                {
                    ex.ToString();
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetProgramDataLocation()
        {
            // The path is WorkingLocation with a backslash and the file name appended, so
            // WorkingLocation is expected not to end in a separator.
            return WelviVio.LIB.Product.WorkingLocation + @"\TableHeadColumnMapping.xml";
        }
    }

    /// <summary>
    /// Holds one source/sheet key plus its column pairs. The key is fixed at construction, and
    /// MappingInfo returns the live list, so changes made through it show up in the next write.
    /// </summary>
    public class HeadColumnMappingScheme
    {
        string m_SourceName;
        int m_SheetIndex;
        List<KeyValuePair<string, string>> m_MappingInfo;
        public string SourceName { [MethodImpl(MethodImplOptions.NoInlining)] get { return m_SourceName; } }
        public int SheetIndex { [MethodImpl(MethodImplOptions.NoInlining)] get { return m_SheetIndex; } }
        public List< KeyValuePair<string,string> > MappingInfo { [MethodImpl(MethodImplOptions.NoInlining)] get { return m_MappingInfo; } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private HeadColumnMappingScheme()
        {}

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HeadColumnMappingScheme( string sourceName, int sheetIndex )
        {
            m_MappingInfo = new List<KeyValuePair<string, string>>();
            m_SourceName = sourceName;
            m_SheetIndex = sheetIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddMappingItem( KeyValuePair<string,string> item )
        {
            m_MappingInfo.Add( item );
        }
    }
}
