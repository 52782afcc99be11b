/*
 * Starts the gateway's entry point on a background thread of the test process and follows its log
 * file from where the file ended before the test. The test checks that the gateway logs its start
 * and registers and runs its message loop. It then checks that the loop ends once the only
 * reference-counted object the test created has been collected and finalized.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using OutlookPresenceGw;
using Xunit;

namespace EndToEnd.Tests
{
    public class GatewayStartTests
    {
        static readonly string LogFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Syvaza", "COMMaffaires", "logs", "OutlookPresenceGw.log");

        /// <summary>
        /// Returns only text appended after offset; Math.Min keeps a log that has become shorter
        /// from seeking past its end. FileShare.ReadWrite lets it read while the gateway still has
        /// the file open for writing.
        /// </summary>
        static string LogSince(long offset)
        {
            using (var stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                stream.Seek(Math.Min(offset, stream.Length), SeekOrigin.Begin);
                return new StreamReader(stream).ReadToEnd();
            }
        }

        /// <summary>
        /// NoInlining keeps the new object out of the test method's frame, so no local there can
        /// keep it reachable when GC.Collect runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void UseAnObject()
        {
            new ReferenceCountedObject();
        }

        [Fact]
        public void TheGatewayLogsRegistersAndRunsItsLoopUntilTheLastObjectIsReleased()
        {
            long offset = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
            var main = new Thread(() => typeof(MELMEFENPresenceGwInterface).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
            main.IsBackground = true;
            main.Start();
            for (int i = 0; i < 100 && !LogSince(offset).Contains("message loop running"); i++)
                Thread.Sleep(100);
            Assert.Contains("Logging date:", LogSince(offset));
            Assert.Contains("Class object registered, message loop running", LogSince(offset));
            Assert.True(main.IsAlive);

            UseAnObject();
            // Up to 50 rounds of collection, finalizers and a 100 ms join, about 5 s, for the
            // finalized object to release its count and let the loop end.
            for (int i = 0; i < 50 && main.IsAlive; i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                main.Join(100);
            }
            Assert.False(main.IsAlive, "the message loop did not end");
            Assert.Contains("Message loop ended", LogSince(offset));
        }
    }
}
