namespace CalriVio.Elements
{
    using CalriVio.Elements.Factory;
    using CalriVio.Model;
    using CalriVio.Services;


    /// <summary>
    /// This class builds sequence elements.
    /// </summary>
    public class CInfoSequenceBuilder : CalriVio.Elements.Factory.CInfoElementBuilder
    {
		/// <summary>
		/// Element information for a UserControl
		/// </summary>
        public override CalriVio.Model.CInfoElementDescriptor ElementDescription
        {
            get
            {
                // Builds a new descriptor on each read. ElementName equals the localized display
                // name, and Type holds the class name without its namespace.
                CInfoElementDescriptor description = new CInfoElementDescriptor();
                description.DisplayName = Services.cydeNex.Language.GetString("STR_ELEMENT_SEQUENCE");
                description.ElementName = description.DisplayName;
                description.Type = typeof(ucInfoSequence).Name;

                return description;
            }
        }

        /// <summary>
        /// Build a new UserControl
        /// </summary>
        /// <returns>An object with an IInfoElement interface</returns>
        protected override IInfoElement Build()
        {
            return new ucInfoSequence();
        }

		/// <summary>
        /// Build a new UserControl
        /// </summary>
        /// <returns>An object with an IInfoElement interface</returns>
        protected override IInfoElement Build(object[] constructorValues)
        {
            // The constructor values are ignored, so the result matches Build().
            return new ucInfoSequence();
        }
    }
}
