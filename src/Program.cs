using System.Threading;

namespace Obmelor
{
    /// <summary>
    /// Starts the controller for the vehicle index in the first argument (1 when there is none) and
    /// runs a control cycle every 50 ms, the command period, until the process is ended.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            int index = args.Length > 0 ? int.Parse(args[0]) : 1;
            Control.Control control = new Control.Control(index);
            while (true)
            {
                control.CalcOutput();
                Thread.Sleep(50);
            }
        }
    }
}
