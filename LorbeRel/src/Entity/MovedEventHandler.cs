/*
 * Declares the callback signature used by the Moved event of moveable objects.
 */
using LorbeRel.Grip;

namespace LorbeRel.Entity
{
    public delegate void MovedEventHandler(object sender, MovedEventArgs args);
}
