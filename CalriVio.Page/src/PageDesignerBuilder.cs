using PortalBuilder.IDE;

namespace CalriVio.Page
{
    /// <summary>
    /// Builds page designers for oXModelDesignerFactory, under the page's type name.
    /// </summary>
    public class PageDesignerBuilder : ModelDesignerBuider
    {
        public override IModelDesigner Build()
        {
            return new ucPageDesigner();
        }

        public override IModelDesigner Build(object[] constructorValues)
        {
            return new ucPageDesigner();
        }

        public override string Type
        {
            get { return typeof(ucPage).Name; }
        }
    }
}
