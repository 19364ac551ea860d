using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace VelbeNex.ElementSearchUtility.LinkDocumentSuite
{
    /// <summary> 按链接文档的变换给出附加的元素过滤器 </summary>
    public delegate ElementFilter CustomGetElementFilter(Transform inputTransform);

    /// <summary> 在一个文档中按给定的过滤对象收集元素 </summary>
    internal delegate IList<Element> CollectElementsCallback(Document inputDocument, object inputObj);
}
