/*
 * Writes a string value under the Windows NT Ports registry key, named by the first argument and
 * holding the second.
 */
namespace ConfigCOMPort
{
    using Microsoft.Win32;

    class Program
    {
        static void Main(string[] args)
        {
            // With fewer than two arguments, it exits without writing anything; any arguments past
            // the second are ignored.
            if (args.Length < 2)
                return;

            string comPort = args[0];
            string description = args[1];
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Ports", comPort, description);
        }
    }
}
