/*
 * Base builder that reports the full name of TObj as its Type, which CBaseFactory uses as the
 * lookup key; for TObj List<int> that is System.Collections.Generic.List`1[System.Int32].
 */
using System;

namespace PortalBuilder.Base.Factory
{
    public abstract class CBaseBuider<TObj> : IBaseBuilder<TObj>
    {
        protected string m_Type = string.Empty;
        public CBaseBuider()
        {
            m_Type = typeof(TObj).ToString();
        }

        #region IBaseBuilder<TObj> Members

        public abstract TObj Build();

        public virtual string Type
        {
            get { return m_Type; }
        }

        #endregion

        #region IBaseBuilder<TObj> Members


        public abstract TObj Build(object[] constructorValues);

        #endregion
    }
}
