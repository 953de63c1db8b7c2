/*
 * Runs Program.Main end to end with string console input and checks its printed lines for
 * filtering, pass-through, gain reporting and clearing between signals.
 */
using System;
using System.IO;
using Xunit;

namespace SimpleFIRFilter.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Runs Program.Main on the given input lines and returns its output lines.
        /// </summary>
        static string[] Run(string input, params string[] args)
        {
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader(input));
            Console.SetOut(output);
            Program.Main(args);
            // RemoveEmptyEntries drops blank lines, so the tests' slices count only non-empty
            // output lines.
            return output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void SignalComesOutAsConvolutionWithCoefficients()
        {
            // With rate 0 and coefficients 1, 3, 4, the third output is 13 = 3·1 + 2·3 + 1·4. The
            // [..5] slice leaves out the gain line.
            Assert.Equal(new[] { "1", "5", "13", "17", "12" }, Run("1\n2\n3\n0\n0\n", "0", "1", "3", "4")[..5]);
        }

        [Fact]
        public void NoCoefficientsPassEachSampleUnchanged()
        {
            Assert.Equal(new[] { "3", "-2.5" }, Run("3\n-2.5\n")[..2]);
        }

        [Fact]
        public void GainLineReportsWindowGains()
        {
            Assert.Equal(new[] { "1", "1", "0", "2", "4", "5", "3", "Gain 0 MaxGain 2 MinGain 1" },
                Run("1\n0\n0\n2\n2\n3\n0\n", "2", "1", "1"));
        }

        [Fact]
        public void BlankLineClearsFilterBetweenSignals()
        {
            // With coefficients 0, 1, each output is the previous sample, so 7 after Clear gives
            // 0. The [4..] slice skips the first signal's four outputs.
            Assert.Equal(new[] { "Gain 0 MaxGain 0.5 MinGain 0", "0", "Gain 0 MaxGain 0 MinGain 1.7976931348623157E+308" },
                Run("1\n2\n4\n8\n\n7\n", "1", "0", "1")[4..]);
        }
    }
}
