/*
 * Extends view event data with a values container that carries the view's result.
 */
using LorbeRel.Merit;

namespace LorbeRel.Outpost
{
    public class OutpostViewEventArgs : LorbeRel.MVC.ViewEventArgs
    {
        public ValuesContainer Result;
    }
}
