/*
 * Checks the IIR, FIR and FFT calculators against references built directly in each test: the
 * biquad difference equation, hand-worked FIR outputs, numbers read from a temporary filter file,
 * and a plain DFT. Near allows an error under 1e-4, so the float and double runs can share one set
 * of expected values. The filter tests also check that state carries across calls until Reset.
 */
using Obtaza.aiMathPlus;
using Xunit;

public class Tests
{
	[Fact]
	public void IIRTimeResponseFollowsTheDifferenceEquationAcrossCallsUntilReset()
	{
		double b0 = 0.5, b1 = 0.25, b2 = -0.125, a1 = -0.5, a2 = 0.25;
		double[] x = { 1, 2, -1, 0.5, 3, 0 }, expected = new double[6];
		for (int n = 0; n < 6; n++)
		{
			// Inputs and outputs before n = 0 count as 0, so only the terms that exist are added.
			expected[n] = b0 * x[n] + (n > 0 ? b1 * x[n - 1] - a1 * expected[n - 1] : 0) + (n > 1 ? b2 * x[n - 2] - a2 * expected[n - 2] : 0);
		}
		// The coefficients go in the order a2, b2, a1, b1, b0.
		var filter = new IIRBiquadCalculator(new[] { a2, b2, a1, b1, b0 }, 1);
		double[] first = new double[2], rest = new double[4];
		// Splitting the input across two calls must still give the one-pass result, which shows
		// that past inputs and outputs are kept between calls.
		filter.IIRTimeResponse(x[..2], first);
		filter.IIRTimeResponse(x[2..], rest);
		Near(expected, first.Concat(rest));
		// Reset clears that history, so a fresh float run must again match the reference.
		filter.Reset();
		float[] y = new float[6];
		filter.IIRTimeResponse(Array.ConvertAll(x, value => (float)value), y);
		Near(expected, y);
	}

	[Fact]
	public void FIRTimeResponseCarriesHistoryAndDecimationPhaseUntilReset()
	{
		var filter = new FIRCalculator(new double[] { 1, 2, 3 }, 2);
		float[] Run(bool DataDecimation, params float[] X)
		{
			float[] Y = new float[X.Length];
			// The call returns how many points it wrote, and the slice keeps only those.
			return Y[..filter.FIRTimeResponse(X, Y, DataDecimation)];
		}
		Assert.Equal(new float[] { 1 }, Run(false, 1));
		// With taps 1, 2, 3, the earlier 1 is still in the history, so the outputs are 2*1, 3*1
		// and then 0.
		Assert.Equal(new float[] { 2, 3, 0 }, Run(false, 0, 0, 0));
		// Decimating by 2 keeps the outputs at the first and third samples: 1*1 and then 3*1.
		Assert.Equal(new float[] { 1, 3 }, Run(true, 1, 0, 0));
		// The phase carries over, so the first sample here gives no point.
		Assert.Equal(new float[] { 10 }, Run(true, 5, 0));
		filter.Reset();
		Assert.Equal(new float[] { 1, 3 }, Run(true, 1, 0, 0));
	}

	[Fact]
	public void FilterFilesAreReadIntoTapsAndSections()
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "0.5, -1.25\t2\n3e-1");
		// Commas, spaces, tabs and newlines all separate the numbers, and 3e-1 is read as 0.3.
		Assert.Equal(new[] { 0.5, -1.25, 2, 0.3 }, FIRCalculator.GetFIRFilterTaps(file));
		File.WriteAllText(file, "1 2 3 2 -1 0.5");
		short count = 0;
		double[] c = null;
		IIRBiquadCalculator.GetIIRFilterSos(file, 4, ref count, ref c);
		Assert.Equal(1, count);
		// a2 and a1 over a0 = 2; b2, b1 and b0 over a0 and times the gain 4.
		Assert.Equal(new[] { 0.25, 6, -0.5, 4, 2 }, c);
		File.WriteAllText(file, "1 2 3 4 5");
		// Five numbers do not fill a six-number section.
		Assert.Throws<FormatException>(() => IIRBiquadCalculator.GetIIRFilterSos(file, 1, ref count, ref c));
		File.Delete(file);
	}

	[Fact]
	public void FFTMatchesTheDFTAndSplitsTwoRealBlocks()
	{
		double[] real = { 1, 2, 0, -1, 3, 0.5, -2, 1 }, imag = { 0, 1, -1, 0, 2, 0, 0.5, -3 }, dft = new double[16];
		// dft holds the real parts in 0..7 and the imaginary parts in 8..15.
		for (int k = 0; k < 8; k++)
		{
			for (int n = 0; n < 8; n++)
			{
				double angle = -2 * Math.PI * k * n / 8;
				dft[k] += real[n] * Math.Cos(angle) - imag[n] * Math.Sin(angle);
				dft[8 + k] += real[n] * Math.Sin(angle) + imag[n] * Math.Cos(angle);
			}
		}
		double[] outReal = new double[8], outImag = new double[8];
		FFTCalculator.FFTComplex(real, imag, 3, outReal, outImag, false);
		Near(dft, outReal.Concat(outImag));
		// Running the inverse on the forward output must give back the input, so the inverse
		// includes the 1/N scaling.
		FFTCalculator.FFTComplex(outReal, outImag, 3, outReal, outImag, true);
		Near(real.Concat(imag), outReal.Concat(outImag));
		float[] floatReal = new float[8], floatImag = new float[8];
		FFTCalculator.FFTComplex(Array.ConvertAll(real, value => (float)value), Array.ConvertAll(imag, value => (float)value), 3, floatReal, floatImag, false);
		Near(dft, floatReal.Concat(floatImag));
		// The second block is two samples short, and they count as 0.
		double[] samples = real.Concat(imag[..6]).ToArray(), zeros = new double[8];
		// The 16 samples form two 8-point real blocks. Null leaves out a block's output.
		FFTCalculator.FFTDoubleReal(Array.ConvertAll(samples, value => (float)value), 3, floatReal, floatImag, null, null);
		FFTCalculator.FFTDoubleReal(samples, 3, null, null, outReal, outImag);
		FFTCalculator.FFTComplex(real, new double[8], 3, real, zeros, false);
		Near(real.Concat(zeros), floatReal.Concat(floatImag));
		FFTCalculator.FFTComplex(samples[8..].Concat(new double[2]).ToArray(), new double[8], 3, real, zeros, false);
		Near(real.Concat(zeros), outReal.Concat(outImag));
		// An order above MaximumFFTOrder is rejected.
		Assert.Throws<ArgumentOutOfRangeException>(() => FFTCalculator.FFTComplex(real, imag, FFTCalculator.MaximumFFTOrder + 1, outReal, outImag, false));
	}

	static void Near<T>(IEnumerable<double> Expected, IEnumerable<T> Actual) => Assert.Equal(Expected, Actual.Select(value => Convert.ToDouble(value)), (expected, actual) => Math.Abs(expected - actual) < 1e-4);
}
