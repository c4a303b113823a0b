/*
 * Single-method logging contract that accepts any object as the message.
 */
namespace LorbeRel.Logging
{
    public interface ILogger
    {


        void Log(object logstring);
    }
}
