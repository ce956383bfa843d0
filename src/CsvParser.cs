/*
 * Reads the cells of a CSV file through a native parser object. ACsvParser defines the cell-access
 * contract and the dispose pattern. CsvParser creates the native object when constructed, opens it
 * on a file's native object, and forwards each cell query with that handle. Once Dispose deletes
 * the native object and zeroes class_ptr_, each cell getter returns a neutral value (null, empty,
 * 0 or false) without calling native code.
 */
using System;
using System.Globalization;
using UnityEngine;

public abstract class ACsvParser : IDisposable
{
	protected	bool	is_disposed_;

	public		abstract	bool		IsValid();
	public		abstract	byte[]		GetCellAsBinary( int cell_x, int cell_y );
	public		abstract	string		GetCellAsString(int cell_x, int cell_y);
	public		abstract	int			GetCellAsInteger( int cell_x, int cell_y );
	public		abstract	bool		GetCellBool( int cell_x, int cell_y );
	public		abstract	float		GetCellAsReal( int cell_x, int cell_y );
    public      abstract    bool        IsCellToExistData( int cell_x, int cell_y );
	public		abstract	int			max_cell_x{ get; }
	public		abstract	int			max_cell_y{ get; }

	/// <summary>
	/// Subclasses free their native state here. It runs from Dispose with true and from the
	/// finalizer with false, and must tolerate being reached twice.
	/// </summary>
	protected	abstract	void		Dispose( bool is_release_managed_code );

    protected   ACsvParser(){}

    ~ACsvParser()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);

        GC.SuppressFinalize(this);
    }
}

public class CsvParser : ACsvParser
{
	private Cm3D2Dll          dll_            = null;
	private DLLCsvParser      dll_csv_parser_ = null;
	private IntPtr            class_ptr_        = IntPtr.Zero;

    public CsvParser()
	{
		dll_ = DLLManager.cm3d2dll;
        // Thrown when DLLManager has not been initialized or has been finalized; no native object
        // is created in that case.
        if (dll_ == null)
        {
            throw new System.ArgumentNullException();
        }

        dll_csv_parser_ = dll_.call.csv_parser;

		class_ptr_      = dll_csv_parser_.CreateCsvParser();
	}

    public bool Open( AFileBase file )
    {
        // An invalid file returns false without touching the native parser.
        if (file.IsValid() == false)
        {
            return false;
        }

        return dll_csv_parser_.Open( class_ptr_, file.object_data.object_pointer );
    }

    public override bool IsValid()
    {
        // A zero handle answers false before any native call.
        return (class_ptr_ == IntPtr.Zero) ? false : dll_csv_parser_.IsValid( class_ptr_ );
    }

    unsafe
    public override byte[] GetCellAsBinary( int cell_x, int cell_y )
    {
        if (class_ptr_ == IntPtr.Zero)
        {
            return null;
        }

        // Reads in two steps: native code first reports the cell's byte count, then fills a buffer
        // of exactly that size. A count of 0 or less gives null.
        int size = dll_csv_parser_.GetDataSizeBinary( class_ptr_, cell_x, cell_y );

        if (size <= 0)
        {
            return null;
        }

        byte[] buff = new byte[size];

        fixed (byte* buff_ptr = buff)
        {
            dll_csv_parser_.GetCellAsBinary( class_ptr_, cell_x, cell_y, (IntPtr)buff_ptr, size );
        }

        return buff;
    }

    unsafe
    override public string GetCellAsString( int cell_x, int cell_y )
    {
        if (class_ptr_ == IntPtr.Zero)
        {
            return string.Empty;
        }

        // Same two-step read as GetCellAsBinary, but an empty or missing cell yields string.Empty
        // rather than null.
        int size = dll_csv_parser_.GetDataSizeString( class_ptr_, cell_x, cell_y );

        if (size <= 0)
        {
            return string.Empty;
        }

        byte[] buff = new byte[size];

        fixed (byte* buff_ptr = buff)
        {
            dll_csv_parser_.GetCellAsString( class_ptr_, cell_x, cell_y, (IntPtr)buff_ptr, size );
        }
        
        // The raw cell bytes are decoded by NUty.ReadAsShiftJis.
        return NUty.ReadAsShiftJis( buff );
    }

    override public int GetCellAsInteger( int cell_x, int cell_y )
    {
        if (class_ptr_ == IntPtr.Zero)
        {
            return 0;
        }

        return dll_csv_parser_.GetCellAsInteger( class_ptr_, cell_x, cell_y );
    }

    override public bool GetCellBool( int cell_x, int cell_y )
    {
        if (class_ptr_ == IntPtr.Zero)
        {
            return false;
        }

        return dll_csv_parser_.GetCellBool( class_ptr_, cell_x, cell_y );
    }

    override public float GetCellAsReal( int cell_x, int cell_y )
    {
        if (class_ptr_ == IntPtr.Zero)
        {
            return 0.0f;
        }

        return dll_csv_parser_.GetCellAsReal( class_ptr_, cell_x, cell_y );
    }

    /// <summary>
    /// A zero handle or an empty cell gives Vector3.zero. The separator defaults to a comma.
    /// </summary>
    public Vector3 GetCellAsVector3(int cell_x, int cell_y, char separator=',')
    {
        if (class_ptr_ == IntPtr.Zero)
        {
            return Vector3.zero;
        }

        string str = GetCellAsString( cell_x, cell_y );

        if (String.IsNullOrEmpty( str ))
        {
            return Vector3.zero;
        }

        // A cell such as "1,2.5,0" gives (1, 2.5, 0), whatever the culture. float.Parse throws on
        // text that is not a number.
        string[] parms = str.Split(separator);

        NDebug.Assert(parms.Length == 3, "Vector3形式ではありません");

        return new Vector3(float.Parse(parms[0], CultureInfo.InvariantCulture), float.Parse(parms[1], CultureInfo.InvariantCulture), float.Parse(parms[2], CultureInfo.InvariantCulture));
    }

    override public bool IsCellToExistData( int cell_x, int cell_y )
    {
        if (class_ptr_ == IntPtr.Zero)
        {
            return false;
        }

        return dll_csv_parser_.IsCellToExistData( class_ptr_, cell_x, cell_y );
    }

    override public int max_cell_x
    {
        get
        {
            return dll_csv_parser_.GetMaxCellX( class_ptr_ );
        }
    }

    override public int max_cell_y
    {
        get
        {
            return dll_csv_parser_.GetMaxCellY( class_ptr_ );
        }
    }

	unsafe
	override protected void Dispose( bool is_release_managed_code )
	{
        if (is_disposed_)
        {
            return ;
        }

        // The native parser is unmanaged, so both the managed path and the finalizer path delete
        // it.
        if (class_ptr_ != IntPtr.Zero)
        {
            dll_csv_parser_.DeleteCsvParser( class_ptr_ );
        }

        // Zeroing the handle is what switches every guarded getter to its default result.
        class_ptr_ = IntPtr.Zero;

        dll_ = null;
        dll_csv_parser_ = null;

        is_disposed_ = true;
	}
}
