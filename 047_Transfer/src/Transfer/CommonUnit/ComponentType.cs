/*
 * Holds a type string and a category string, can be copied from another instance, and compares two
 * instances field by field.
 */
namespace Transfer.CommonUnit
{
    public class ComponentType
    {
        public string m_Type;

        public string m_Category;

        public ComponentType(ComponentType componentType)
        {
            m_Type = componentType.m_Type;
            m_Category = componentType.m_Category;
        }

        public ComponentType(string type, string category)
        {
            m_Type = type;
            m_Category = category;
        }

        public bool IsEquals(ComponentType componentType)
        {
            // Both fields must match under culture-sensitive string.CompareTo; a null field on
            // this instance throws, while a null field on the argument just yields false.
            if (m_Type.CompareTo(componentType.m_Type) == 0)
            {
                return m_Category.CompareTo(componentType.m_Category) == 0;
            }
            return false;
        }
    }
}
