/*
 * Base for element builders. The IBaseBuilder members are implemented explicitly and forward to
 * the protected abstract Build overloads, while the interface's Type string is read from the
 * subclass's ElementDescription. A subclass therefore supplies only its descriptor and the two
 * factory methods.
 */
using System;

using CalriVio.Model;
using CalriVio.Elements;
using CalriVio.Services;

namespace CalriVio.Elements.Factory
{
    public abstract class CInfoElementBuilder : PortalBuilder.Base.Factory.IBaseBuilder<IInfoElement>
    {
        public CInfoElementBuilder()
        {
        }

        #region Public Members
        public abstract CInfoElementDescriptor ElementDescription { get; }
        #endregion

        #region Protected Members
        protected abstract IInfoElement Build();
        protected abstract IInfoElement Build(object[] constructorValues);
        #endregion

        #region IInfoElementBuilder Members
        IInfoElement PortalBuilder.Base.Factory.IBaseBuilder<IInfoElement>.Build()
        {
            return Build();
        }

        IInfoElement PortalBuilder.Base.Factory.IBaseBuilder<IInfoElement>.Build(object[] constructorValues)
        {
            return Build(constructorValues);
        }

        /// <summary>
        /// For the video builder this yields "ucVideo".
        /// </summary>
        string PortalBuilder.Base.Factory.IBaseBuilder<IInfoElement>.Type
        {
            get
            {
                return this.ElementDescription.Type;
            }
        }
        #endregion
    }
}
