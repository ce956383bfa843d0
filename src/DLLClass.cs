/// <summary>
/// Base for native wrappers. ConnectFunction binds their delegates, and ConnectSupport fetches the
/// export named after the delegate type, throwing ArgumentNullException if it is missing.
/// </summary>
public abstract class DLLClass
{
	public enum ErrorCode
	{
		Failed,
		OK,
		TextureFormatFraud,
	}

	protected DLLClass()
	{
	}

    protected void ConnectSupport<T>( BaseDllPack dll, out T dest ) where T : class
    {
        dll.GetProcDelegate( out dest, typeof(T).Name );

        if (dest == null)
        {
            throw new System.ArgumentNullException();
        }
    }

	abstract public void ConnectFunction( BaseDllPack dll );
}
