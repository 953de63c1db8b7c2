/*
 * Runs a finite impulse response filter one sample at a time, keeping recent inputs in a circular
 * buffer sized to the coefficients, newest sample paired with the first coefficient. It also
 * tracks peak absolute input and output over windows of SamplingRate samples, folding each
 * window's output/input ratio into running maximum and minimum gains.
 */
using System;

namespace SimpleFIRFilter
{
    internal class FIR
    {
        readonly double[] m_coefficients;
        double[] m_z;
        int m_z_index;

        double m_input_max;
        double m_output_max;
        int m_sampling_rate;
        int m_sampling_count;
        double m_max_gain;
        double m_min_gain;

        /// <summary>
        /// A single unit coefficient, so output equals input; used when coefficients are null or
        /// empty.
        /// </summary>
        public static readonly double[] Bypass = { 1.0 };

        public FIR()
        {
            m_coefficients = Bypass;
            m_z = new double[m_coefficients.Length];
            Clear();
        }

        public FIR(double[] coefficients)
        {
            if (coefficients != null && coefficients.Length > 0)
            {
                m_coefficients = coefficients;
            }
            else
            {
                m_coefficients = Bypass;
            }
            m_z = new double[m_coefficients.Length];
            Clear();
        }

        public int SamplingRate
        {
            set { m_sampling_rate = value; }
        }

        public double Filter(double input)
        {
            //
            // Add new value.
            //
            int z_index = m_z_index;
            // The next call writes one slot later, wrapping at the buffer length.
            m_z_index = (m_z_index + 1) % m_z.Length;
            m_z[z_index] = input;

            //
            // Calculate.
            //
            double output = 0;
            for (int i = 0; i < m_coefficients.Length; i++)
            {
                output += m_z[z_index] * m_coefficients[i];
                // Adding Length before the modulo wraps index 0 to the last slot, e.g. length 3:
                // (0+3-1)%3 = 2.
                z_index = (z_index + m_z.Length - 1) % m_z.Length;
            }

            //
            // Moving max in sampling_rate.
            //
            if (m_sampling_count < m_sampling_rate)
            {
                m_input_max = Math.Max(Math.Abs(input), m_input_max);
                m_output_max = Math.Max(Math.Abs(output), m_output_max);
                m_sampling_count++;
            }
            else
            {
                // If SamplingRate stays 0, every call lands here with zero peaks, so Gain, MaxGain
                // and MinGain all become 0.
                m_max_gain = Math.Max(Gain, m_max_gain);
                m_min_gain = Math.Min(Gain, m_min_gain);
                m_input_max = 0.0;
                m_output_max = 0.0;
                m_sampling_count = 0;
            }

            return output;
        }

        public void Clear()
        {
            for (int i = 0; i < m_z.Length; i++)
            {
                m_z[i] = 0;
            }

            m_z_index = 0;
            m_input_max = 0;
            m_output_max = 0;
            m_sampling_count = 0;
            m_max_gain = 0.0;
            // MaxValue lets the first finished window's gain replace it.
            m_min_gain = double.MaxValue;
        }

        /// <summary>
        /// Returns 0 when the current window has no nonzero input, avoiding division by zero.
        /// </summary>
        public double Gain => m_input_max != 0 ? m_output_max / m_input_max : 0;
        public double MaxGain => m_max_gain;
        public double MinGain => m_min_gain;
    }
}
