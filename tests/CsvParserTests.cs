/*
 * Writes one Shift_JIS CSV file to the test folder and opens it through the folder file system. It
 * then checks how CsvParser reads each cell as text, bytes, number, bool and Vector3, including
 * empty and out-of-range cells. A second test checks that opening a not-found file fails.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using Xunit;

public class CsvParserTests : DllTest
{
	private static readonly Encoding shift_jis_ = ShiftJis();

	private static Encoding ShiftJis()
	{
		// Shift_JIS is not among the encodings .NET Core has by default; without registering the
		// code-page provider, GetEncoding throws.
		Encoding.RegisterProvider( CodePagesEncodingProvider.Instance );
		return Encoding.GetEncoding( "Shift_JIS" );
	}

	[Fact]
	public void ReadsEveryCellOfAShiftJisFile()
	{
		// Rows end in CRLF, then LF, and quoted cells hold commas and doubled quotes, so row 0
		// reads 名前 | a,"b" | 42 and row 2 is the single cell 1,2.
		Write( "table.csv", shift_jis_.GetBytes( "名前,\"a,\"\"b\"\"\",42\r\n3.5,TRUE,,\"1,2.5,0\"\n\"1,2\"\n" ) );

		using (FileSystemWindows file_system = OpenFolder())
		using (AFileBase file = file_system.FileOpen( "table.csv" ))
		using (CsvParser csv = new CsvParser())
		{
			Assert.True( csv.Open( file ) );
			Assert.True( csv.IsValid() );
			// The widest row, row 1, gives four columns, and the trailing newline adds no fourth
			// row.
			Assert.Equal( 4, csv.max_cell_x );
			Assert.Equal( 3, csv.max_cell_y );

			Assert.Equal( "名前", csv.GetCellAsString( 0, 0 ) );
			Assert.Equal( shift_jis_.GetBytes( "名前" ), csv.GetCellAsBinary( 0, 0 ) );
			Assert.Equal( "a,\"b\"", csv.GetCellAsString( 1, 0 ) );
			Assert.Equal( 42, csv.GetCellAsInteger( 2, 0 ) );
			Assert.Equal( 0, csv.GetCellAsInteger( 0, 0 ) );
			Assert.Equal( 3.5f, csv.GetCellAsReal( 0, 1 ) );
			Assert.True( csv.GetCellBool( 1, 1 ) );
			Assert.True( csv.GetCellBool( 2, 0 ) );
			Assert.False( csv.GetCellBool( 0, 0 ) );
			Assert.Equal( new Vector3( 1, 2.5f, 0 ), csv.GetCellAsVector3( 3, 1 ) );

			// The same where the decimal separator is a comma.
			CultureInfo culture = CultureInfo.CurrentCulture;
			// de-DE writes 2.5 as 2,5, so this shows that the Vector3 read does not depend on the
			// current culture.
			CultureInfo.CurrentCulture = new CultureInfo( "de-DE" );
			try
			{
				Assert.Equal( new Vector3( 1, 2.5f, 0 ), csv.GetCellAsVector3( 3, 1 ) );
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}

			// An empty cell, and one out of range, read as empty.
			Assert.False( csv.IsCellToExistData( 2, 1 ) );
			Assert.True( csv.IsCellToExistData( 3, 1 ) );
			Assert.Equal( string.Empty, csv.GetCellAsString( 2, 1 ) );
			Assert.Null( csv.GetCellAsBinary( 2, 1 ) );
			Assert.False( csv.IsCellToExistData( 3, 2 ) );
			Assert.Equal( string.Empty, csv.GetCellAsString( 9, 9 ) );
			Assert.Equal( Vector3.zero, csv.GetCellAsVector3( 9, 9 ) );

			// A cell of two parts is no Vector3.
			Assert.ThrowsAny<Exception>( () => csv.GetCellAsVector3( 0, 2 ) );
		}
	}

	[Fact]
	public void OpenOfAFileNotFoundFails()
	{
		using (CsvParser csv = new CsvParser())
		{
			Assert.False( csv.Open( new FileWfNull() ) );
			Assert.False( csv.IsValid() );
		}
	}
}
