using PortalBuilder.Base.Factory;

namespace PortalBuilder.IDE
{
    #region Public Classes
    
    /// <summary>
    /// abstrakte Klasse zur Erstellung von IModelDesignern
    /// </summary>
    public abstract class ModelDesignerBuider : IBaseBuilder<IModelDesigner>
    {
        #region IBaseBuilder<IModelDesigner> Members

        /// <summary>
        /// Creates a designer; the overload takes constructor arguments.
        /// </summary>
        public abstract IModelDesigner Build();

        public abstract IModelDesigner Build(object[] constructorValues);
        
  
        #endregion

        #region Public methods

        /// <summary>
        /// Names the kind of designer this builder creates.
        /// </summary>
        public abstract string Type { get; }
        #endregion
    }

    /// <summary>
    /// Factory zum erstellen von IModelDesignern
    /// </summary>
    public sealed class oXModelDesignerFactory : oXFactory<IModelDesigner, ModelDesignerBuider >
    {
    }
    
    #endregion
}
