using System;

namespace LorbeRel.MVC
{
    /// <summary>
    /// The base for the outpost model.
    /// </summary>
    public class ModelBase : IModel
    {
        /// <summary>
        /// Notifies that this Model has changed.
        /// </summary>
        public void SetChanged()
        {
            // Nothing shown here clears the flag again, so once set, Changed stays true.
            changed = true;
        }

        /// <summary>
        /// Whether this Model is changed.
        /// </summary>
        public bool Changed { get { return changed; } }
        private Boolean changed = false;

    }
}
