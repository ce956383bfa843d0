using System.Text;

public static class NUty
{
	static NUty()
	{
		// .NET knows Shift_JIS only once the code page encodings are registered.
		Encoding.RegisterProvider( CodePagesEncodingProvider.Instance );
	}

	/// <summary>
	/// Decodes bytes stored as Shift_JIS text, such as a CSV cell.
	/// </summary>
	public static string ReadAsShiftJis( byte[] data )
	{
		return Encoding.GetEncoding( "Shift_JIS" ).GetString( data );
	}
}
