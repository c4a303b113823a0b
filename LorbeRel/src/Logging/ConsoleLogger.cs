using System;
using System.Linq;

namespace LorbeRel.Logging
{
    /// <summary>
    /// A simple ConsoleLogger, works with System.Console. Logs from the game to a console window.
    /// </summary>
    public class ConsoleLogger : ILogger
    {
        /// <summary>
        /// Log a message to console.
        /// </summary>
        /// <param name="logObject">This will ultimately be passed to the Console.Writeline method to produce the log message.</param>
        public virtual void Log(object logObject)
        {
            // Console.WriteLine prints an empty line when the object is null.
            Console.WriteLine(logObject);
        }
    }
}
