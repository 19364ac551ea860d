/*
 * Builds a reflection summary of one type for XML mapping. The constructor reads the type's
 * XmlClassAttribute and, only when it is present, sorts the readable properties into two
 * collections. Single-argument generics that implement IEnumerable of that argument go to the
 * enumerable list, and non-generic properties carrying XmlPropertyAttribute go to the dictionary.
 * The getters hand out the live collections, so callers see and can change the scan result, while
 * the setters replace them wholesale.
 */
using ZalreNor.XmlUtility;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace XmlBinding
{
    class XmlTypeDescriptor
    {
        /// <summary>
        /// XML映射类的类型
        /// </summary>
        Type targetType;
    
        /// <summary>
        /// 类的属性信息
        /// </summary>
        XmlClassAttribute classAttribute;
    
        /// <summary>
        /// 属性映射关系集合：key:属性名;value:XmlPropertyAttribute 对象
        /// </summary>
        Dictionary<PropertyInfo, XmlPropertyAttribute> propertyAttributes = new Dictionary<PropertyInfo, XmlPropertyAttribute>();
    
        /// <summary>
        /// IEnumerable 类型的属性集合
        /// </summary>
        List<PropertyInfo> enumerableProperties = new List<PropertyInfo>();

        /// <summary>
        /// XML映射类的类型
        /// </summary>
        internal Type GetTargetType()
        {
            return targetType;
        }

        internal void SetTargetType(Type value)
        {
            targetType = value;
        }
       
        /// <summary>
        /// 属性映射关系集合：key:属性名;value:XmlPropertyAttribute 对象
        /// </summary>
        internal Dictionary<PropertyInfo, XmlPropertyAttribute> GetPropertyAttributes()
        {
            return propertyAttributes;
        }

        internal void SetPropertyAttributes(Dictionary<PropertyInfo, XmlPropertyAttribute> value)
        {
            propertyAttributes = value;
        }

        /// <summary>
        /// IEnumerable 类型的属性集合
        /// </summary>
        internal List<PropertyInfo> GetEnumerableProperties()
        {
            return enumerableProperties;
        }

        internal void SetEnumerableProperties(List<PropertyInfo> value)
        {
            enumerableProperties = value;
        }

        /// <summary>
        /// 类的属性信息
        /// </summary>
        internal XmlClassAttribute GetClassAttribute()
        {
            return classAttribute;
        }

        internal void SetClassAttribute(XmlClassAttribute value)
        {
            classAttribute = value;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="inputType"></param>
        internal XmlTypeDescriptor(Type inputType)
        {
            SetTargetType(inputType);
    
            // Fresh collections are installed before the scan adds to them, so this descriptor
            // shares none with another instance.
            SetPropertyAttributes(new Dictionary<PropertyInfo, XmlPropertyAttribute>());
            SetEnumerableProperties(new List<PropertyInfo>());
    
            //获取类的特性缓存对象
            SetClassAttribute(GetTargetType().GetCustomAttribute(typeof(XmlClassAttribute)) as XmlClassAttribute);
    
            //处理属性
            if (GetClassAttribute() != null)
            {
                // Without XmlClassAttribute the loop never runs and both collections stay empty.
                // iType is the open IEnumerable<> definition, closed below over each property's
                // own type argument.
                Type iType = typeof(IEnumerable<>);
    
                //遍历映射的类型的每个属性
                foreach (PropertyInfo item in GetTargetType().GetProperties())
                {
                    //判断是否有 get 访问器
                    if (!item.CanRead)
                    {
                        // Write-only properties land in neither collection.
                        continue;
                    }
    
                    //判断属性是否为泛型类
                    if (item.PropertyType.IsGenericType && item.PropertyType.GetGenericArguments().Count() == 1)
                    {
                        #region 属性是 IEnumerable 类型

                        //判断属性是否继承了 IEnumerable 接口
    
                        if (iType.MakeGenericType(item.PropertyType.GetGenericArguments()[0]).IsAssignableFrom(item.PropertyType))
                        {
                            // List<string> has one argument, string, and IEnumerable<string> is
                            // assignable from it, so it is added with no XmlPropertyAttribute
                            // needed. Nullable<int> also has one argument but is not an
                            // IEnumerable<int>, so it is dropped. Dictionary<string,int> fails
                            // both the argument-count test and the non-generic test and is ignored
                            // too.
                            GetEnumerableProperties().Add(item);
                        }
                        #endregion
                    }
                    else if (!item.PropertyType.IsGenericType)
                    {
                        #region 属性为普通类型

                        // Arrays and string are not generic types, so they take this path and are
                        // kept only when marked.
                        XmlPropertyAttribute xmlpropAttri = item.GetCustomAttribute(typeof(XmlPropertyAttribute)) as XmlPropertyAttribute;
    
                        if (xmlpropAttri != null)
                        {
                            GetPropertyAttributes().Add(item, xmlpropAttri);
                        }
    
                        #endregion
                    }
                }
            }
        }
    }
}
