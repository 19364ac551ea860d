/*
 * Scans every discovered assembly once for types assignable to ITransformerTag, then answers, with
 * caching per base type, which of those derive from a given type. Access goes through a lazily
 * created shared instance, and passing ifReset rebuilds the scan and drops all cached answers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;


namespace ZalreNor.ObjectPersistentSuit
{

    /// <summary>
    /// 类型查找器
    /// </summary>
    public class TypeFinder
    {

        List<Type> _InfoTransformerTypes = null;

        Dictionary<Type, List<Type>> _recordTypes = null;

        private static TypeFinder Typefinder = null;

        /// <summary>
        /// 构造函数
        /// </summary>
        private TypeFinder()
        {
            _InfoTransformerTypes = new List<Type>();
            _recordTypes = new Dictionary<Type, List<Type>>();
            _InfoTransformerTypes = FindAllTransformerType();
        }

        /// <summary>
        /// 获取类型查找器
        /// </summary>
        /// <returns></returns>
        public static TypeFinder GetTypeFinder(bool ifReset = false)
        {
            // Reset replaces the instance; lists already handed out remain with their holders, but
            // later calls use a fresh scan.
            if (null == Typefinder | ifReset)
            {
                Typefinder = new TypeFinder();
            }
            return Typefinder;
        }

        /// <summary>
        /// 查找输入类型的子类
        /// </summary>
        /// <param name="inputBaseType"></param>
        /// <returns></returns>
        public List<Type> FindTypesInheritFromInput(Type inputBaseType)
        {
            // Returns the cached list object itself, so a caller that modifies it changes later
            // answers for the same base type.
            if (_recordTypes.ContainsKey(inputBaseType))
            {
                return _recordTypes[inputBaseType];
            }

            List<Type> foundTypes = new List<Type>();

            // Only scanned transformer types are candidates, so other subclasses of inputBaseType
            // never appear.
            foreach (Type ByteTransformerType in _InfoTransformerTypes)
            {
                if (inputBaseType.IsAssignableFrom(ByteTransformerType))
                {
                    foundTypes.Add(ByteTransformerType);
                }
            }

            _recordTypes.Add(inputBaseType, foundTypes);
            return foundTypes;
        }

        /// <summary>
        /// 查找所有ITransformerTag类型
        /// </summary>
        private List<Type> FindAllTransformerType()
        {
            List<Type> foundTypes = new List<Type>();

            foreach (Assembly assembly in global::App.AssemblyDiscovery.AssemblyFinderCommon.GetAllAssemblies(false))
            {
                try
                {
                    foreach (var type in assembly.GetTypes())
                    {
                        if (null == type)
                        {
                            continue;
                        }

                        // The ITransformerTag interface itself passes this check, since a type is
                        // assignable from itself.
                        if (typeof(ITransformerTag).IsAssignableFrom(type))
                        {
                            foundTypes.Add(type);
                        }
                    }
                }
                //stop checking this file
                catch (global::System.Exception)
                {
                    // An assembly whose GetTypes throws is skipped whole, including any types in
                    // it that could have loaded.
                    continue;
                }
            }
            return foundTypes;
        }
    }
}
