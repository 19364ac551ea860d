/*
 * For one property of a packed control, picks the object that reads its value into a string and
 * the object that writes it back. Two special property names get the check-state serializer and
 * its matching applier. A packer with a custom formatter gets a ControlStringConverter. The rest
 * are read by reflection and written by a binder chosen from the property's type.
 */
using CheckedItemSerialization;
using ControlValueFactories;
using ControlValueTransforms;
using ConverterContracts;
using ZalreNor.WinForm.WinFormRemindSuit;
using MethodBinding;
using ReflectionControlReaders;
using RuleProviderContracts;
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace RuleProviders
{
    /// <summary>
    /// 值设置器处理工厂
    /// </summary>
    internal class PropertyValueResolver : IPackerResolver
    {
        /// <summary>
        /// 需要特殊处理的属性名称
        /// </summary>
        private string firstSpecialProperty = MessageTable.MessageLookup.YmmZ9lwmf4(86);

        /// <summary>
        /// 需要特殊处理的属性名称
        /// </summary>
        private string secondSpecialProperty = MessageTable.MessageLookup.YmmZ9lwmf4(150);

        /// <summary>
        /// 提供自定义值设置器
        /// </summary>
        /// <param name="packer"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAttributeProvider ResolveProvider(ControlPacker packer, string propertyName)
        {
            // The special names are tested before the custom formatter, so they use
            // CheckedItemSerializer even when a formatter is set.
            if (propertyName == firstSpecialProperty || propertyName == secondSpecialProperty)
            {
                return CheckedItemSerializer.GetInstance();
            }    
            else
            {
                /////////////////////////////////////////如果控件包中提供了自定义的值设置器，那么使用该设置器//////////////////////////////////
                if (packer.UseCustomFormatter != null && !propertyName.Equals("_Image"))
                {
                    // A new converter is made on each call, while the reflection reader is a
                    // shared instance. The _Image property is kept off the custom formatter and is
                    // read by reflection. A null propertyName with a formatter set throws from
                    // Equals, since nothing here catches it.
                    return new ControlStringConverter(packer);
                }
                else
                {
                    return ReflectionControlReader.GetInstance();
                }
            }
        }

        /// <summary>
        /// 提供值设置器
        /// </summary>
        /// <param name="packer"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAttributeApplier ResolveApplier(ControlPacker packer, string propertyName)
        {
            /////////////////////////////////////////如果控件包中提供了自定义的值设置器，那么使用该设置器//////////////////////////////////
            if (packer.UseCustomFormatter != null)
            {
                // Unlike ResolveProvider, the formatter check runs first, so with a formatter set
                // the special names and _Image are also written through the converter.
                return new ControlStringConverter(packer);
            }

            try
            {
                if (propertyName == secondSpecialProperty || propertyName == firstSpecialProperty)
                {
                    return CheckedItemSerialization.CheckedItemApplier.GetInstance();
                }
                else
                {
                    //////////////////////////////////////////////获取指定属性的信息//////////////////////////////////////////////////////////
                    var propertyInfo = packer.UseControl.GetType().GetProperty(propertyName);

                    if (null == propertyInfo)
                    {
                        // A name with no public property on the control's runtime type yields
                        // null, as does any exception from the lookup.
                        return null;
                    }

                    ///////////////////////////////////////通过Type类型来获得某一个类型///////////////////////////////////
                    var t = propertyInfo.PropertyType;

                    ///////////////////////////////////////逐个类型处理//////////////////////////////////////////////////
                    if (t == typeof(bool))
                    {
                        // Each listed type maps to a binder. Strings and every unlisted type use
                        // MethodValueBinder, so an unlisted type such as Color is written only if
                        // it has a static method with the looked-up name.
                        return BoolControlRules.BoolControlRule.GetInstance();
                    }
                    else if (t == typeof(string))
                    {
                        return new MethodValueBinder();
                    }
                    else if (t == typeof(int))
                    {
                        return IntBinding.IntPropertyBinder.Instance();
                    }
                    else if (t == typeof(Point))
                    {
                        return PointBinding.PointPropertyBinder.Instance();
                    }
                    else
                    {
                        return new MethodValueBinder();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
