/*
 * Changes NHibernate's by-code model inspection for bag properties based on PropertyAttribute. A
 * bag marked with IfIsManyToMany set to true is treated as a many-to-many item, and any other bag
 * is treated as one-to-many. Members that are not bags are left to the base class.
 */
namespace App.ManyToManyMapping
{
    using ZalreNor.SqlUtility.ORMSuit;
    using NHibernate.Mapping.ByCode;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    internal class ModelMapper_Explicitly : ExplicitlyDeclaredModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ModelMapper_Explicitly()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsOneToMany(MemberInfo member)
        {
            PropertyAttribute customAttribute = member.GetCustomAttribute(typeof(PropertyAttribute)) as PropertyAttribute;
            // When the attribute is missing or its flag is false, a bag counts as one-to-many. A
            // flagged member goes to the base answer.
            if ((customAttribute == null) || !customAttribute.IfIsManyToMany)
            {
                if (this.IsBag(member))
                {
                    return true;
                }
                return base.IsOneToMany(member);
            }
            return base.IsOneToMany(member);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool IsManyToManyItem(MemberInfo member)
        {
            PropertyAttribute customAttribute = member.GetCustomAttribute(typeof(PropertyAttribute)) as PropertyAttribute;
            // The flag and IsBag must both hold; the attribute alone does not make a member
            // many-to-many.
            if ((customAttribute != null) && (customAttribute.IfIsManyToMany && this.IsBag(member)))
            {
                return true;
            }
            return base.IsManyToManyItem(member);
        }
    }
}
