/// <summary>
/// The twiddle factors for an FFT kernel's order: the cosine and sine of 2*pi*k/2^order for k = 0 .. 2^order/2 - 1.
/// </summary>
internal unsafe struct _FFTPlan
{
	public double* Cosine;

	public double* Sine;
}
