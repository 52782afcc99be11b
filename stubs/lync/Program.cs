// Stand-in for the Lync desktop client's process, used so that Process.GetProcessesByName("lync") in
// MELMEFENLyncWrapper.isLyncRunning finds a running client. It does nothing else: the client's state,
// contacts and events come from the Microsoft.Lync.Model stand-in (stubs/Lync). Prints one line, then
// sleeps until it is killed.
// Mono names a process after its executable file (/proc/PID/exe), so "mono lync.exe" is listed as
// "mono-sgen", not "lync". The build therefore copies mono beside it as "lync"; run it as
//   B=stubs/lync/bin/Debug/net48; MONO_IOMAP=all $B/lync $B/lync.exe &
using System;
using System.Diagnostics;
using System.Threading;

namespace LyncProcess
{
    static class Program
    {
        static void Main()
        {
            Console.WriteLine("lync stand-in running, pid " + Process.GetCurrentProcess().Id);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
