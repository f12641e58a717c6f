using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace GarreBex.PropertyGridEx
{
	/// <summary>
	/// One row of a <see cref="PropertyGridEx"/>: a caption in a category whose value is a member
	/// (DataMember) of a binding source's current item or of an object. With a list DataSource the
	/// value is chosen from that list: the list shows DisplayMember and stores ValueMember. A
	/// property that is read-only or not Enabled cannot be changed in the grid. A null value is
	/// stored as DBNull in data rows.
	/// </summary>
	public class CustomProperty
	{
		private readonly CustomPropertyCollection owner;
		private readonly string name;
		private string displayName;
		private string category;
		private object dataReference;
		private string dataMember;
		private object dataSource;
		private string displayMember;
		private string valueMember;
		private bool isReadOnly;
		private bool enabled = true;

		internal CustomProperty(CustomPropertyCollection owner, string name, string displayName, string category, object dataReference, string dataMember)
		{
			this.owner = owner;
			this.name = name;
			this.displayName = displayName;
			this.category = category;
			this.dataReference = dataReference;
			this.dataMember = dataMember;
		}

		public string Name
		{
			get { return name; }
		}

		public string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		public string Category
		{
			get { return category; }
			set { category = value; }
		}

		public bool IsReadOnly
		{
			get { return isReadOnly; }
			set { isReadOnly = value; }
		}

		public bool Enabled
		{
			get { return enabled; }
			set { enabled = value; }
		}

		/// <summary>
		/// The list the value is chosen from (a binding source, list or list source). Any other
		/// object given here becomes the object the value is read from, as for a property added
		/// with an object.
		/// </summary>
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				if (value == null || value is IList || value is IListSource)
					dataSource = value;
				else
					dataReference = value;
			}
		}

		public string DisplayMember
		{
			get { return displayMember; }
			set { displayMember = value; }
		}

		public string ValueMember
		{
			get { return valueMember; }
			set { valueMember = value; }
		}

		/// <summary>The member's value (null for DBNull or when there is no current item).</summary>
		public object Value
		{
			get
			{
				object item = currentItem;
				PropertyDescriptor member = memberDescriptor;
				if (item == null || member == null)
					return null;
				object value = member.GetValue(item);
				return value == DBNull.Value ? null : value;
			}
			set
			{
				setValue(value);
				if (owner.Owner != null)
					owner.Owner.Refresh();
			}
		}

		private void setValue(object value)
		{
			object item = currentItem;
			PropertyDescriptor member = memberDescriptor;
			if (item == null || member == null)
				return;
			member.SetValue(item, value ?? (item is System.Data.DataRowView ? (object)DBNull.Value : null));
		}

		/// <summary>Type of the member's value (string when it cannot be told).</summary>
		public Type ValueType
		{
			get
			{
				PropertyDescriptor member = memberDescriptor;
				return member != null ? member.PropertyType : typeof(string);
			}
		}

		private object currentItem
		{
			get
			{
				BindingSource bindingSource = dataReference as BindingSource;
				if (bindingSource != null)
					return bindingSource.IsBindingSuspended ? null : bindingSource.Current;
				return dataReference;
			}
		}

		private PropertyDescriptor memberDescriptor
		{
			get
			{
				BindingSource bindingSource = dataReference as BindingSource;
				if (bindingSource != null)
					return bindingSource.GetItemProperties(null).Find(dataMember, false);
				return dataReference != null ? TypeDescriptor.GetProperties(dataReference).Find(dataMember, false) : null;
			}
		}

		private IList list
		{
			get
			{
				IListSource source = dataSource as IListSource;
				return source != null ? source.GetList() : dataSource as IList;
			}
		}

		private static object member(object item, string name)
		{
			if (string.IsNullOrEmpty(name))
				return item;
			PropertyDescriptor descriptor = TypeDescriptor.GetProperties(item).Find(name, false);
			return descriptor != null ? descriptor.GetValue(item) : null;
		}

		/// <summary>The list's display text for a value, or null when the value is not in the list.</summary>
		private string displayText(object value)
		{
			if (list == null || value == null)
				return null;
			foreach (object item in list)
			{
				if (Equals(member(item, valueMember), value))
					return Convert.ToString(member(item, displayMember), CultureInfo.CurrentCulture);
			}
			return null;
		}

		public override string ToString()
		{
			return name;
		}

		/// <summary>Describes a custom property to the property grid.</summary>
		public class CustomPropertyDescriptor : PropertyDescriptor
		{
			private readonly CustomProperty property;

			public CustomPropertyDescriptor(CustomProperty property)
				: base(property.Name, new Attribute[] { new CategoryAttribute(property.Category) })
			{
				this.property = property;
			}

			/// <summary>The custom property this describes.</summary>
			public object CustomProperty
			{
				get { return property; }
			}

			public override string DisplayName
			{
				get { return property.DisplayName; }
			}

			public override string Category
			{
				get { return property.Category; }
			}

			public override Type ComponentType
			{
				get { return typeof(CustomPropertyCollection); }
			}

			public override bool IsReadOnly
			{
				get { return property.IsReadOnly || !property.Enabled; }
			}

			public override Type PropertyType
			{
				get { return property.ValueType; }
			}

			public override TypeConverter Converter
			{
				get { return property.list != null ? new LookupConverter(property) : base.Converter; }
			}

			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override object GetValue(object component)
			{
				return property.Value;
			}

			public override void SetValue(object component, object value)
			{
				property.setValue(value);
				OnValueChanged(component, EventArgs.Empty);
			}

			public override void ResetValue(object component)
			{
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}

		/// <summary>Shows a looked-up value by its display text and offers the list's values.</summary>
		private class LookupConverter : TypeConverter
		{
			private readonly CustomProperty property;

			public LookupConverter(CustomProperty property)
			{
				this.property = property;
			}

			public override bool GetStandardValuesSupported(ITypeDescriptorContext context) { return true; }
			public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) { return true; }

			public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				ArrayList values = new ArrayList();
				foreach (object item in property.list)
					values.Add(member(item, property.valueMember));
				return new StandardValuesCollection(values);
			}

			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string text = value as string;
				if (text == null)
					return base.ConvertFrom(context, culture, value);
				if (text.Length == 0)
					return null;
				foreach (object item in property.list)
				{
					if (Convert.ToString(member(item, property.displayMember), culture) == text)
						return member(item, property.valueMember);
				}
				throw new FormatException(text);
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				if (destinationType == typeof(string))
					return property.displayText(value) ?? (value == null ? string.Empty : Convert.ToString(value, culture));
				return base.ConvertTo(context, culture, value, destinationType);
			}
		}
	}
}
