/// <summary>
/// Supplies BaseDllPack with the x86 and x64 module file names for the main native library, tried
/// in that order.
/// </summary>
public class MainDllPack : BaseDllPack
{
	protected override string module_name_x86
    {
        get
        {
            return "cm3d2_x86.dll";
        }
    }

	protected override string module_name_x64
    {
        get
        {
            return "cm3d2_x64.dll";
        }
    }

	public MainDllPack()
	{
	}
}
