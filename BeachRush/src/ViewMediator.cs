/*
 * Drives view transitions through the outpost mediator base. After each base update it adds the
 * shared BRGameState values to the current view's model values. This lets every view read game
 * state. The game state is fetched from the IoC container once, at construction.
 */
using LorbeRel;
using LorbeRel.Industry;
using LorbeRel.Merit;
using LorbeRel.Outpost;
using LorbeRel.Progress;
using System;

namespace BeachRush
{
    public class ViewMediator : OutpostMediatorBase
    {
        public ViewMediator(TransitionTable table,
            IProvider stateFactory,
            IProvider viewFactory,
            OutpostModelBase model,
            string entryState = "")
            : base(table, stateFactory, viewFactory, model, entryState)
        {
            StateProgressFulfilled += viewMediator_StateProgressFulfilled;
            GameState = IocContainer.GetStatic<BRGameState>();
        }

        public override void Update(ValuesContainer values)
        {
            base.Update(values);
            // This runs after base.Update, so the view that is current after the update gets the
            // values.
            CurrentView.Model.Values.AddValues(GameState.Values);
        }

        BRGameState GameState;

        void viewMediator_StateProgressFulfilled(object sender, StateProgressFulfilledEventArgs args)
        {
            // A sender that is not a ViewMediator throws; otherwise nothing happens.
            ViewMediator viewMediator = sender as ViewMediator;
            if (viewMediator == null)
            {
                throw new Exception("No viewcontroller sent.");
            }
        }
    }
}
