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
	}
}
