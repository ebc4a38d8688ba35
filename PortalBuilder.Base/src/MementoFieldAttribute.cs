using System;

namespace PortalBuilder.Base
{
	/// <summary>
	/// Represents custom attribute for types that are applied on field
	/// Usualy these fields are values that have effect on appearance of type (Color, Backcolor, etc);
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class MementoFieldAttribute : Attribute
	{

		/// <summary>
		/// Creates new instance of MementoFieldAttribute
		/// </summary>
		public MementoFieldAttribute()
		{
		}


	}
}
