/*
 * Registers this assembly's element builders, an icon service and its menu commands with the host
 * when the assembly-level Addin attribute's BildItems runs. All eight builders go into the shared
 * IInfoElement factory before any service is touched. There is one builder for each element kind:
 * clock, text, image, video, web, slide show, sequence and RSS.
 */
using System.Windows.Forms;
using PortalBuilder.Base;
using PortalBuilder.Base.Factory;
using CalriVio.Model;
using CalriVio.Services;

[assembly: CalriVio.Elements.Addin]

namespace CalriVio.Elements
{
	using Factory;

	public class Addin : AddinAttribute
	{
		public override void BildItems()
		{
			base.BildItems();
			oXFactory<IInfoElement, CInfoElementBuilder>.Factory.AddBuilder(new CInfoClockBuilder());
			oXFactory<IInfoElement, CInfoElementBuilder>.Factory.AddBuilder(new CInfoTextBuilder());
			oXFactory<IInfoElement, CInfoElementBuilder>.Factory.AddBuilder(new CInfoImageBuilder());
			oXFactory<IInfoElement, CInfoElementBuilder>.Factory.AddBuilder(new CInfoVideoBuilder());
			oXFactory<IInfoElement, CInfoElementBuilder>.Factory.AddBuilder(new CInfoWebBuilder());
			oXFactory<IInfoElement, CInfoElementBuilder>.Factory.AddBuilder(new CInfoSlideShowBuilder());
			oXFactory<IInfoElement, CInfoElementBuilder>.Factory.AddBuilder(new CInfoSequenceBuilder());
			oXFactory<IInfoElement, CInfoElementBuilder>.Factory.AddBuilder(new CInfoRSSBuilder());

			ixraNorServices.Services.AddService(new ElementsIconsService());
			// The menu service must already be registered, because a missing one gives null here
			// and the next call then throws.
			IMenuService iMenuService = (IMenuService)ixraNorServices.Services.GetService(typeof(IMenuService));
			iMenuService.AddMenuCommand(this.GetType().Assembly);
		}

	}
}
