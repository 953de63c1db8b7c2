/*
 * Runs numbers read one a line from standard input through an FIR built from the command-line
 * coefficients and prints each result. A blank line prints the gain figures and clears the filter
 * for the next signal, and end of input prints them once more.
 */
using System;
using System.Globalization;
using System.Linq;

namespace SimpleFIRFilter
{
    internal static class Program
    {
        /// <summary>
        /// SimpleFIRFilter [samplingRate [coefficient ...]]: filters one sample a line of standard input.
        /// </summary>
        internal static void Main(string[] args)
        {
            CultureInfo invariant = CultureInfo.InvariantCulture;
            // Skip(1) drops the sampling rate so only the coefficients remain. Invariant parsing
            // keeps '.' as the decimal point in every locale.
            FIR fir = new FIR(args.Skip(1).Select(arg => double.Parse(arg, invariant)).ToArray());
            fir.SamplingRate = args.Length > 0 ? int.Parse(args[0], invariant) : 0;

            //
            // Filter each sample; a blank line ends a signal.
            //
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine(fir.Filter(double.Parse(line, invariant)).ToString(invariant));
                }
                else
                {
                    // Gains print before Clear so they describe the signal that just ended.
                    WriteGain(fir);
                    fir.Clear();
                }
            }
            WriteGain(fir);
        }

        static void WriteGain(FIR fir)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "Gain {0} MaxGain {1} MinGain {2}",
                fir.Gain, fir.MaxGain, fir.MinGain));
        }
    }
}
