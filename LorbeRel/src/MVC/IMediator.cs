/*
 * Generic pairing of two settable endpoints, named Left and Right, as held by MediatorBase.
 */
namespace LorbeRel.MVC
{
    public interface IMediator<T,U>
    {
        T Left { get; set; }
        U Right { get; set; }
    }
}
