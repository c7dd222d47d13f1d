// Stand-in for the DM-800D printer, not the printer's firmware: starts StandInPrinter from the
// command line, "PrinterStandIn.exe [port]", on 127.0.0.1 and the given TCP port (default 9100).
using System;
using System.Threading;

namespace PrinterStandIn
{
    class Program
    {
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : StandInPrinter.DefaultPort;
            using (StandInPrinter printer = new StandInPrinter())
            {
                printer.Log = Console.Out;
                printer.Start(port);
                Console.WriteLine("DM-800D stand-in on 127.0.0.1: TCP port {0}, search on UDP port {1}. Stop it with Ctrl+C.",
                    printer.Port, printer.UdpPort);
                // Runs until the process is ended; stdin may be closed when started in the background.
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
