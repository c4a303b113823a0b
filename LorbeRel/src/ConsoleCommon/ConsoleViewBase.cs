using LorbeRel.Outpost;
using LorbeRel.GameCommon;

namespace LorbeRel.ConsoleCommon
{
    /// <summary>
    /// A ConsoleView for the outpost.
    /// </summary>
    public abstract class ConsoleViewBase : GameViewBase
    {
        /// <summary>
        /// The view model for this console view to access game data.
        /// </summary>
        public ViewModel CurrentViewModel { get { return this.Model as ViewModel; } }

        /// <summary>
        /// Is called every cycle.
        /// </summary>
        public abstract void Update();

        /// <summary>
        /// Has to be overridden, this is the action to show the view.
        /// </summary>
        public abstract void ShowView();

        /// <summary>
        /// Subscribers to OnPopupOpening are notified before the console is pushed down.
        /// </summary>
        public override void Open()
        {
            base.Open();

            // A run of blank lines with a marker pushes the previous view out of sight on the
            // console.
            TalbeVan.Log("\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n\n===\n\n\n\n\n");
        }

        
    }
}
