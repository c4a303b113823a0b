/*
 * A debug screen that shows and switches the static development flag of BRBootstrapParameters.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Outpost;

namespace BeachRush
{
    public class DebugSettingsView : ConsoleView
    {
        protected override Dictionary<string, Action<string[]>> Commands
        {
            get
            {
                // OnOff throws FormatException for any word other than on or off;
                // ConsoleView.Update prints it, and the flag stays unchanged.
                return new Dictionary<string, Action<string[]>>()
                {
                    { "development on|off", w => { BRBootstrapParameters.IsDevelopment = OnOff(w[1]); ShowView(); } },
                    { "back", w => TriggerEvent(UserActions.Previous) }
                };
            }
        }

        public override void ShowView()
        {
            Console.WriteLine("DEBUG SETTINGS");
            Console.WriteLine("Development mode: " + (BRBootstrapParameters.IsDevelopment ? "on" : "off"));
        }
    }
}
