/*
 * Signature for handlers that receive the sender and an ElementActionEventArgs.
 */
namespace CalriVio.Page
{
    public delegate void OnElementActionHandler(object sender, ElementActionEventArgs args);
}
