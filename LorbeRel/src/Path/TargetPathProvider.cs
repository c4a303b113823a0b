using LorbeRel.Grip;

namespace LorbeRel.Path
{
    /// <summary>
    /// A simple pathprovider that will only provide a path to one target, non-dynamic.
    /// </summary>
    public class TargetPathProvider : IPathProvider
    {
        public IGridPoint Target { get; set; }

        public Vector3D Next()
        {
            // No path is produced, so callers always get null.
            return null;
        }

    }
}
