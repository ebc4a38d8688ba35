/*
 * Contract for a registry of builders that each produce TObj. The constraint ties TBuilder to
 * IBaseBuilder<TObj>, so builder lookups and Create calls both take a type string.
 */
namespace PortalBuilder.Base.Factory
{
    using System.Collections.Generic;
 
    public interface IBaseFactory<TObj, TBuilder> where TBuilder: IBaseBuilder<TObj>
    {
        void AddBuilder(TBuilder builder);
        void AddBuilder(TBuilder builder, bool repalce);
        TBuilder GetBuilder(string type);
        TObj Create(string type);
        TObj Create(string type, object[] constructorValues);
        ICollection<TBuilder> GetAllBulders();
        ICollection<string> GetAllBulderTypes();
    }
}
