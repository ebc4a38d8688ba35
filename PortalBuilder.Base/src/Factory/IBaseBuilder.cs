/*
 * Contract for producing T instances, identified by a type string.
 */
namespace PortalBuilder.Base.Factory
{
    using System;

    public interface IBaseBuilder<T>
    {
        T Build();
        T Build(object[] constructorValues);
        string Type { get; }        
    }
}
