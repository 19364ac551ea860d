/*
 * Lets designers and the property grid edit a MostValue as text and lets generated code rebuild
 * it. Text is read by splitting on ',' and written back with a looked-up separator. Code is
 * generated through the constructor that takes two doubles.
 */
namespace WelviVio.Controls
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Globalization;
    using System.Reflection;

    public class MostValueConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            if (destinationType == typeof(InstanceDescriptor))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                string[] strArray = ((string)value).Split(new char[] { ',' });
                if (strArray.GetLength(0) != 2)
                {
                    throw new ArgumentException(t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xb9c));
                }
                MostValue value2 = new MostValue();
                value2.Minimal = Convert.ToDouble(strArray[0]);
                value2.Maximum = Convert.ToDouble(strArray[1]);
                return value2;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Both bounds are formatted with the current culture and joined by a looked-up
            // separator.
            if (destinationType == typeof(string))
            {
                MostValue value2 = (MostValue)value;
                return (value2.Minimal.ToString() + t92KcTBoH5Vdbp0Wquj.jh3DcfByD1l4ihUuCtk.pS9mSF1wMN(0xb96) + value2.Maximum.ToString());
            }
            // An InstanceDescriptor naming the (double, double) constructor lets designer
            // serialization emit new MostValue(min, max) instead of property assignments.
            if (destinationType == typeof(InstanceDescriptor))
            {
                ConstructorInfo ci = typeof(MostValue).GetConstructor(new Type[] { typeof(double), typeof(double) });
                MostValue value3 = (MostValue)value;
                return new InstanceDescriptor(ci, new object[] { value3.Minimal, value3.Maximum });
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
