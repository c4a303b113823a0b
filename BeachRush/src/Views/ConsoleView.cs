using System;
using System.Collections.Generic;
using System.Linq;
using LorbeRel.ConsoleCommon;

namespace BeachRush
{
    /// <summary>
    /// A console screen. Program hands it the typed line in Command, and Update runs the command
    /// whose first word matches; an empty line shows the screen again.
    /// </summary>
    public abstract class ConsoleView : ConsoleViewBase
    {
        /// <summary>
        /// Set by a quit command; Program then saves and exits.
        /// </summary>
        public static bool QuitRequested { get; set; }

        public string Command { get; set; }

        /// <summary>
        /// The screen's commands by their usage, e.g. "place P U V".
        /// </summary>
        protected abstract Dictionary<string, Action<string[]>> Commands { get; }

        public override void Update()
        {
            string line = Command;
            Command = null;
            if (line == null)
                return;

            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                ShowView();
                return;
            }

            Action<string[]> command = Commands.Where(c => c.Key.Split(' ')[0] == words[0]).Select(c => c.Value).FirstOrDefault();
            try
            {
                if (command == null)
                    throw new FormatException("Unknown command: " + words[0]);
                command(words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is KeyNotFoundException)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine("Commands: " + string.Join(", ", Commands.Keys));
            }
        }

        protected static bool OnOff(string word)
        {
            if (word != "on" && word != "off")
                throw new FormatException("Say on or off.");
            return word == "on";
        }
    }
}
