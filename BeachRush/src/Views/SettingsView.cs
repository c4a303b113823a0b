/*
 * Settings screen. It shows the tutorial setting and flips it with "tutorials on|off", opens the
 * debug screen with Maybe and goes back with Previous.
 */
using System;
using System.Collections.Generic;
using LorbeRel.Industry;
using LorbeRel.Outpost;

namespace BeachRush
{
    public class SettingsView : ConsoleView
    {
        protected override Dictionary<string, Action<string[]>> Commands
        {
            get
            {
                // The stored value is the inverse of the choice: a true OnOff result writes 0 to
                // NeverShowTutorials and a false one writes 1. ShowView reads any nonzero value as
                // "off".
                return new Dictionary<string, Action<string[]>>()
                {
                    { "tutorials on|off", w => { IocContainer.GetStatic<IPlayer>().Values.SetValue(BRStrings.NeverShowTutorials, OnOff(w[1]) ? 0 : 1); ShowView(); } },
                    { "debug", w => TriggerEvent(UserActions.Maybe) },
                    { "back", w => TriggerEvent(UserActions.Previous) }
                };
            }
        }

        public override void ShowView()
        {
            bool never = IocContainer.GetStatic<IPlayer>().Values.GetValueAmount(BRStrings.NeverShowTutorials) != 0;
            Console.WriteLine("SETTINGS");
            Console.WriteLine("Tutorials: " + (never ? "off" : "on"));
        }
    }
}
