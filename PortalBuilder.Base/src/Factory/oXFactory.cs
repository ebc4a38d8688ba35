/*
 * Static access point for one factory per TObj and TBuilder pair, since each closed generic type
 * has its own static fields. Factory creates a CBaseFactory on first use behind a double-checked
 * lock. AttachFactory replaces whatever factory is held, including a default one already handed
 * out.
 */
namespace PortalBuilder.Base.Factory
{
    public class oXFactory<TObj,TBuilder> where TBuilder : IBaseBuilder<TObj>
    {
        protected static IBaseFactory<TObj, TBuilder> m_Factory = null;
        protected static object objLock = new object();

        protected oXFactory() 
        {
        }

        public static IBaseFactory<TObj,TBuilder> Factory
        {
            get 
            {
                    if (oXFactory<TObj,TBuilder>.m_Factory == null)
                    {
                        lock (objLock)
                        {
                            if (oXFactory<TObj, TBuilder>.m_Factory == null)
                            {
                                oXFactory<TObj, TBuilder>.m_Factory = new CBaseFactory<TObj, TBuilder>(); ;
                            }
                        }
                    }
                    return oXFactory<TObj, TBuilder>.m_Factory;
            }
           
        }

        public static void AttachFactory(IBaseFactory<TObj, TBuilder> factory)
        {
            oXFactory<TObj, TBuilder>.m_Factory = factory;
        }
    }
}
