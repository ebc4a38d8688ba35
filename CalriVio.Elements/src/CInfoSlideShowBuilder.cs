/*
 * Describes the slide show element to the factory and creates it. The display name is a localized
 * string, the element name repeats it, and Type is the class name ucSlideShow. Both Build
 * overloads return a new ucSlideShow and ignore any constructor values.
 */
using System;
using System.Text;
using System.Windows.Forms;
using PortalBuilder.Base;
using CalriVio.Model;
using CalriVio.Services;

namespace CalriVio.Elements
{
	using Factory;
	public class CInfoSlideShowBuilder : CInfoElementBuilder
	{
		public override CInfoElementDescriptor ElementDescription
		{
			get
			{
				CInfoElementDescriptor cElementDescriptor = new CInfoElementDescriptor();
				cElementDescriptor.DisplayName = CalriVio.Services.cydeNex.Language.GetString("STR_ELEMENT_SLIDESHOW");
				cElementDescriptor.ElementName = cElementDescriptor.DisplayName;
				cElementDescriptor.Type = typeof(ucSlideShow).Name;
				return cElementDescriptor;
			}
		}

		protected override IInfoElement Build()
		{
			return new ucSlideShow();
		}

		protected override IInfoElement Build(object[] constructorValues)
		{
			return new ucSlideShow();
		}
	}
}
