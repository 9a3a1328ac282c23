using System;

namespace Every_Other_Shooter
{
    /// <summary>
    /// Runs a delegate and lets its result go. It runs on the calling thread: on a worker
    /// thread, Level.LoadEntities would fill the enemy list while Level.Update walks it.
    /// </summary>
    public static class AsyncHelper
    {
        /// <summary>
        /// DynamicInvoke wraps any exception thrown by d in a TargetInvocationException.
        /// </summary>
        public static void FireAndForget(Delegate d, params object[] args)
        {
            d.DynamicInvoke(args);
        }
    }
}
