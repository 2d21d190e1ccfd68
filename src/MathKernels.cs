using System.Security;

internal class MathKernels
{
	/// <summary>
	/// Radix-2 transform of 2^order complex points: direction 1 the direct, -1 the inverse scaled by 1/2^order.
	/// The output may be the input.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public unsafe static void FFT_Complex(double* realIn, double* imagIn, int order, _FFTPlan* plan, double* realOut, double* imagOut, int direction)
	{
		int n = 1 << order;
		for (int index = 0; index < n; index++)
		{
			realOut[index] = realIn[index];
			imagOut[index] = imagIn[index];
		}
		// Bit-reversed order lets the butterflies work in place on the output.
		for (int index = 1, reversed = 0; index < n; index++)
		{
			int bit = n >> 1;
			for (; (reversed & bit) != 0; bit >>= 1)
			{
				reversed ^= bit;
			}
			reversed |= bit;
			if (index < reversed)
			{
				(realOut[index], realOut[reversed]) = (realOut[reversed], realOut[index]);
				(imagOut[index], imagOut[reversed]) = (imagOut[reversed], imagOut[index]);
			}
		}
		for (int half = 1; half < n; half <<= 1)
		{
			// A stage of length 2*half uses every (n/(2*half))-th entry of the order's tables.
			int stride = n / (2 * half);
			for (int start = 0; start < n; start += 2 * half)
			{
				for (int offset = 0; offset < half; offset++)
				{
					double cosine = plan->Cosine[offset * stride];
					double sine = -direction * plan->Sine[offset * stride];
					int top = start + offset, bottom = top + half;
					double real = realOut[bottom] * cosine - imagOut[bottom] * sine;
					double imag = realOut[bottom] * sine + imagOut[bottom] * cosine;
					realOut[bottom] = realOut[top] - real;
					imagOut[bottom] = imagOut[top] - imag;
					realOut[top] += real;
					imagOut[top] += imag;
				}
			}
		}
		if (direction == -1)
		{
			for (int index = 0; index < n; index++)
			{
				realOut[index] /= n;
				imagOut[index] /= n;
			}
		}
	}

	/// <summary>
	/// Same transform as the double version, worked in double and narrowed to float only at the end.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public unsafe static void FFT_ComplexFloat(float* realIn, float* imagIn, int order, _FFTPlan* plan, float* realOut, float* imagOut, int direction)
	{
		int n = 1 << order;
		fixed (double* real = new double[n], imag = new double[n])
		{
			for (int index = 0; index < n; index++)
			{
				real[index] = realIn[index];
				imag[index] = imagIn[index];
			}
			FFT_Complex(real, imag, order, plan, real, imag, direction);
			for (int index = 0; index < n; index++)
			{
				realOut[index] = (float)real[index];
				imagOut[index] = (float)imag[index];
			}
		}
	}

	/// <summary>
	/// Same two spectra as the double version, worked in double and narrowed to float only at the end.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public unsafe static void FFT_DoubleRealFloat(float* samples, int sampleCount, int order, _FFTPlan* plan, float* firstReal, float* firstImag, int firstOption, float* secondReal, float* secondImag, int secondOption)
	{
		int n = 1 << order;
		// The samples, then the two spectra's real and imaginary parts.
		fixed (double* work = new double[6 * n])
		{
			for (int index = 0; index < 2 * n && index < sampleCount; index++)
			{
				work[index] = samples[index];
			}
			FFT_DoubleReal(work, 2 * n, order, plan, work + 2 * n, work + 3 * n, firstOption, work + 4 * n, work + 5 * n, secondOption);
			for (int index = 0; index < n; index++)
			{
				if (firstOption != 0)
				{
					firstReal[index] = (float)work[2 * n + index];
					firstImag[index] = (float)work[3 * n + index];
				}
				if (secondOption != 0)
				{
					secondReal[index] = (float)work[4 * n + index];
					secondImag[index] = (float)work[5 * n + index];
				}
			}
		}
	}

	/// <summary>
	/// Direct transforms of two blocks of 2^order real samples for the cost of one complex transform; samples at
	/// sampleCount or beyond count as 0. A spectrum whose option is 0 is not written.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public unsafe static void FFT_DoubleReal(double* samples, int sampleCount, int order, _FFTPlan* plan, double* firstReal, double* firstImag, int firstOption, double* secondReal, double* secondImag, int secondOption)
	{
		int n = 1 << order;
		fixed (double* z = new double[n], zImag = new double[n])
		{
			for (int index = 0; index < n; index++)
			{
				z[index] = index < sampleCount ? samples[index] : 0.0;
				zImag[index] = n + index < sampleCount ? samples[n + index] : 0.0;
			}
			FFT_Complex(z, zImag, order, plan, z, zImag, 1);
			// With m = (n - k) mod n, the first spectrum is (Z[k] + conj(Z[m])) / 2 and the second (Z[k] - conj(Z[m])) / 2i.
			for (int index = 0; index < n; index++)
			{
				int mirror = (n - index) % n;
				if (firstOption != 0)
				{
					firstReal[index] = (z[index] + z[mirror]) / 2;
					firstImag[index] = (zImag[index] - zImag[mirror]) / 2;
				}
				if (secondOption != 0)
				{
					secondReal[index] = (zImag[index] + zImag[mirror]) / 2;
					secondImag[index] = (z[mirror] - z[index]) / 2;
				}
			}
		}
	}

	/// <summary>
	/// Runs count samples through tapCount taps, writing an output only where *decimateCount is 0, and returns how many
	/// it wrote. history is a ring of tapCount samples; the caller keeps both counters, so they carry over between calls.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	public unsafe static int FIRTimeResponseFloat(float* input, int count, float* output, int decimation, double* taps, double* history, int tapCount, int* historyIndex, int* decimateCount)
	{
		int written = 0;
		for (int sample = 0; sample < count; sample++)
		{
			history[*historyIndex] = input[sample];
			if (*decimateCount == 0)
			{
				double sum = 0.0;
				// The input k samples back sits k places behind the one just stored in the ring.
				for (int tap = 0; tap < tapCount; tap++)
				{
					sum += taps[tap] * history[(*historyIndex - tap + tapCount) % tapCount];
				}
				output[written++] = (float)sum;
			}
			*decimateCount = (*decimateCount + 1) % decimation;
			*historyIndex = (*historyIndex + 1) % tapCount;
		}
		return written;
	}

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
