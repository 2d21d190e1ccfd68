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
			int num = BQCount * 5;
			// The time-response routine reads only two state values per section from D. Sizing it
			// at five per section leaves room for that, and Reset clears the whole array.
			D = new double[num];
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
	}
}
