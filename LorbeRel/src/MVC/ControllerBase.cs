using System;

namespace LorbeRel.MVC
{
    /// <summary>
    /// Base for controllers that react to one view; the constructor subscribes to the view's
    /// ViewEvent, so the view must not be null.
    /// </summary>
    public class ControllerBase : IController
    {
        public IView View { get; set; }
        public IModel Model { get; set; }

        public ControllerBase(IView view, IModel model)
        {
            View = view;
            Model = model;
            // The handler is virtual, so a subclass override still receives events through this
            // subscription.
            view.ViewEvent += new ViewEventHandler(view_ViewEvent);
        }

        /// <summary>
        /// A View event of the child controller must override this handler.
        /// </summary>
        /// <param name="sender">The original sender of the ViewEvent (the child)</param>
        /// <param name="args">The ViewEventArgs, containing event type.</param>
        public virtual void view_ViewEvent(object sender, ViewEventArgs args) { }
    }



    /// <summary>
    /// Carries a numeric event type that each controller interprets for itself.
    /// </summary>
    public class ViewEventArgs : EventArgs 
    {
        public long eventType { get; set; }
    }



    /// <summary>
    /// Holds two related objects as Left and Right and adds no behaviour of its own.
    /// </summary>
    public class MediatorBase<T,U> : IMediator<T,U>
    {
        public T Left { get; set; }
        public U Right { get; set; }

        public MediatorBase(T left, U right)
        {
            Left = left;
            Right = right;
        }

    }
}
