using BelraNex;
using System;

namespace Tordalio
{
    /// <summary>
    /// Base of the engine function wrappers. A wrapper fills its engine input, Execute makes the
    /// one engine call through TordalioDLL and keeps the engine result code in error; Invoke runs
    /// it and hands that code back (0 = success, negative = error number).
    /// </summary>
    public abstract class TordalioFunction
    {
        /// <summary>
        /// The engine library every wrapper calls.
        /// </summary>
        public static readonly ITordalio TordalioDLL = new GalriRio.GalriRio();

        /// <summary>
        /// Result code of the last engine call.
        /// </summary>
        protected int error;

        public int Error
        {
            get { return this.error; }
        }

        /// <summary>
        /// Makes the engine call and sets error from its result.
        /// </summary>
        protected abstract void Execute();

        public int Invoke()
        {
            return this.Invoke(false);
        }

        /// <summary>
        /// Runs Execute and returns the result code; with timing the elapsed time of the call is
        /// printed under the wrapper's name.
        /// </summary>
        public int Invoke(bool timing)
        {
            if (timing)
            {
                using (ExecutionCounter.GetTimer(this.GetType().Name))
                {
                    this.Execute();
                }
            }
            else
            {
                this.Execute();
            }
            return this.error;
        }
    }
}
