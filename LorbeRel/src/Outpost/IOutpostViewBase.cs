/*
 * Defines an outpost view that opens and closes, reports results through OutpostViewEvent with a
 * values container and an event type, signals popup opening and closing, and holds the outpost
 * model.
 */
using System;
using LorbeRel.MVC;
using LorbeRel.Merit;

namespace LorbeRel.Outpost
{
    public enum UserActions { None, Yes, No, Maybe, Previous, Next}
    public delegate void OutpostViewEventHandler(object sender, OutpostViewEventArgs args); 
    public interface IOutpostViewBase 
    {
        void Open();
        void Close();
        void ViewEvent(ValuesContainer result,long eType);
        event OutpostViewEventHandler OutpostViewEvent;
        event EventHandler OnPopupOpening;
        event EventHandler OnPopupClosing;
        OutpostModelBase Model { get; set; }
    }
}
