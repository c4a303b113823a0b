/*
 * Contract yielding successive positions of a path, one for each Next call.
 */
using LorbeRel.Grip;

namespace LorbeRel.Path
{
    public interface IPathProvider
    {
        Vector3D Next();
    }
}
