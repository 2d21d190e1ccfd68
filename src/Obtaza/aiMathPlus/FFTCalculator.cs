namespace Obtaza.aiMathPlus
{
	/// <summary>
	/// The FFTCalculator class provides functions for performing direct and inverse Fast Fourier Transforms on collections of
	/// floating-point samples.
	/// </summary>
	/// <seealso cref="T:Obtaza.aiMath.FFTCalculator" />
	public class FFTCalculator
	{
		/// <summary>
		/// The maximum order of FFT routines that can be supported with this installation of aiMath. Different executible
		/// installations of aiMathPlusPlus may support different maximum order FFTs. Only the maximum order and lower ordered
		/// FFTs can be executed on a particular installation.
		/// </summary>
		public static int MaximumFFTOrder = 15;

		/// <summary>
		/// The direct (Inverse false) or inverse (Inverse true) transform of 2^Order complex points; the outputs may be the inputs.
		/// </summary>
		public static unsafe void FFTComplex(double[] RealIn, double[] ImagIn, int Order, double[] RealOut, double[] ImagOut, bool Inverse)
		{
			var (cosine, sine) = PlanTables(Order);
			fixed (double* c = cosine, s = sine, realIn = RealIn, imagIn = ImagIn, realOut = RealOut, imagOut = ImagOut)
			{
				_FFTPlan plan = new _FFTPlan { Cosine = c, Sine = s };
				MathKernels.FFT_Complex(realIn, imagIn, Order, &plan, realOut, imagOut, Inverse ? -1 : 1);
			}
		}

		/// <summary>
		/// Same as the double version for float points.
		/// </summary>
		public static unsafe void FFTComplex(float[] RealIn, float[] ImagIn, int Order, float[] RealOut, float[] ImagOut, bool Inverse)
		{
			var (cosine, sine) = PlanTables(Order);
			fixed (double* c = cosine, s = sine)
			fixed (float* realIn = RealIn, imagIn = ImagIn, realOut = RealOut, imagOut = ImagOut)
			{
				_FFTPlan plan = new _FFTPlan { Cosine = c, Sine = s };
				MathKernels.FFT_ComplexFloat(realIn, imagIn, Order, &plan, realOut, imagOut, Inverse ? -1 : 1);
			}
		}

		/// <summary>
		/// The spectra of Samples[0 .. 2^Order - 1] and of the 2^Order after them, missing samples counting as 0. A spectrum
		/// whose two arrays are null is skipped.
		/// </summary>
		public static unsafe void FFTDoubleReal(double[] Samples, int Order, double[] FirstReal, double[] FirstImag, double[] SecondReal, double[] SecondImag)
		{
			var (cosine, sine) = PlanTables(Order);
			fixed (double* c = cosine, s = sine, samples = Samples, firstReal = FirstReal, firstImag = FirstImag, secondReal = SecondReal, secondImag = SecondImag)
			{
				_FFTPlan plan = new _FFTPlan { Cosine = c, Sine = s };
				MathKernels.FFT_DoubleReal(samples, Samples.Length, Order, &plan, firstReal, firstImag, FirstReal == null && FirstImag == null ? 0 : 1, secondReal, secondImag, SecondReal == null && SecondImag == null ? 0 : 1);
			}
		}

		/// <summary>
		/// Same as the double version for float samples.
		/// </summary>
		public static unsafe void FFTDoubleReal(float[] Samples, int Order, float[] FirstReal, float[] FirstImag, float[] SecondReal, float[] SecondImag)
		{
			var (cosine, sine) = PlanTables(Order);
			fixed (double* c = cosine, s = sine)
			fixed (float* samples = Samples, firstReal = FirstReal, firstImag = FirstImag, secondReal = SecondReal, secondImag = SecondImag)
			{
				_FFTPlan plan = new _FFTPlan { Cosine = c, Sine = s };
				MathKernels.FFT_DoubleRealFloat(samples, Samples.Length, Order, &plan, firstReal, firstImag, FirstReal == null && FirstImag == null ? 0 : 1, secondReal, secondImag, SecondReal == null && SecondImag == null ? 0 : 1);
			}
		}

		/// <summary>
		/// The cosine and sine tables that an _FFTPlan for Order points at. Throws for an Order outside 0 .. MaximumFFTOrder.
		/// </summary>
		private static (double[] Cosine, double[] Sine) PlanTables(int Order)
		{
			if (Order < 0 || Order > MaximumFFTOrder)
			{
				throw new System.ArgumentOutOfRangeException(nameof(Order));
			}
			int n = 1 << Order;
			double[] cosine = new double[n / 2], sine = new double[n / 2];
			for (int k = 0; k < n / 2; k++)
			{
				cosine[k] = System.Math.Cos(2 * System.Math.PI * k / n);
				sine[k] = System.Math.Sin(2 * System.Math.PI * k / n);
			}
			return (cosine, sine);
		}
	}
}
