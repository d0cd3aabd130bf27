/*
 * Times a block of code: GetTimer starts a stopwatch and returns it as an IDisposable, so wrapping
 * work in a using statement stops the timing when the block exits.
 */
using System;
using System.Diagnostics;

namespace Tordalio {
    internal class ExecutionTimerInstance : IDisposable {
        private Stopwatch stopwatch;
        private string method;

        public ExecutionTimerInstance(string method) {
            this.method = method;
            stopwatch = new Stopwatch();
            stopwatch.Start();
        }

        public void Dispose() {
            stopwatch.Stop();
            // Output is skipped while a debugger is attached.
            if (!Debugger.IsAttached ) { 
                Console.WriteLine(string.Format("Execution Time {0} ms -- {1}", stopwatch.ElapsedMilliseconds, method));
            }
        }
    }

    public static class ExecutionCounter {
        public static IDisposable GetTimer(string method) {
            return new ExecutionTimerInstance(method);
        }
    }
}
