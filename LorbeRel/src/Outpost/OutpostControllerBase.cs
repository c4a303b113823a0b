using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.Progress;
using LorbeRel.Entity;
using LorbeRel.Merit;

namespace LorbeRel.Outpost
{
    /// <summary>
    /// OutpostControllerBase
    /// This class handles the (通信) between OutpostModel and OutpostView.
    /// </summary>
    public class OutpostControllerBase<M, V> : State
        where M : OutpostModelBase
        where V : IOutpostViewBase
    {
        /// <summary>
        /// Construct a OutpostController.
        /// </summary>
        /// <param name="view">The View it controlls.</param>
        /// <param name="model">The Model it controlls.</param>
        public OutpostControllerBase(string name, V view, M model) : base(name)
        {
            // The base constructor has already created CurrentValues before the model and view are
            // attached here.
            Initialize(view, model);
        }

        /// <summary>
        /// Initializes this OutpostController with given Model and View.
        /// </summary>
        /// <param name="view">The View to initialize.</param>
        /// <param name="model">The Model to initialize.</param>
        public void Initialize(V view, M model)
        {
            _Initialize(view, model);
        }

        /// <summary>
        /// Initializes the view and model. This method is private for OutpostController to use. Marked private so its not also overridden.
        /// </summary>
        /// <param name="view">Any object that implements IOutpostViewBase</param>
        /// <param name="model">Any object that inherits OutpostModelBase</param>
        private void _Initialize(V view, M model)
        {
            // The model is set before the view, so View.Model below gets the same instance.
            Model = model;
            View = view;

            // A null view is allowed. ViewControllerFactory creates controllers without one.
            if (View != null)
            {
                View.Model = model;
            }
        }

        public V _view;
        /// <summary>
        /// The View component of the outpost. (MVC).
        /// </summary>
        public V View { 
            get {
                return _view;
            } 
            private set { 
                _view = value;

                if (_view != null) {
                    // Each assignment of a view adds another handler. Setting the same view twice
                    // makes every view event progress the state twice.
                    _view.OutpostViewEvent += new OutpostViewEventHandler(view_OutpostViewEvent);
                }
            } 
        }

        /// <summary>
        /// The Model component of the outpost. (MVC).
        /// </summary>
        public M Model { get; set; }
        
        /// <summary>
        /// This method is called by the View as a OutpostViewEvent.
        /// This method reacts on events that are sent from the views.
        /// </summary>
        /// <param name="sender">View that doubles as sender.</param>
        /// <param name="args">EventArgs contain the results from the action on the previous view. E.g. A button to go to another view.</param>
        private void view_OutpostViewEvent(object sender, OutpostViewEventArgs args)
        {
            // Every view event progresses this state with the view's result container.
            Progress(args.Result);
        }

        /// <summary>
        /// Called when this controller is being progressed.
        /// </summary>
        /// <param name="addedValues">The pushed progress values.</param>
        public override void Progress(ValuesContainer addedValues, bool isRecursive = false)
        {
            base.Progress(addedValues, isRecursive);
            // The model receives the CurrentValues container itself, not a copy. If Model is null
            // this throws.
            UpdateViewModel(CurrentValues);
        }

        /// <summary>
        /// Called when this outpost controller needs to update the view model.
        /// </summary>
        /// <param name="values">The list of Values</param>
        public virtual void UpdateViewModel(ValuesContainer values)
        {
            // Reset swaps in a new CurrentValues, so the model keeps pointing at the old one until
            // the next progress.
            Model.Values = values;
        }

        /// <summary>
        /// Opens the view the outpost uses.
        /// </summary>
        public void OpenView()
        {
            // This throws if no view has been attached.
            View.Open();
        }

        /// <summary>
        /// Close the view the outpost uses.
        /// </summary>
        public void CloseView()
        {
            View.Close();
        }

        /// <summary>
        /// Called when the Outpost controller is first entered.
        /// </summary>
        /// <param name="resolvings"></param>
        public override void Enter(List<ResolvingValues> resolvings)
        {
            base.Enter(resolvings);
            // The resolves are in place before the view opens, so view handlers can already use
            // them.
            OpenView();
        }
    }
}
