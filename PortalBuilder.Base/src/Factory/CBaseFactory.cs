/*
 * Keeps one builder per type string and creates objects by delegating to the builder registered
 * under the requested string. The key is the builder's own Type value, so builders derived from
 * CBaseBuider share a key for the same TObj, and a second such builder is rejected unless it is
 * added with replace set. Both Create overloads pass either no arguments or an argument array to
 * the builder, and throw InvalidOperationException when no builder is registered.
 */
using System;
using System.Collections.Generic;

namespace PortalBuilder.Base.Factory
{
    public class CBaseFactory<TObj, TBuilder> : IBaseFactory<TObj, TBuilder> where TBuilder : IBaseBuilder<TObj>
    {
        protected Dictionary<string,TBuilder> m_Buiders = new Dictionary<string, TBuilder>();
        public CBaseFactory()
        { 

        }
        #region IBaseFactory<TObj,TBuilder> Members

        public virtual void AddBuilder(TBuilder builder)
        {
            if (!m_Buiders.ContainsKey(builder.Type))
            {
                m_Buiders.Add(builder.Type, builder);
            }
            else
            {
                string err = string.Format("Duplicate builder for: {0} ",  builder.Type);
                throw new InvalidOperationException(err);
            }
        }

        public virtual void AddBuilder(TBuilder builder, bool repalce)
        { 
            // With replace set, an existing builder under the same key is overwritten; without it
            // the call falls back to the throwing overload.
            if(repalce)
            { 
                if (!m_Buiders.ContainsKey(builder.Type))
                {
                    m_Buiders.Add(builder.Type, builder);
                }
                else
                { 
                    m_Buiders[builder.Type] = builder;
                }
            }
            else
            {
                AddBuilder(builder);
            }
        }

        public virtual TBuilder GetBuilder(string type)
        {
            // attempt to get the builder assicitaed with the given type
            TBuilder builder = default(TBuilder);
            // TryGetValue sets builder to default(TBuilder) when the key is missing, which is null
            // for reference-type builders; a null type throws ArgumentNullException.
            m_Buiders.TryGetValue(type, out builder);
            return builder;
        }

        public virtual TObj Create(string type)
        {
            // Get the builder and use it to create the type
            TBuilder builder = GetBuilder(type);

            if (builder != null)
            {
                return builder.Build();
            }
            else
            {
                string err = string.Format("There is no builder available for the: {0} ", type);
                throw new InvalidOperationException(err);
            }
        }

        public virtual TObj Create(string type, object[] constructorValues)
        {
            TBuilder builder = GetBuilder(type);

            if (builder != null)
            {
                return builder.Build(constructorValues);
            }
            else
            {
                string err = string.Format("There is no builder available for the: {0} ", type);
                throw new InvalidOperationException(err);
            }
        }

        public virtual ICollection<TBuilder> GetAllBulders()
        {
            // The returned collections are live views of the dictionary, so they also show
            // builders added later.
            return m_Buiders.Values;
        }

        public virtual ICollection<string> GetAllBulderTypes()
        {
            return m_Buiders.Keys;
        }

        #endregion
    }
}
