/*
 * Pairs a generated detail view with the display name used for its label, both fixed at
 * construction.
 */
using System;
using Autodesk.Revit.DB;

namespace WelviVio.HVAC.Prefab.MachiningDrawing
{
    public class DetailViewData
    {        
        private String m_viewName;
        private View m_view;

        public DetailViewData(View view,String strName)
        {
            m_viewName = string.Empty;
            m_view = view;
            // The name may be null or empty, which makes AddViewDetailName skip the label.
            m_viewName = strName;
        }
        public View DetailView
        {
            get
            {
                return m_view;
            }
        }

        public String ViewName
        {
            get
            {
                return m_viewName;
            }
        }
    }
}
