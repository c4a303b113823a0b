/*
 * Callback signature for the ViewEvent that ControllerBase subscribes to when it is constructed.
 */
namespace LorbeRel.MVC
{
    public delegate void ViewEventHandler(object sender, ViewEventArgs args);
}
