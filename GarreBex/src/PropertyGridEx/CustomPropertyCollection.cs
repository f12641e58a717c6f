using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace GarreBex.PropertyGridEx
{
	/// <summary>
	/// The custom properties of a <see cref="PropertyGridEx"/>. The grid shows the collection
	/// itself: as a type descriptor it offers one property per item of a visible category.
	/// </summary>
	public class CustomPropertyCollection : IEnumerable<CustomProperty>, ICustomTypeDescriptor
	{
		private readonly List<CustomProperty> items = new List<CustomProperty>();
		private readonly List<string> hiddenCategories = new List<string>();
		private readonly PropertyGridEx owner;

		public CustomPropertyCollection(PropertyGridEx owner)
		{
			this.owner = owner;
		}

		internal PropertyGridEx Owner
		{
			get { return owner; }
		}

		/// <summary>Adds a property bound to the member of the binding source's current item.</summary>
		public void Add(string name, string displayName, string category, BindingSource dataReference, string dataMember)
		{
			items.Add(new CustomProperty(this, name, displayName, category, dataReference, dataMember));
		}

		/// <summary>Adds a property bound to the member of the given object.</summary>
		public void Add(string name, string displayName, string category, ref object dataSource, string dataMember)
		{
			items.Add(new CustomProperty(this, name, displayName, category, dataSource, dataMember));
		}

		/// <summary>The item at the index; -1 is the item added last.</summary>
		public CustomProperty this[int index]
		{
			get { return items[index == -1 ? items.Count - 1 : index]; }
		}

		/// <summary>The item with this name, or null.</summary>
		public CustomProperty this[string name]
		{
			get { return items.Find(delegate(CustomProperty item) { return item.Name == name; }); }
		}

		public int Count
		{
			get { return items.Count; }
		}

		public void Clear()
		{
			items.Clear();
		}

		/// <summary>Shows or hides every property of the category.</summary>
		public void SetCategoryVisibility(string category, bool visible)
		{
			hiddenCategories.Remove(category);
			if (!visible)
				hiddenCategories.Add(category);
		}

		public IEnumerator<CustomProperty> GetEnumerator()
		{
			// A copy, so items may be changed while they are enumerated.
			return new List<CustomProperty>(items).GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#region ICustomTypeDescriptor

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
			foreach (CustomProperty item in items)
			{
				if (!hiddenCategories.Contains(item.Category))
					descriptors.Add(new CustomProperty.CustomPropertyDescriptor(item));
			}
			return new PropertyDescriptorCollection(descriptors.ToArray());
		}

		public PropertyDescriptorCollection GetProperties()
		{
			return GetProperties(null);
		}

		public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
		public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
		public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
		public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
		public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
		public EventDescriptor GetDefaultEvent() { return null; }
		public PropertyDescriptor GetDefaultProperty() { return null; }
		public object GetEditor(Type editorBaseType) { return null; }
		public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
		public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }

		#endregion
	}
}
