/*
 * Declares the delegate AssemblyFinderCommon uses to filter files, where returning true excludes a
 * file from assembly loading. Also declares a class attribute that holds an array of types.
 */
namespace ZalreNor.ObjectPersistentSuit
{
    using System;
    using System.Runtime.CompilerServices;

    public delegate bool AssemblyFileFilterDelegate(System.IO.FileInfo inputFile);
    /// <summary>
    /// The attribute can be used once per class, and subclasses do not inherit it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
    public sealed class ClassSerializeTypeAttribute : Attribute
    {
        /// <summary>
        /// This stays null until ThisTypes is assigned.
        /// </summary>
        private Type[] m_types;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ClassSerializeTypeAttribute()
        {
        }

        public Type[] ThisTypes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_types;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.m_types = value;
            }
        }
    }
}
