using LorbeRel.MVC;
using LorbeRel.Merit;

namespace LorbeRel.Outpost
{
    /// <summary>
    /// OutpostModelBase, The base for the OutpostModel.
    /// </summary>
    public class OutpostModelBase : ModelBase
    {
        /// <summary>
        /// The value set for this outpost.
        /// </summary>
        public ValuesContainer Values;
    }
}
