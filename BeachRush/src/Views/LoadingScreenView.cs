using System;
using System.Collections.Generic;

namespace BeachRush
{
    /// <summary>
    /// The title, shown while the game starts; it leaves by itself.
    /// </summary>
    public class LoadingScreenView : ConsoleView
    {
        protected override Dictionary<string, Action<string[]>> Commands
        {
            get { return new Dictionary<string, Action<string[]>>(); }
        }

        public override void ShowView()
        {
            Console.WriteLine("~~~ BEACH RUSH ~~~  dig the ditches, lead the sea to the castles");
        }
    }
}
