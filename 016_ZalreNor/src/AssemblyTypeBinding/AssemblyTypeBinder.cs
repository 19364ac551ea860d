/*
 * Resolves serialized assembly and type names back to runtime types for a serialization binder. It
 * searches a fixed set of discovered assemblies, then types gathered from a main class, and then
 * rebuilds closed generics from their textual names. A static constructor loads and indexes the
 * assemblies once per process, and it also answers runtime assembly-resolve requests from that
 * index. Each binder instance is built for one main type: it applies that type's serialization
 * attributes once per type, then collects related types into its own list. Successful lookups go
 * into a static cache shared by every instance, so a name resolved once is reused across binders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using ZalreNor.ObjectPersistentSuit;


namespace AssemblyTypeBinding
{
    /// <summary>
    /// 序列化注入绑定器
    /// </summary>
    class AssemblyTypeBinder : SerializationBinder
    {
        #region ___________________________________字段
        /// <summary>
        /// Loose gate for generic names: it only requires the name to begin with a letter, bracket,
        /// backtick or comma, so Parse decides whether a bracketed argument list really exists.
        /// </summary>
        static Regex regex_name = new Regex(@"^([a-zA-Z\]\[\`\,]+)");
        /// <summary>
        /// Greedy, so it spans from the first '[' to the last ']' and captures the whole argument
        /// list together with its outer brackets.
        /// </summary>
        static Regex regex_generic = new Regex(@"\[(.*)\]");
        static Regex regex_fullname = new Regex(@"^[^\[\]]+");
        /// <summary>
        /// Balancing-group pattern that matches one top-level bracketed group whose inner brackets
        /// are balanced, so a nested generic argument stays inside a single match instead of being
        /// split.
        /// </summary>
        static Regex regex_argument = new Regex(@"\[(?>[^\[\]]+|\[(?<d>)|\](?<-d>))*(?(d)(?!))\]");

        /// <summary>
        /// Open packer type; FindObjectSerializeAttribute compares field types to it by simple name
        /// and closes it over each field's element type.
        /// </summary>
        static Type genericType = typeof(NoneSerizeElementPacker<>);
        static Type InfoTransformerType = typeof(IClassInformationTransformer<>);

        static List<Assembly> currentAssemblies = new List<Assembly>();
        /// <summary>
        /// Both are built once by the static constructor; nametStrong is keyed by assembly full
        /// display name and serves AssemblyResolve.
        /// </summary>
        static Dictionary<string, Assembly> nametStrong = new Dictionary<string, Assembly>();

        /// <summary>
        /// Types gathered from this instance's main type and its attribute-listed types; only
        /// BindToType on this same instance searches it.
        /// </summary>
        List<Type> _classSerializeTypes;

        /// <summary>
        /// Shared by all binders and keyed by assemblyName + typeName; BindToType reads and writes
        /// it under a lock on the dictionary itself.
        /// </summary>
        static Dictionary<string, Type> mycache = new Dictionary<string, Type>();

        /// <summary>
        /// Main types whose attributes were already applied; later binders for the same type skip
        /// both attribute loads.
        /// </summary>
        static HashSet<Type> _classSerializeAttributeAdded = new HashSet<Type>();
        #endregion

        #region ___________________________________构造函数

        static AssemblyTypeBinder()
        {
            currentAssemblies = global::App.AssemblyDiscovery.AssemblyFinderCommon.GetAllAssemblies(false);
            // Drops repeated references to the same assembly before the assemblies are keyed by
            // full name.
            currentAssemblies = currentAssemblies.Distinct().ToList();
            nametStrong = currentAssemblies.ToDictionary(n => n.FullName, N => N);
            // Registered once per process, so the runtime can load any dependency whose name
            // exactly matches one of these assemblies.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(AssemblyResolve);
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="mainType"></param>
        internal AssemblyTypeBinder(Type mainType)
        {
            // Created before the null check so BindToType can iterate it even when mainType is
            // null.
            _classSerializeTypes = new List<Type>();

            if (null != mainType)
            {
                // Runs once per main type across all instances: the first call fills this
                // instance's list, and the second sets static packer fields that persist for later
                // instances.
                if (!_classSerializeAttributeAdded.Contains(mainType))
                {
                    //加载//ClassSerializeTypeAttribute 特性附加的序列化类
                    LoadClassSerializeTypeAttribute(mainType);
                    //加载对象序列化(ObjectSerializeAttribute) 特性附加的辅助对象
                    LoadObjectSerializeAttribute(mainType);
                    _classSerializeAttributeAdded.Add(mainType);
                }

                #region Load mainclass's internal types
                // Runs on every construction, so each instance gets mainType's related types even
                // when the once-only attribute step above is skipped.
                global::App.AssemblyDiscovery.AssemblyFinderCommon.GetTypeRecursively(mainType, ref _classSerializeTypes, ref mycache);
                #endregion
            }
        }

        #endregion

        #region ____________________________________________BindToType
        /// <summary>
        /// Tries sources in a fixed order and stops at the first hit: shared cache, the assembly
        /// whose full name equals assemblyName, every discovered assembly in list order, this
        /// instance's collected types, and finally generic reconstruction. Only non-null results
        /// are cached, so a name that fails is searched again on each call; null is returned when
        /// nothing matches.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The key includes the assembly name, so the same type name requested under different
            // assemblies is cached separately.
            string key = assemblyName + typeName;

            Type resultType = null;
            Assembly strongAssembly = null;
            #region check current cache
            lock (mycache)
            {
                if (mycache.TryGetValue(key, out resultType))
                {
                    return resultType;
                }
            }
            #endregion

            #region Assembly Identify
            foreach (Assembly assemblyVal in currentAssemblies)
            {
                // Exact, case-sensitive comparison with the full display name; a partial name such
                // as one without a version never matches here and falls through to the scan of all
                // assemblies.
                if (assemblyVal.GetName().FullName.Equals(assemblyName))
                {
                    strongAssembly = assemblyVal;
                    break;
                }
            }

            if (null != strongAssembly)
            {
                resultType = global::App.AssemblyDiscovery.AssemblyFinderCommon.GetTypeByFullName(typeName, strongAssembly);
            }
            if (null == resultType)
            {
                // This fallback ignores assemblyName: the first assembly in discovery order that
                // yields the type wins, so a name recorded with an unavailable assembly can still
                // bind.
                foreach (Assembly assembly in currentAssemblies)
                {
                    resultType = global::App.AssemblyDiscovery.AssemblyFinderCommon.GetTypeByFullName(typeName, assembly);
                    if (null != resultType)
                    {
                        break;
                    }
                }
            }
            #endregion

            #region Check current list
            if (null == resultType)
            {
                //check local cache
                foreach (Type type in _classSerializeTypes)
                {
                    if (type.FullName.Equals(typeName))
                    {
                        resultType = type;
                    }
                }
            }
            #endregion

            #region CheckGeneric
            if (null == resultType)
            {
                // Reached for closed generics that no assembly lookup resolved; it calls back into
                // BindToType for the definition and for each argument.
                resultType = ParseGenericType(assemblyName, typeName);
            }
            #endregion

            if (null != resultType)
            {
                lock (mycache)
                {
                    mycache[key] = resultType;
                }
            }

            return resultType;
        }


        /// <summary>
        /// Rebuilds a closed generic by splitting the name into the definition and its
        /// assembly-qualified arguments, binding each through BindToType, then closing the
        /// definition with MakeGenericType. Any unbound part or exception, such as a wrong argument
        /// count in MakeGenericType, returns null.
        /// </summary>
        private Type ParseGenericType(string assemblyName, string typeName)
        {
            try
            {
                if (!IsGenericType(typeName))
                {
                    return null;
                }
                Type resultType = null;
                string mainTypeName;
                List<KeyValuePair<string, string>> parameterTypesNames = new List<KeyValuePair<string, string>>();
                if (!Parse(typeName, out mainTypeName, out parameterTypesNames))
                {
                    return null;
                }
                // The generic definition is looked up under the outer assemblyName, e.g.
                // "Ns.Box`1" with the assembly of the whole name.
                resultType = BindToType(assemblyName, mainTypeName);
                if (null == resultType)
                {
                    return null;
                }
                List<Type> parameterTypes = new List<Type>();
                Type par = null;
                foreach (var typeInfo in parameterTypesNames)
                {
                    // Each argument carries its own assembly name; a nested generic argument
                    // re-enters ParseGenericType through this call.
                    par = BindToType(typeInfo.Key, typeInfo.Value);
                    if (null == par)
                    {
                        return null;
                    }
                    parameterTypes.Add(par);
                }
                resultType = resultType.MakeGenericType(parameterTypes.ToArray());
                return resultType;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 检查类型名是否泛型类型
        /// </summary>
        /// <param name="typeFullName"></param>
        /// <returns></returns>
        private bool IsGenericType(string typeFullName)
        {
            return regex_name.IsMatch(typeFullName);
        }

        /// <summary>
        /// 解析泛型类型名
        /// </summary>
        /// <param name="typeFullName"></param>
        /// <param name="mainTypeName"></param>
        /// <param name="parameterTypesNames"></param>
        /// <returns></returns>
        private bool Parse(string typeFullName, out string mainTypeName, out List<KeyValuePair<string, string>> parameterTypesNames)
        {
            mainTypeName = null;
            parameterTypesNames = new List<KeyValuePair<string, string>>();
            if (regex_fullname.IsMatch(typeFullName))
            {
                mainTypeName = regex_fullname.Match(typeFullName).Value;
            }
            else
            {
                return false;
            }
            string parametersNames = null;
            List<string> parametersString = new List<string>();


            if (regex_generic.IsMatch(typeFullName))
            {
                parametersNames = regex_generic.Match(typeFullName).Value;
                // Strips the outer list brackets, leaving "[Ns.A, ...],[Ns.B, ...]" for the
                // argument pattern to walk one group at a time.
                parametersNames = TrimTypeName(parametersNames);
                KeyValuePair<string, string> info;
                foreach (Match itemVal in regex_argument.Matches(parametersNames))
                {
                    // Strips each argument's own brackets, so only "Ns.A, Lib, Version=...,
                    // Culture=..., PublicKeyToken=..." remains.
                    parametersString.Add(TrimTypeName(itemVal.Value));
                }
                foreach (string parameter in parametersString)
                {
                    if (!Parse(parameter, out info))
                    {
                        return false;
                    }
                    parameterTypesNames.Add(info);
                }

                // Brackets that hold no balanced group yield no arguments and count as not
                // generic.
                return parameterTypesNames.Count > 0;
            }
            return false;
        }

        private bool Parse(string expression, out KeyValuePair<string, string> info)
        {
            info = new KeyValuePair<string, string>();
            var items = expression.Split(new char[] { ',' });
            if (items.Length < 5)
            {
                return false;
            }
            int indexAssemblyName = items.Length - 4;
            string assemblyName = ExtractExpression(items, indexAssemblyName, items.Length);
            string typeFullName = ExtractExpression(items, 0, indexAssemblyName);
            info = new KeyValuePair<string, string>(assemblyName, typeFullName);
            return true;
        }

        /// <summary>
        /// Rejoins items[first..end-1] with a comma between items but not after the last one, then
        /// trims spaces and stray commas; each item keeps the space that followed its original
        /// comma, so inner spacing survives.
        /// </summary>
        private string ExtractExpression(string[] items, int first, int end)
        {
            string result = string.Empty;
            for (int i = first; i < end; i++)
            {
                result = JoinTypeName(items, result, i, end - 1);
            }
            result = TrimName(result);
            return result;
        }

        private string JoinTypeName(string[] items, string last, int i, int end)
        {
            last += items[i];
            if (i != end)
            {
                last += ",";
            }
            return last;
        }

        private string TrimName(string name)
        {
            name = name.Trim();
            name = name.Trim(new char[] { ',' });
            return name;
        }

        private string TrimTypeName(string typename)
        {
            // Drops the first and last characters unconditionally; both callers pass regex matches
            // that begin with '[' and end with ']'.
            typename = typename.Remove(0, 1);
            typename = typename.Remove(typename.Length - 1, 1);
            return typename;
        }

        private void LoadObjectSerializeAttribute(Type mytype)
        {
            // Failures are swallowed per field, so one field with an unusable attribute or packer
            // does not stop the rest.
            foreach (var fieldInfo in mytype.GetRuntimeFields())
            {
                try
                {
                    FindObjectSerializeAttribute(fieldInfo);
                }
                catch (Exception)
                {
                }
            }
        }

        private void FindObjectSerializeAttribute(FieldInfo fieldInfo)
        {
            // Matches by simple name, which includes the generic arity, plus genericness, then
            // takes the field's single type argument as the element type.
            if (fieldInfo.FieldType.Name.Equals(genericType.Name) && fieldInfo.FieldType.IsGenericType)
            {
                Type clzType = fieldInfo.FieldType.GetGenericArguments()[0];
                var attribute = fieldInfo.GetCustomAttribute(typeof(ObjectSerializeAttribute));

                if (null == attribute)
                {
                    return;
                }

                ObjectSerializeAttribute ocAttribute = attribute as ObjectSerializeAttribute;

                if (null == ocAttribute.UseTransformer)
                {
                    return;
                }
                // The transformer must implement IClassInformationTransformer<T> for this field's
                // T; otherwise the field is skipped silently.
                Type targetInfoTransformerType = InfoTransformerType.MakeGenericType(new Type[] { clzType });

                Type packerType = ocAttribute.UseTransformer.GetType();

                if (targetInfoTransformerType.IsAssignableFrom(packerType))
                {
                    // Writes two private static fields on the closed packer type, so the
                    // transformer applies to every packer of this T in the process, and a later
                    // field with the same T overwrites it.
                    Type gtype = genericType.MakeGenericType(new Type[] { clzType });
                    FieldInfo imgtly = gtype.GetField("ImpTransformerType", BindingFlags.Static | BindingFlags.NonPublic);
                    FieldInfo transtype = gtype.GetField("Impl", BindingFlags.Static | BindingFlags.NonPublic);
                    imgtly.SetValue(null, packerType);
                    transtype.SetValue(null, ocAttribute.UseTransformer);
                }
                return;
            }
            return;
        }

        /// <summary>
        /// Passes each non-null type from ThisTypes, with this instance's list and the shared
        /// cache, to GetTypeRecursively. A missing attribute or a null array just returns, and any
        /// exception is swallowed.
        /// </summary>
        private void LoadClassSerializeTypeAttribute(Type mytype)
        {
            try
            {
                var attribute = mytype.GetCustomAttribute(typeof(ClassSerializeTypeAttribute));
                if (null == attribute)
                {
                    return;
                }
                ClassSerializeTypeAttribute clzattribute = attribute as ClassSerializeTypeAttribute;
                if (null == clzattribute)
                {
                    return;
                }
                Type[] types = clzattribute.ThisTypes;
                if (null == types)
                {
                    return;
                }
                foreach (var type in types)
                {
                    if (null == type)
                    {
                        continue;
                    }
                    global::App.AssemblyDiscovery.AssemblyFinderCommon.GetTypeRecursively(type, ref _classSerializeTypes, ref mycache);
                }
            }
            catch (global::System.Exception)
            {
            }
        }
        #endregion


        /// <summary>
        /// Answers only names equal to an indexed full display name; otherwise it returns null,
        /// which tells the runtime this handler did not resolve the assembly.
        /// </summary>
        static Assembly AssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly result = null;
            nametStrong.TryGetValue(args.Name, out result);
            return result;
        }
    }
}
