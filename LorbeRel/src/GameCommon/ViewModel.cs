using System;
using System.Linq;
using LorbeRel.Outpost;

namespace LorbeRel.GameCommon
{
    /// <summary>
    /// The ViewModel for the Console View. The Console View should not load game data directly from the game environment.
    /// Instead all required data should be loaded by the Game logic and stored on this class.
    /// </summary>
    public class ViewModel : OutpostModelBase
    {
        /// <summary>
        /// Construct a view model.
        /// </summary>
        public ViewModel()
        {

        }
    }
}
