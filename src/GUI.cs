using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;

namespace CyveDex.GUI
{
	/// <summary>
	/// The outlines a CyveDex Control can take
	/// </summary>
	public enum Shapes
	{
		Square,
		RoundedSquare
	}

	/// <summary>
	/// Lets the designer expand a sub-object and write it out as a new object whose changed
	/// properties are then set
	/// </summary>
	public class ObjectTypeConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return new InstanceDescriptor(value.GetType().GetConstructor(Type.EmptyTypes), null, false);

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// The base of the objects a CyveDex Control holds, such as its States
	/// </summary>
	public class SubObjectBase
	{
		public event PropertyChangedEventHandler	PropertyChanged;
		public event ObjectSearchEventHandler		ObjectSearch;

		protected void OnPropertyChanged(string name)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(name));
		}

		/// <summary>
		/// Asks the owner to resolve a name; null when nothing answers
		/// </summary>
		protected object OnObjectSearch(string name)
		{
			return (ObjectSearch == null) ? null : ObjectSearch(name);
		}

		/// <summary>
		/// Resolves the names of other objects; a plain sub-object names none
		/// </summary>
		public virtual void Connect() {}

		/// <summary>
		/// Lets go of the objects found by Connect
		/// </summary>
		public virtual void Disconnect() {}
	}

	/// <summary>
	/// A collection of sub-objects that passes on their changes and searches
	/// </summary>
	public class SubObjectCollection : CollectionBase
	{
		public event PropertyChangedEventHandler	PropertyChanged;
		public event ObjectSearchEventHandler		ObjectSearch;

		#region Item hooks
		private void Hook(object item)
		{
			((SubObjectBase) item).PropertyChanged += OnItemPropertyChanged;
			((SubObjectBase) item).ObjectSearch += OnItemObjectSearch;
			OnItemPropertyChanged(this, new PropertyChangedEventArgs("Item[]"));
		}

		private void Unhook(object item)
		{
			((SubObjectBase) item).PropertyChanged -= OnItemPropertyChanged;
			((SubObjectBase) item).ObjectSearch -= OnItemObjectSearch;
		}

		protected override void OnInsertComplete(int index, object value)
		{
			Hook(value);
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			Unhook(oldValue);
			Hook(newValue);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			Unhook(value);
			OnItemPropertyChanged(this, new PropertyChangedEventArgs("Item[]"));
		}

		protected override void OnClear()
		{
			foreach (object item in InnerList)
				Unhook(item);
		}

		protected override void OnClearComplete()
		{
			OnItemPropertyChanged(this, new PropertyChangedEventArgs("Item[]"));
		}

		private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
				PropertyChanged(sender, e);
		}

		private object OnItemObjectSearch(string name)
		{
			return (ObjectSearch == null) ? null : ObjectSearch(name);
		}
		#endregion

		/// <summary>
		/// True while the collection holds one item that differs in nothing from its defaults
		/// </summary>
		public bool IsDefaultState()
		{
			if (Count != 1)
				return false;

			foreach (PropertyDescriptor prop in TypeDescriptor.GetProperties(List[0]))
				if (prop.ShouldSerializeValue(List[0]))
					return false;

			return true;
		}

		public void Connect()
		{
			foreach (SubObjectBase item in InnerList)
				item.Connect();
		}

		public void Disconnect()
		{
			foreach (SubObjectBase item in InnerList)
				item.Disconnect();
		}
	}
}
