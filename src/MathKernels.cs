using System.Security;
using System.Runtime.CompilerServices;

internal class MathKernels
{
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void FFT_Complex(double* realIn, double* imagIn, int order, _FFTPlan* plan, double* realOut, double* imagOut, int direction);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void FFT_ComplexFloat(float* realIn, float* imagIn, int order, _FFTPlan* plan, float* realOut, float* imagOut, int direction);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public unsafe static extern void FFT_DoubleRealFloat(float* samples, int sampleCount, int order, _FFTPlan* plan, float* firstReal, float* firstImag, int firstOption, float* secondReal, float* secondImag, int secondOption);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public unsafe static extern void FFT_DoubleReal(double* samples, int sampleCount, int order, _FFTPlan* plan, double* firstReal, double* firstImag, int firstOption, double* secondReal, double* secondImag, int secondOption);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	public unsafe static extern int FIRTimeResponseFloat(float* input, int count, float* output, int decimation, double* taps, double* history, int tapCount, int* historyIndex, int* decimateCount);

	/// <summary>
	/// Runs each sample through BQCount cascaded sections in order, each section's output feeding
	/// the next. C holds five coefficients per section and D two state values per section, so C
	/// needs at least 5*BQCount entries and D at least 2*BQCount. D is updated in place, so the
	/// filter history carries over between calls.
	/// </summary>
	internal unsafe static void IIRTimeResponse(double* X, int Count, double* Y, double* C, double* D, int BQCount)
	{
		for (int sample = 0; sample < Count; sample++)
		{
			double value = X[sample];
			for (int section = 0; section < BQCount; section++)
			{
				double* coefficients = C + section * 5;
				double* state = D + section * 2;
				double older = state[0];
				double newer = state[1];
				// Direct form II: the feedback term uses coefficients 0 and 2 on the older and
				// newer state. The numerator then uses 1, 3 and 4 on older, newer and the new
				// feedback value.
				double feedback = value - coefficients[0] * older - coefficients[2] * newer;
				// Shifting must happen after older and newer are read, so they still hold the
				// previous two feedback values.
				state[0] = newer;
				state[1] = feedback;
				value = coefficients[1] * older + coefficients[3] * newer + coefficients[4] * feedback;
			}
			Y[sample] = value;
		}
	}

	/// <summary>
	/// Same cascade as the double version. Arithmetic and state stay in double, and only the final
	/// output is narrowed to float.
	/// </summary>
	internal unsafe static void IIRTimeResponseFloat(float* X, int Count, float* Y, double* C, double* D, int BQCount)
	{
		for (int sample = 0; sample < Count; sample++)
		{
			double value = X[sample];
			for (int section = 0; section < BQCount; section++)
			{
				double* coefficients = C + section * 5;
				double* state = D + section * 2;
				double older = state[0];
				double newer = state[1];
				double feedback = value - coefficients[0] * older - coefficients[2] * newer;
				state[0] = newer;
				state[1] = feedback;
				value = coefficients[1] * older + coefficients[3] * newer + coefficients[4] * feedback;
			}
			Y[sample] = (float)value;
		}
	}
}
