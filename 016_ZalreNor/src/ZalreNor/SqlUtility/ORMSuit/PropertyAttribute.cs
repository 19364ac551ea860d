/*
 * Marks a property with two boolean flags. ModelMapper_Explicitly reads IfIsManyToMany to decide
 * whether a bag property is mapped as many-to-many or as one-to-many.
 */
namespace ZalreNor.SqlUtility.ORMSuit
{
    using NetTopologySuite.Geometries;
    using NetTopologySuite.Geometries;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// The attribute is not inherited, so an overriding property must repeat it for the mapper to
    /// see the flag.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=false, Inherited=false)]
    public class PropertyAttribute : Attribute
    {
        /// <summary>
        /// This defaults to false, so a bag marked without setting it still maps as one-to-many.
        /// </summary>
        private bool m_bIfIsManyToMany;
        private bool m_bIfIsManyToMany_Control;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PropertyAttribute()
        {
        }

        public bool IfIsManyToMany
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_bIfIsManyToMany;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.m_bIfIsManyToMany = value;
            }
        }

        public bool IfIsManyToManyControl
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.m_bIfIsManyToMany_Control;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.m_bIfIsManyToMany_Control = value;
            }
        }
    }
}
