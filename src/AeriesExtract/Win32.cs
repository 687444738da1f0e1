using System.Diagnostics;

namespace AeriesExtract
{
    /// <summary>
    /// The high-resolution timer Main reads, handed on to Stopwatch so it works on any OS.
    /// </summary>
    internal static class Win32
    {
        public static bool QueryPerformanceFrequency(out long frequency)
        {
            frequency = Stopwatch.Frequency;
            return true;
        }

        public static bool QueryPerformanceCounter(out long count)
        {
            count = Stopwatch.GetTimestamp();
            return true;
        }
    }
}
