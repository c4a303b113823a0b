namespace LorbeRel.MVC
{
    /// <summary>
    /// Interface that is responsible for controlling the view and model
    /// </summary>
    public interface IController
    {
        /// <summary>
        /// Controller that wires a view to a model.
        /// </summary>
        IView View { get; set; }
        IModel Model { get; set; }
        void view_ViewEvent(object sender, ViewEventArgs args);
    }
}
