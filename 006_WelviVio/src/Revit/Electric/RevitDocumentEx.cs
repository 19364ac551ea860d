/*
 * Document extension methods for electrical work. One deletes each element of an ElementSet
 * through RevitDocumentExtension.DeleteElement and gathers every id those calls return. The other
 * builds an ElectricalSystem from the ids of an ElementSet's elements.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.Revit.Electric
{
    /// <summary>  
    /// 文档扩展方法   
    /// </summary>  
    public static class RevitDocumentEx
    {
        /// <summary>  
        /// 删除元素集合   
        /// </summary>  
        public static ICollection<ElementId> DeleteElement(this Document revitDocument, ElementSet elemSet)
        {
            ICollection<ElementId> collection = new List<ElementId>();
            foreach (Element iteElem in elemSet)
            {
                // Ids from each per-element delete are appended in iteration order. Duplicates are
                // not removed, so an id returned by more than one call appears more than once.
                foreach (ElementId itemId in RevitDocumentExtension.DeleteElement(revitDocument, iteElem))
                {
                    collection.Add(itemId);
                }
            }

            return collection;
        }

        /// <summary>
        /// 根据元素集合创建电气系统
        /// </summary>
        /// <param name="revitDocument"></param>
        /// <param name="elemSet"></param>
        /// <param name="elecSysType"></param>
        /// <returns></returns>
        public static ElectricalSystem CreateHyElectricalSystem(this Document revitDocument, ElementSet elemSet, ElectricalSystemType elecSysType)
        {
            ICollection<ElementId> collection = new List<ElementId>();
            foreach (Element iteElem in elemSet)
            {
                collection.Add(iteElem.Id);
            }
            // Ids follow the ElementSet's iteration order; an empty set passes an empty list to
            // ElectricalSystem.Create.
            return ElectricalSystem.Create(revitDocument, collection.ToList(), elecSysType);
        }
    }
}
