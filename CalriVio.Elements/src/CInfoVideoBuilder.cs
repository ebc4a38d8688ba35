/*
 * Registers the video element with the element factory. Its descriptor carries a localized display
 * name, which is reused as the element name, and the type name "ucVideo". Both Build overloads
 * return a new default ucVideo.
 */
using System;
using System.Text;

using CalriVio.Model;
using CalriVio.Elements.Factory;
using CalriVio.Services;

namespace CalriVio.Elements
{
    public class CInfoVideoBuilder : CInfoElementBuilder
    {
        #region CInfoElementBuilder Members
        public override CInfoElementDescriptor ElementDescription
        {
            get
            {
                // A new descriptor is built on every read.
                CInfoElementDescriptor descriptor = new CInfoElementDescriptor();
                descriptor.DisplayName = cydeNex.Language.GetString("STR_ELEMENT_VIDEO");
                descriptor.ElementName = descriptor.DisplayName;
                descriptor.Type = typeof(ucVideo).Name;
                return descriptor;
            }
        }
        #endregion

        protected override IInfoElement Build()
        {
            return new ucVideo();
        }

        protected override IInfoElement Build(object[] constructorValues)
        {
            return new ucVideo();
        }
    }
}
