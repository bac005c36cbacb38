// Stand-in for the AGF framework's Logger: writes each message as one line to standard output.
namespace AGF
{
    public class Logger
    {
        public static Logger Instance { get; } = new Logger();

        public void Log(string msg)
        {
            System.Console.WriteLine("[log] " + msg);
        }
    }
}
