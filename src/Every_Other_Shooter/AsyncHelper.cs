using System;
using System.Threading.Tasks;

namespace Every_Other_Shooter
{
    /// <summary>
    /// Runs a delegate on a worker thread without waiting for it
    /// </summary>
    public static class AsyncHelper
    {
        public static void FireAndForget(Delegate d, params object[] args)
        {
            Task.Run(() => d.DynamicInvoke(args));
        }
    }
}
