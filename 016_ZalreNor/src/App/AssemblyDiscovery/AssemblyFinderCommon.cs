/*
 * Builds and caches a list of assemblies, and walks the types reachable from a given type.
 * GetAllAssemblies collects the executing assembly, each referenced assembly that loads, and each
 * file in the executing assembly's directory that loads as an assembly, unless
 * m_AssemblyFileFilter rejects the file. The result is stored in m_allAssembleys and returned on
 * later calls until a caller passes true to rebuild it. GetTypeRecursively fills a list and a
 * keyed table with every type reached through element types, generic arguments, fields and base
 * types, and GetTypeByFullName looks up one type by name, giving null on any failure.
 */
namespace App.AssemblyDiscovery
{
    using ZalreNor.ObjectPersistentSuit;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    internal static class AssemblyFinderCommon
    {
        /// <summary>
        /// When this delegate returns true for a file, that file is not loaded. It must be set
        /// before the first GetAllAssemblies call, because later calls return the cached list.
        /// </summary>
        internal static AssemblyFileFilterDelegate m_AssemblyFileFilter;
        private static List<Assembly> m_allAssembleys;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static List<Assembly> GetAllAssemblies(bool resetAllAssemblies = false)
        {
            // Passing true drops the cached list so the scan below runs again and picks up files
            // added since.
            if (resetAllAssemblies)
            {
                m_allAssembleys = null;
            }
            if (m_allAssembleys != null)
            {
                return m_allAssembleys;
            }
            List<Assembly> source = new List<Assembly>();
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            // The scanned folder is the one holding the executing assembly's file, taken from its
            // Location.
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(executingAssembly.Location);
            System.IO.DirectoryInfo directory = fileInfo.Directory;
            Assembly item = null;
            source.Add(executingAssembly);
            foreach (AssemblyName referencedAssembly in executingAssembly.GetReferencedAssemblies())
            {
                item = null;
                // A referenced assembly that fails to load is skipped without error.
                try
                {
                    item = Assembly.Load(referencedAssembly);
                }
                catch (Exception)
                {
                    item = null;
                }
                if (null != item)
                {
                    source.Add(item);
                }
            }
            // Every file is tried, not only .dll files; files that are not assemblies make
            // LoadFrom throw, and the catch below skips them.
            foreach (System.IO.FileInfo info3 in directory.GetFiles())
            {
                item = null;
                try
                {
                    if ((m_AssemblyFileFilter == null) || !m_AssemblyFileFilter(info3))
                    {
                        item = Assembly.LoadFrom(info3.FullName);
                    }
                }
                catch (Exception)
                {
                    item = null;
                }
                // The Contains check keeps assemblies already added, such as the executing
                // assembly or a loaded reference, from appearing twice.
                if ((null != item) && !source.Contains(item))
                {
                    source.Add(item);
                }
            }
            // The cached list is the same instance handed to callers, so changes a caller makes to
            // it also change the cache.
            m_allAssembleys = source;
            return source;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void GetTypeRecursively(Type inputToCheckType, ref List<Type> typelist, ref Dictionary<string, Type> dicTypeTable)
        {
            // The table key is the assembly's full name followed by the type's full name. Once a
            // type is recorded it is not walked again, which stops the recursion when a type has a
            // field of its own type.
            if ((null != inputToCheckType) && !typelist.Contains(inputToCheckType))
            {
                string item = inputToCheckType.Assembly.FullName + inputToCheckType.FullName;
                if (!dicTypeTable.ContainsKey(item))
                {
                    typelist.Add(inputToCheckType);
                    dicTypeTable.Add(item, inputToCheckType);
                    if (inputToCheckType.HasElementType)
                    {
                        GetTypeRecursively(inputToCheckType.GetElementType(), ref typelist, ref dicTypeTable);
                    }
                    foreach (Type type in inputToCheckType.GetGenericArguments())
                    {
                        GetTypeRecursively(type, ref typelist, ref dicTypeTable);
                    }
                    // GetRuntimeFields also returns non-public fields, so private field types are
                    // collected as well.
                    foreach (FieldInfo info in inputToCheckType.GetRuntimeFields())
                    {
                        GetTypeRecursively(info.FieldType, ref typelist, ref dicTypeTable);
                    }
                    if (null != inputToCheckType.BaseType)
                    {
                        GetTypeRecursively(inputToCheckType.BaseType, ref typelist, ref dicTypeTable);
                    }
                    typelist = typelist.Distinct<Type>().ToList<Type>();
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Type GetTypeByFullName(string typefullname, Assembly assemblyToFind)
        {
            // GetType returns null when the name is not found. Any exception it throws, for
            // example on a null name, is also turned into null.
            try
            {
                return assemblyToFind.GetType(typefullname);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
