/*
 * Contract exposing a readable position and a settable direction vector.
 */
namespace LorbeRel.Grip
{
    public interface IPointAndDirection
    {
        Vector3D GetPosition();
        Vector3D DirectionVector { get; set; }
    }
}
