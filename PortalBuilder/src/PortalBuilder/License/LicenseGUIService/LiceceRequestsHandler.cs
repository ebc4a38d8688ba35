/*
 * Declares a callback signature that receives an array of CApplication products.
 */
namespace PortalBuilder.License.LicenseGUIService
{
    internal delegate void LiceceRequestsHandler(Base.License.CApplication[] products);
}
