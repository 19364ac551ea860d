/*
 * Lets a PropertyGrid show a plain list of name/value entries as though they were the properties
 * of one object. Entries are kept in the CollectionBase list in the order they were added. When
 * the grid asks for properties through ICustomTypeDescriptor, GetProperties wraps each entry in a
 * new descriptor that reports the entry's name, category, description and current value.
 * Attributes, converter, editor and events come from the collection's own default type
 * description, and the collection itself is given as the owner of every row.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace WelviVio.HVAC
{
    /// <summary>One read-only row of a property grid: its name, value, description and category.</summary>
    public class HYProperty
    {
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// The runtime type of this value becomes the row's PropertyType: 3.5 gives double, and
        /// null is reported as string.
        /// </summary>
        public object Value { get; set; }
        public string Category { get; set; }
    }

    /// <summary>
    /// A list of HYProperty that a PropertyGrid shows as properties, one per row, by name.
    /// </summary>
    public class HYPropertys : CollectionBase, ICustomTypeDescriptor
    {
        public void Add(HYProperty property)
        {
            List.Add(property);
        }

        public HYProperty this[int index] => (HYProperty)List[index];

        /// <summary>
        /// The attribute filter is ignored and a new set of descriptors is built on each call, in
        /// list order, so two entries with the same name give two rows.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var descriptors = new PropertyDescriptor[Count];
            for (int i = 0; i < Count; i++)
            {
                descriptors[i] = new HYPropertyDescriptor(this[i]);
            }
            return new PropertyDescriptorCollection(descriptors);
        }

        public PropertyDescriptorCollection GetProperties() => GetProperties(null);
        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        public string GetClassName() => TypeDescriptor.GetClassName(this, true);
        public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);
        public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        public PropertyDescriptor GetDefaultProperty() => null;
        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);
        public object GetPropertyOwner(PropertyDescriptor pd) => this;

        private class HYPropertyDescriptor : PropertyDescriptor
        {
            private readonly HYProperty property;

            /// <summary>
            /// A null name is passed on as an empty string. Category and description travel as
            /// attributes, which the grid uses to group rows and to show help text.
            /// </summary>
            public HYPropertyDescriptor(HYProperty property)
                : base(property.Name ?? "", new Attribute[] { new CategoryAttribute(property.Category), new DescriptionAttribute(property.Description) })
            {
                this.property = property;
            }

            public override Type ComponentType => typeof(HYPropertys);
            public override bool IsReadOnly => true;
            public override Type PropertyType => property.Value == null ? typeof(string) : property.Value.GetType();
            public override bool CanResetValue(object component) => false;
            public override object GetValue(object component) => property.Value;
            public override void ResetValue(object component) { }
            public override void SetValue(object component, object value) { property.Value = value; }
            public override bool ShouldSerializeValue(object component) => false;
        }
    }
}
