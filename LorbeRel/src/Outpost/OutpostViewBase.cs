using System;

namespace LorbeRel.Outpost
{
    /// <summary>
    /// The Base class for the OutpostView.
    /// </summary>
    public class OutpostViewBase : IOutpostViewBase
    {
        /// <summary>
        /// When an event happens in the Frontend, this event is triggered.
        /// </summary>
        public event OutpostViewEventHandler OutpostViewEvent;

        /// <summary>
        /// This event is triggered when a popup is opened.
        /// </summary>
        public event EventHandler OnPopupOpening;

        /// <summary>
        /// This event is triggered when a popup is closed.
        /// </summary>
        public event EventHandler OnPopupClosing;

        /// <summary>
        /// The model for the OutpostView.
        /// </summary>
        public OutpostModelBase Model { get; set; }

        /// <summary>
        /// Show this front end.
        /// </summary>
        public virtual void Open()
        {
            // The check means opening with no subscribers does nothing.
            if (OnPopupOpening != null) OnPopupOpening(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hide this front end.
        /// </summary>
        public virtual void Close()
        {
            if (OnPopupClosing != null) OnPopupClosing(this, EventArgs.Empty);
        }

        /// <summary>
        /// Event for the frontend to Trigger an action.
        /// </summary>
        /// <param name="result">Function can pass multiple results with this container.</param>
        /// <param name="eType">The event type. This should differentiate between front end actions.</param>
        public virtual void ViewEvent(LorbeRel.Merit.ValuesContainer result, long eType)
        {
            // The raw event type is passed through unchanged. Listeners tell actions apart by
            // eventType or by the UserAction key.
            if (OutpostViewEvent != null) OutpostViewEvent(this, new OutpostViewEventArgs()
            {
                Result = result,
                eventType = eType
            });
        }
    }
}
