using LorbeRel;
using LorbeRel.Outpost;
using LorbeRel.ConsoleCommon;
using LorbeRel.GameCommon;
using LorbeRel.Progress;

namespace LorbeRel.GameCommon
{
    /// <summary>
    /// OutpostController. This class handles the (通信) between outpost Model and View.
    /// </summary>
    public class ViewController : LorbeRel.Outpost.OutpostControllerBase<OutpostModelBase, IOutpostViewBase>
    {
        /// <summary>
        /// Construct a OutpostController.
        /// </summary>
        /// <param name="view">The View it controlls.</param>
        /// <param name="model">The Model it controlls.</param>
        public ViewController(string name, IOutpostViewBase view, ViewModel model) : base(name, view, model) { }
    }

}
