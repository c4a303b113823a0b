using System;
using System.Collections.Generic;
using LorbeRel.Outpost;

namespace BeachRush
{
    /// <summary>
    /// Placeholder for the ad break between levels: there is no ad service, so it only prints a
    /// line.
    /// </summary>
    public class InterstitialView : ConsoleView
    {
        protected override Dictionary<string, Action<string[]>> Commands
        {
            get
            {
                return new Dictionary<string, Action<string[]>>()
                {
                    { "next", w => TriggerEvent(UserActions.Next) }
                };
            }
        }

        public override void ShowView()
        {
            Console.WriteLine("[ad break placeholder: no ad service] Type next to go on.");
        }
    }
}
