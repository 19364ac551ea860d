/*
 * Builds an NHibernate mapping-by-code delegate for a BaseEntity-derived class so the class is
 * mapped by convention. The returned delegate sets read-write caching, turns off lazy class
 * loading and maps an identity key. It then reflects over the entity's public properties and
 * builds an x => x.Property lambda for each eligible one. Each lambda is sent through reflection
 * to one private generic helper: Property for plain columns, ManyToOne for entity references, Bag
 * for one-to-many collections, or BagManyToMany when PropertyAttribute marks the collection as
 * many-to-many. The helpers are found by name when the mapping runs, so their names and signatures
 * must match those lookups.
 */
using ZalreNor.SqlUtility.ORMSuit;
using NHibernate.Mapping.ByCode;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Persistence.Mappings
{
    static class EntityMappings
    {
        /// <summary>
        /// Base type used to recognise entity references and entity collections among the property
        /// types.
        /// </summary>
        private static System.Type typeFuncEntity = typeof(BaseEntity);

        /// <summary>
        /// Open generic definition that collection property types are compared against, since only
        /// IEnumerable&lt;T&gt; collections can be passed to the bag helpers.
        /// </summary>
        private static System.Type typeGrnIEnum = typeof(IEnumerable<>);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static Action<NHibernate.Mapping.ByCode.IClassMapper<X>> EntityMapping<X>() where X : BaseEntity
        {
            // Nothing is mapped until the caller applies this delegate to a class mapper, and the
            // reflection below runs again on each application.
            return (NHibernate.Mapping.ByCode.IClassMapper<X> inputValue) =>
            {
                inputValue.Cache(x => x.Usage(NHibernate.Mapping.ByCode.CacheUsage.ReadWrite));
                // Disables lazy loading at class level, so NHibernate hands out real instances of
                // this entity rather than proxies.
                inputValue.Lazy(false);
                // Id is mapped here with a database identity generator, which is why the property
                // loop skips it.
                inputValue.Id((X x) => x.Id, (NHibernate.Mapping.ByCode.IIdMapper IM_Instance) =>
                {
                    IM_Instance.Generator(NHibernate.Mapping.ByCode.Generators.Identity);
                });

                var typeCrm = typeof(X);
                var typeInstanceMsg = typeof(EntityMappings);
                // GetMethod returns null if a helper is renamed or made public, and the later
                // MakeGenericMethod call on that null would then throw.
                var outLinkPropMethod = typeInstanceMsg.GetMethod("Property",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                var outLinkBagMethod = typeInstanceMsg.GetMethod("Bag",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                var outLinkManyToOneMethod = typeInstanceMsg.GetMethod("ManyToOne",
                  System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                var outBagManyToManyMethod = typeInstanceMsg.GetMethod("BagManyToMany",
                   System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);

                var typePros = typeCrm.GetProperties();

                System.Linq.Expressions.ParameterExpression tmpParameterExpression = null;
                System.Linq.Expressions.MemberExpression tmpMemberExpression = null;
                System.Reflection.MethodInfo tmpGenericMethodInfo = null;

                foreach (var itemPro in typePros)
                {
                    // Only readable, writable properties whose getter and setter are both virtual
                    // are mapped; any other property is silently ignored rather than rejected.
                    if (!itemPro.Name.Equals("Id") && itemPro.CanRead && itemPro.CanWrite
                        && itemPro.GetMethod.IsVirtual && itemPro.SetMethod.IsVirtual)
                    {
                        PropertyAttribute tmpMsg = itemPro.GetCustomAttribute(typeof(PropertyAttribute)) as PropertyAttribute;
                        // A fresh parameter for each property yields a lambda typed Func<X,
                        // PropertyType>, for example x => x.Orders, which matches the expression
                        // parameter of the chosen helper.
                        tmpParameterExpression = System.Linq.Expressions.Expression.Parameter(typeCrm);
                        tmpMemberExpression = System.Linq.Expressions.Expression.Property(tmpParameterExpression, itemPro);

                        if (itemPro.PropertyType.IsGenericCollection() && itemPro.PropertyType.IsInterface
                            && itemPro.PropertyType.DetermineCollectionElementType().IsSubclassOf(typeFuncEntity))
                        {
                            // Expression<TDelegate> is not covariant, so a lambda returning
                            // IList<T> or ICollection<T> could not be passed where
                            // Expression<Func<X, IEnumerable<T>>> is required; such properties are
                            // skipped instead of mapped.
                            if (itemPro.PropertyType.GetGenericTypeDefinition() != typeGrnIEnum)
                            {
                                continue;
                            }
                            if (tmpMsg != null && tmpMsg.IfIsManyToMany)
                            {
                                // The attribute's control flag is negated into the inverse
                                // argument: IfIsManyToManyControl true gives inverse false, so
                                // this side writes the join rows. This helper takes three
                                // arguments, hence its own Invoke followed by continue.
                                tmpGenericMethodInfo = outBagManyToManyMethod.MakeGenericMethod(typeCrm, itemPro.PropertyType.DetermineCollectionElementType());
                                tmpGenericMethodInfo.Invoke(null,
                                    new object[] { inputValue,
                                        System.Linq.Expressions.Expression.Lambda( tmpMemberExpression,tmpParameterExpression),
                                        !tmpMsg.IfIsManyToManyControl });
                                continue;
                            }
                            else
                            {
                                tmpGenericMethodInfo = outLinkBagMethod.MakeGenericMethod(typeCrm, itemPro.PropertyType.DetermineCollectionElementType());
                            }
                        }
                        else if (itemPro.PropertyType.IsSubclassOf(typeFuncEntity))
                        {
                            // A single property whose type derives from BaseEntity becomes a
                            // many-to-one reference.
                            tmpGenericMethodInfo = outLinkManyToOneMethod.MakeGenericMethod(typeCrm, itemPro.PropertyType);
                        }
                        else
                        {
                            // Interface collections of non-entity elements have no rule here and
                            // are skipped; every other type, including concrete collection
                            // classes, falls through to a plain column.
                            if (itemPro.PropertyType.IsGenericCollection() && itemPro.PropertyType.IsInterface)
                            {
                                continue;
                            }
                            tmpGenericMethodInfo = outLinkPropMethod.MakeGenericMethod(typeCrm, itemPro.PropertyType);
                        }

                        // Shared two-argument call for Bag, ManyToOne and Property; the generic
                        // arguments chosen above must satisfy each helper's constraints, or
                        // MakeGenericMethod throws.
                        tmpGenericMethodInfo.Invoke(null,
                            new object[] { inputValue,
                                        System.Linq.Expressions.Expression.Lambda( tmpMemberExpression,tmpParameterExpression) });
                    }
                }
            };
        }

        #region Mapping Control
        /// <summary>
        /// 属性相应的数据库列
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="inputValue"></param>
        /// <param name="inputProperty"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Property<X, T>(NHibernate.Mapping.ByCode.IClassMapper<X> inputValue, System.Linq.Expressions.Expression<Func<X, T>> inputProperty)
            where X : BaseEntity
        {
            inputValue.Property(inputProperty);
        }

        /// <summary>
        /// bag的映射方式，一对多的关系
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="inputValue"></param>
        /// <param name="inputBag"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void Bag<X, T>(NHibernate.Mapping.ByCode.IClassMapper<X> inputValue, System.Linq.Expressions.Expression<Func<X, IEnumerable<T>>> inputBag)
            where X : BaseEntity
        {
            // Inverse(true) leaves the foreign key to the child's many-to-one side, and
            // Cascade.All carries saves and deletes from parent to children.
            inputValue.Bag(inputBag, (NHibernate.Mapping.ByCode.IBagPropertiesMapper<X, T> IBPP_Ins) =>
            {
                IBPP_Ins.Cascade(NHibernate.Mapping.ByCode.Cascade.All);
                IBPP_Ins.Inverse(true);
                IBPP_Ins.Cache(p => p.Usage(NHibernate.Mapping.ByCode.CacheUsage.ReadWrite));
            });
        }

        /// <summary>
        /// bag的映射方式，多对多的关系
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="inputValue"></param>
        /// <param name="inputBag"></param>
        /// <param name="ifInVerse"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void BagManyToMany<X, T>(NHibernate.Mapping.ByCode.IClassMapper<X> inputValue, System.Linq.Expressions.Expression<Func<X, IEnumerable<T>>> inputBag, bool ifInVerse)
            where X : BaseEntity
        {
            var tmpXType = typeof(X);
            var tmpRType = typeof(T);
            // The inverse side is the one the attribute marks as not controlling.
            bool tmpNewIfInVerse = ifInVerse;

            inputValue.Bag(inputBag, (NHibernate.Mapping.ByCode.IBagPropertiesMapper<X, T> BPP_Ins) =>
            {
                // Join columns take the CLR type names: for X = Order and T = Product the key
                // column is Order and the element column is Product.
                BPP_Ins.Key(k => k.Column(tmpXType.Name));
                BPP_Ins.Cascade(NHibernate.Mapping.ByCode.Cascade.All);
                BPP_Ins.Inverse(tmpNewIfInVerse);
                BPP_Ins.Cache(cachePolicy => cachePolicy.Usage(NHibernate.Mapping.ByCode.CacheUsage.ReadWrite));
            }, collectionElementRelationMapper =>
            {
                collectionElementRelationMapper.ManyToMany(m => m.Column(tmpRType.Name));
            });
        }

        /// <summary>
        /// 多对一的映射方式
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="inputValue"></param>
        /// <param name="inputProperty"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ManyToOne<X, T>(NHibernate.Mapping.ByCode.IClassMapper<X> inputValue,
            System.Linq.Expressions.Expression<Func<X, T>> inputProperty)
            where X : BaseEntity
            where T:BaseEntity
        {
            // Uses NHibernate's default many-to-one settings, since no column, cascade or fetch
            // options are given.
            inputValue.ManyToOne<T>(inputProperty);
        }

        #endregion
    }
}
