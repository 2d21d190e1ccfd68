namespace Obtaza.aiMathPlus
{
	/// <summary>
	/// The IIRBiquadCalculator object provides functions for computing an Infinite Response response with biquads specifed in a sos (second order section) matrix.
	/// </summary>
	public class IIRBiquadCalculator
	{
		private double[] C;

		private double[] D;

		private int BQCount;

		/// <summary>
		/// Constructor for the IIRBiquadCalculator object.
		/// </summary>
		/// <param name="C">The C vector contains the floating-point numerator and denominator values of the Biquads. The matrix should contain one entry for each coefficient of each biquad.
		/// The C matrix can be created by either the "Butterworth Bandpass Filter" procedure or the other Butterworth procedures in the Obtaza.aiMath.Math namespace. 
		/// The C matrix can also be supplied by the GetIIRFilterSos procedure in the IIRBiquadCalculator class either directly or after reading the filter coefficients from an ascii file. </param>
		/// <param name="BQCount">The number of biquads in the sos matrix. </param>
		/// <seealso cref="M:Obtaza.aiMath.IIRBiquadCalculator.ButterworthBandpass(System.Double,System.Double,System.Int32,System.Double,System.Int32@,System.Double[]@)" />
		/// <seealso cref="M:Obtaza.aiMathPlus.IIRBiquadCalculator.GetIIRFilterSos(System.String,System.Double,System.Int16@,System.Double[]@)" />
		public IIRBiquadCalculator(double[] C, int BQCount)
		{
			// Each biquad uses five coefficients, so C must hold at least 5*BQCount values.
			this.BQCount = BQCount;
			this.C = (double[])C.Clone();
			// The time-response routine reads only two state values per section from D. Sizing it
			// at five per section leaves room for that, and Reset clears the whole array.
			D = new double[BQCount * 5];
		}

		/// <summary>
		/// Resets the values of the filter to zero.
		/// </summary>
		public void Reset()
		{
			// Clearing every state value removes all filter history, so the next sample is
			// processed as if it followed silence.
			for (int index = 0; index < D.Length; index++)
			{
				D[index] = 0.0;
			}
		}

		/// <summary>
		/// Runs the X.Length samples of X into Y through the biquads; the history carries over between calls until Reset.
		/// </summary>
		public unsafe void IIRTimeResponse(double[] X, double[] Y)
		{
			fixed (double* x = X, y = Y, c = C, d = D)
			{
				MathKernels.IIRTimeResponse(x, X.Length, y, c, d, BQCount);
			}
		}

		/// <summary>
		/// Same as the double version for float samples.
		/// </summary>
		public unsafe void IIRTimeResponse(float[] X, float[] Y)
		{
			fixed (float* x = X, y = Y)
			fixed (double* c = C, d = D)
			{
				MathKernels.IIRTimeResponseFloat(x, X.Length, y, c, d, BQCount);
			}
		}

		/// <summary>
		/// Reads a sos matrix of BQCount rows b0 b1 b2 a0 a1 a2 from an ascii file into C, laid out a2, b2, a1, b1, b0 per
		/// section over its a0, with Gain on the first section's numerator. Throws FormatException unless the count is a multiple of six.
		/// </summary>
		public static void GetIIRFilterSos(string FileName, double Gain, ref short BQCount, ref double[] C)
		{
			double[] sos = FIRCalculator.GetFIRFilterTaps(FileName);
			if (sos.Length % 6 != 0)
			{
				throw new System.FormatException("A sos file holds six numbers per section.");
			}
			BQCount = (short)(sos.Length / 6);
			C = new double[5 * BQCount];
			for (int section = 0; section < BQCount; section++)
			{
				int row = section * 6;
				double a0 = sos[row + 3], numerator = (section == 0 ? Gain : 1.0) / a0;
				C[section * 5] = sos[row + 5] / a0;
				C[section * 5 + 1] = sos[row + 2] * numerator;
				C[section * 5 + 2] = sos[row + 4] / a0;
				C[section * 5 + 3] = sos[row + 1] * numerator;
				C[section * 5 + 4] = sos[row] * numerator;
			}
		}
	}
}
