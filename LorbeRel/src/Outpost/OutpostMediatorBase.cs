/*
 * Runs outposts as the states of a finite state machine whose state names come from a transition
 * table. When the base machine gathers a state by name, the override requires the state factory to
 * return an outpost controller. It then fetches the view registered under the same name from the
 * view factory and initializes the controller with that view and the single model passed in.
 * CurrentView reads the view of whichever outpost is the current state.
 */
using System;
using System.Linq;
using LorbeRel.Industry;
using LorbeRel.Progress;

namespace LorbeRel.Outpost
{
    public class OutpostMediatorBase : FSM
    {
        private IProvider _viewFactory;
        OutpostModelBase outPostModel;
        public IOutpostViewBase CurrentView
        {
            get
            {
                OutpostControllerBase<OutpostModelBase, IOutpostViewBase> outpost = CurrentState as OutpostControllerBase<OutpostModelBase, IOutpostViewBase>;
                // Yields null when there is no current state or it is not an outpost controller.
                if (outpost == null) return null;
                return outpost.View;

            }
        }

        /// <summary>
        /// FindAllStates collects both source and target names, so every state named in the table
        /// is passed to the base machine.
        /// </summary>
        public OutpostMediatorBase(TransitionTable outpostTransitionTable, IProvider stateFactory, IProvider viewFactory, OutpostModelBase model, string entryState = "")
            : base(outpostTransitionTable.FindAllStates().ToArray(), entryState, stateFactory)
        {
            TransitionTable = outpostTransitionTable;
            _viewFactory = viewFactory;
            outPostModel = model;
        }

        public override IState GatherState(string stateName)
        {
            IState baseState = base.GatherState(stateName);
            OutpostControllerBase<OutpostModelBase, IOutpostViewBase> outpost = baseState as OutpostControllerBase<OutpostModelBase, IOutpostViewBase>;
            // Any other kind of state aborts gathering, because the view and model wiring below
            // needs an outpost controller.
            if (outpost == null) throw new Exception("Outpostfactory did not create an outpost.");

            // The view is looked up under the outpost's Name, so the view factory is keyed by the
            // same names as the states.
            IOutpostViewBase outpostView = _viewFactory.Get<IOutpostViewBase>(outpost.Name);
            // Every outpost receives the same model object that was given to the constructor.
            outpost.Initialize(outpostView, outPostModel);
            outpost.StateEntered += new StateEnteredHandler(outpost_StateEntered);
            return outpost;

        }

        void outpost_StateEntered(object sender)
        {
            OutpostControllerBase<OutpostModelBase, IOutpostViewBase> outpost = sender as OutpostControllerBase<OutpostModelBase, IOutpostViewBase>;
            // Only checks the sender type, throwing when it is not an outpost controller.
            if (outpost == null)
                throw new Exception("Outpost did not send an outpost.");


        }
    }
}
