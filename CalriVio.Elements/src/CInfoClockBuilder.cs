/*
 * Describes and creates clock elements for the CInfoElementBuilder base: a descriptor with a
 * localized name and the type name "ucClock", and a new ucClock for each build.
 */
using System;
using System.Text;

using CalriVio.Model;
using CalriVio.Services;
using CalriVio.Elements.Factory;

namespace CalriVio.Elements
{
    public class CInfoClockBuilder : CInfoElementBuilder
    {
        #region Public Properties

        public override CInfoElementDescriptor ElementDescription
        {
            get
            {
                CInfoElementDescriptor descriptor = new CInfoElementDescriptor();
                descriptor.DisplayName = cydeNex.Language.GetString("STR_ELEMENT_CLOCK");
                descriptor.ElementName = descriptor.DisplayName;
                // The type string "ucClock" is the same key ElementsIconsService maps to the clock
                // icon.
                descriptor.Type = typeof(ucClock).Name;
                return descriptor;
            }
        }

        #endregion

        #region Protected Methods
        protected override IInfoElement Build()
        {
            return new ucClock();
        }

        /// <summary>
        /// constructorValues is ignored, so the result is the same as the parameterless build.
        /// </summary>
        protected override IInfoElement Build(object[] constructorValues)
        {
            return new ucClock();
        }
        #endregion
    }
}
