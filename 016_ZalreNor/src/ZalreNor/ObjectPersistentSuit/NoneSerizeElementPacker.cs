/*
 * Wraps a reference-type value so that runtime serialization stores it as a single string under
 * the key "StringValue". While no transformer is cached and X has a public Parse(string) method,
 * the value is written with ToString and read back with Parse. Otherwise the value goes through an
 * IClassInformationTransformer<X>. The transformer is found through TypeFinder, created once, and
 * kept in static fields that all packers of the same X share.
 */
namespace ZalreNor.ObjectPersistentSuit
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    [Serializable]
    public sealed class NoneSerizeElementPacker<X> : ISerializable where X: class
    {
        /// <summary>
        /// This field is excluded from default serialization because GetObjectData writes only the
        /// string form.
        /// </summary>
        [NonSerialized]
        private X m_thisValue;
        /// <summary>
        /// These statics belong to each closed type, so NoneSerizeElementPacker&lt;A&gt; and
        /// NoneSerizeElementPacker&lt;B&gt; keep separate transformer caches.
        /// </summary>
        internal static Type m_tType;
        internal static IClassInformationTransformer<X> ThisClassTransformer;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoneSerizeElementPacker(X input)
        {
            this.m_thisValue = input;
        }

        /// <summary>
        /// This is the deserialization constructor. Any failure, including a missing "StringValue"
        /// entry, leaves the value null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NoneSerizeElementPacker(SerializationInfo info, StreamingContext context)
        {
            try
            {
                this.m_thisValue = default(X);
                MethodInfo info2 = null;
                if (ThisClassTransformer == null)
                {
                    info2 = this.GetParseMethod();
                }
                string str = info.GetString("StringValue");
                if (info2 != null)
                {
                    // Invoke is called with no target, so Parse must be static. An instance Parse
                    // throws here, and the catch turns the value into null.
                    this.m_thisValue = (X) info2.Invoke(null, new object[] { str });
                }
                else
                {
                    IClassInformationTransformer<X> transformer = null;
                    transformer = this.GetTransformer();
                    if (transformer != null)
                    {
                        this.m_thisValue = transformer.TransformStringToClass(str);
                    }
                }
            }
            catch (Exception)
            {
                this.m_thisValue = default(X);
            }
        }

        public X ThisValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_thisValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                this.m_thisValue = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            MethodInfo info2 = null;
            if (ThisClassTransformer == null)
            {
                info2 = this.GetParseMethod();
            }
            // The empty string is written when neither Parse nor a transformer is available.
            string str = string.Empty;
            if (info2 != null)
            {
                // If the wrapped value is null, ToString throws out of GetObjectData, because this
                // method has no catch.
                str = this.m_thisValue.ToString();
            }
            else
            {
                IClassInformationTransformer<X> transformer = null;
                transformer = this.GetTransformer();
                if (transformer != null)
                {
                    str = transformer.TransformClassToString(this.m_thisValue);
                }
            }
            info.AddValue("StringValue", str);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private IClassInformationTransformer<X> GetTransformer()
        {
            IClassInformationTransformer<X> transformer = null;
            if (ThisClassTransformer != null)
            {
                return ThisClassTransformer;
            }
            // When no transformer type was found, m_tType stays null, so each later call searches
            // again.
            if (m_tType == null)
            {
                m_tType = this.FindTransformerType();
            }
            if (m_tType != null)
            {
                try
                {
                    // The found type needs a public parameterless constructor. If construction or
                    // the cast fails, the result is null.
                    transformer = (IClassInformationTransformer<X>) Activator.CreateInstance(m_tType);
                }
                catch (Exception)
                {
                    transformer = null;
                }
            }
            // A null result is stored too, so the next call tries again to create an instance.
            ThisClassTransformer = transformer;
            return transformer;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Type FindTransformerType()
        {
            Type type = null;
            // Only the first matching type is used, so with several implementations the order
            // returned by TypeFinder decides which one applies.
            List<Type> list = TypeFinder.GetTypeFinder(false).FindTypesInheritFromInput(typeof(IClassInformationTransformer<X>));
            if ((list != null) && (list.Count != 0))
            {
                type = list[0];
            }
            return type;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private MethodInfo GetParseMethod()
        {
            MethodInfo info = null;
            try
            {
                // GetMethod returns null when there is no public Parse taking exactly one string.
                info = typeof(X).GetMethod("Parse", new Type[] { typeof(string) });
            }
            catch (Exception)
            {
                info = null;
            }
            return info;
        }
    }
}
