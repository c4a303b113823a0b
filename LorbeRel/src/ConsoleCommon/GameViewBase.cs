using LorbeRel;
using LorbeRel.Outpost;
using LorbeRel.ConsoleCommon;
using LorbeRel.Merit;



namespace LorbeRel.ConsoleCommon
{
    /// <summary>
    /// Base Game View.
    /// </summary>
    public class GameViewBase : LorbeRel.Outpost.OutpostViewBase
    {
        /// <summary>
        /// Trigger this action to occur. This method invokes the ViewEvent method, overrideable for more specific views.
        /// </summary>
        /// <param name="action">The action to trigger.</param>
        /// <param name="container">The exit value container with the result(s) for the action.</param>
        public void TriggerEvent(LorbeRel.Outpost.UserActions action, LorbeRel.Merit.ValuesContainer container = null)
        {
            // The action is stored under the UserAction key as volatile, so ClearVolatiles removes
            // it again.
            var actionContainer = LorbeRel.Merit.ValuesContainer.CreateFor(
                    FSMStrings.UserAction, (long)action, LorbeRel.Merit.Scope.Volatile);
            
            if (container == null)
            {
                // With no container from the caller, the action container alone is sent.
                container = actionContainer;
            }
            else
            {
                // The caller's container is changed in place and then sent as the result.
                container.AddValues(actionContainer);
            }

            // The action value goes through twice, once as the event type and once inside the
            // container.
            this.ViewEvent(container, (int)action);
        }
    }
}
