namespace LorbeRel.MVC
{
    /// <summary>
    /// Interface that defines the view for the MVC-pattern.
    /// </summary>
    public interface IView
    {
        /// <summary>
        /// Views raise this event for their controller.
        /// </summary>
        event ViewEventHandler ViewEvent;
    }

}
