namespace Obtaza.aiMathPlus
{
	/// <summary>
	/// The FIRCalculator object provides functions for processing data through a Finite Impulse Response (FIR)
	/// filter with optional decimation capability.
	/// </summary>
	public class FIRCalculator
	{
		private double[] D;

		private double[] H;

		private int DIndex;

		private int DecimateCount;

		private int DecimationFactor;

		/// <summary>
		/// Constructor for the FIRCalculator object.
		/// </summary>
		/// <param name="H">The H vector contains the floating-point taps of the filter. The vector should contain one full cycle
		/// of the filters impulse response which typically has quiet to both sides of the central tap. The H vector can be created
		/// by either the "FIR filter design" procedures available in the Obtaza.aiMath namespace or by the GetFIRFilterTaps procedure
		/// in the FIRCalculator class that can be used for reading an ascii file of taps. However, there is no constraint on actual
		/// filter design as long as the size of the taps match the order of the filter. </param>
		/// <param name="DecimationFactor">The integer decimation of a finite impulse response filter can be performed. A decimation
		/// of 1 implies that every data point is calculated and will emerge from the filter in sequence. A decimation of 2 implies
		/// that every other data point will be calculated when in the call to FIRTimeResponse the "DataDecimation" flag is set to
		/// "true". There is no difference in the speed of calculation should the DataDecimation flag be true or false. </param>
		public FIRCalculator(double[] H, int DecimationFactor)
		{
			// Taps are cloned, so later changes to the caller's array do not affect this filter.
			this.H = (double[])H.Clone();
			// The history buffer has one slot per tap, so its length always matches H.
			D = new double[H.Length];
			DIndex = 0;
			// DecimationFactor is stored as given. A factor of 1 keeps every output point.
			this.DecimationFactor = DecimationFactor;
			DecimateCount = 0;
		}

		/// <summary>
		/// The Reset procedure zeros the internal buffer used by the FIR filter function, thereby clearing the internal
		/// history of not only the signal, but also the phase. Traditionally it is assumed that reseting the FIR will also
		/// reset the decimation count, and so this is also done here.
		/// </summary>
		public void Reset()
		{
			// Zeroing the history, the ring position and the decimation count together makes the
			// next call behave like a freshly constructed filter with the same taps.
			for (int index = 0; index < D.Length; index++)
			{
				D[index] = 0.0;
			}
			DIndex = 0;
			DecimateCount = 0;
		}

		/// <summary>
		/// Runs the X.Length samples of X through the filter into the start of Y, which needs room for X.Length, and returns
		/// how many points were written: every DecimationFactor-th when DataDecimation is true, else all. History and phase carry over until Reset.
		/// </summary>
		public unsafe int FIRTimeResponse(float[] X, float[] Y, bool DataDecimation)
		{
			fixed (float* x = X, y = Y)
			fixed (double* h = H, d = D)
			fixed (int* index = &DIndex, count = &DecimateCount)
			{
				return MathKernels.FIRTimeResponseFloat(x, X.Length, y, DataDecimation ? DecimationFactor : 1, h, d, H.Length, index, count);
			}
		}

		/// <summary>
		/// Reads the numbers of an ascii file, separated by white space or commas with '.' as the decimal point, in file order.
		/// </summary>
		public static double[] GetFIRFilterTaps(string FileName)
		{
			string[] fields = System.IO.File.ReadAllText(FileName).Replace(',', ' ').Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
			return System.Array.ConvertAll(fields, field => double.Parse(field, System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
