// Plays the library's caller: runs a few samples through each calculator and prints what comes out.
using Obtaza.aiMathPlus;

// y[n] = 0.5 x[n] + 0.5 y[n-1]: C is a2, b2, a1, b1, b0.
var iir = new IIRBiquadCalculator(new double[] { 0, 0, -0.5, 0, 0.5 }, 1);
double[] impulse = { 1, 0, 0, 0, 0, 0, 0, 0 }, filtered = new double[8];
iir.IIRTimeResponse(impulse, filtered);
Console.WriteLine("IIR: " + string.Join(", ", filtered));

var fir = new FIRCalculator(new double[] { 1, 2, 3 }, 2);
float[] samples = { 1, 0, 0, 0, 1, 0 }, points = new float[samples.Length];
foreach (bool decimate in new[] { false, true })
{
	fir.Reset();
	int count = fir.FIRTimeResponse(samples, points, decimate);
	Console.WriteLine($"FIR, DataDecimation {decimate}: " + string.Join(", ", points.Take(count)));
}

double[] real = { 1, 2, 3, 4, 0, 0, 0, 0 }, imag = new double[8];
FFTCalculator.FFTComplex(real, imag, 3, real, imag, false);
Console.WriteLine("FFT: " + Points());
FFTCalculator.FFTComplex(real, imag, 3, real, imag, true);
Console.WriteLine("Inverse: " + Points());

string Points() => string.Join(", ", real.Zip(imag, (re, im) => $"{re:0.###;-0.###;0}{im:+0.###;-0.###;+0}i"));
