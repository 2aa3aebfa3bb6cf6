using System;
using System.ComponentModel;
using System.Reflection;
using System.Resources;

namespace WPF
{
	/// <summary>
	/// A property grid category whose text is the resource of the given key, looked up through the static
	/// ResourceManager property of the resource type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class CategoryLocalizedAttribute : CategoryAttribute
	{
		private readonly Type m_resourceType;

		public CategoryLocalizedAttribute(Type resourceType, string resourceKey) : base(resourceKey)
		{
			m_resourceType = resourceType;
		}

		protected override string GetLocalizedString(string value)
		{
			return GetResourceString(m_resourceType, value);
		}

		internal static string GetResourceString(Type resourceType, string resourceKey)
		{
			PropertyInfo property = resourceType.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			return ((ResourceManager)property.GetValue(null, null)).GetString(resourceKey);
		}
	}

	/// <summary>A property grid display name taken from the resource of the given key.</summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class DisplayNameLocalizedAttribute : DisplayNameAttribute
	{
		public DisplayNameLocalizedAttribute(Type resourceType, string resourceKey)
			: base(CategoryLocalizedAttribute.GetResourceString(resourceType, resourceKey))
		{
		}
	}
}
