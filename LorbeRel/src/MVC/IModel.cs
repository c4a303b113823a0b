namespace LorbeRel.MVC
{
    /// <summary>
    /// Interface that defines a model for the MVC-pattern.
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// Models flag changes for their observers.
        /// </summary>
        bool Changed { get; }
        void SetChanged();

    }
}
