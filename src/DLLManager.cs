/// <summary>
/// Holds the one shared Cm3D2Dll: Initialize creates it, cm3d2dll returns it, and Finalizer
/// disposes and clears it.
/// </summary>
public class DLLManager
{
	private static Cm3D2Dll dll_;
	public static Cm3D2Dll cm3d2dll
	{
		get { return dll_; }
	}
	public static void Initialize()
	{
		dll_ = new Cm3D2Dll();
	}
	public static void Finalizer()
	{
		dll_.Dispose();
		dll_ = null;
	}
}
