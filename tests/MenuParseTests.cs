/*
 * Builds .menu data in memory and checks what MenuParse reads from it, both through a file and
 * straight from the bytes. It covers the header, each command's value, and the defaults when
 * commands are missing, the magic is wrong or the file was not found.
 */
using System.IO;
using Xunit;

public class MenuParseTests : DllTest
{
	/// <summary>
	/// The layout is the magic, an int version, and four header strings (source file, item name,
	/// category, info). Each command follows as a byte word count and then its words, and a zero
	/// byte ends the data. BinaryWriter prefixes each string with its UTF-8 length.
	/// </summary>
	private static byte[] MakeMenu( string magic, params string[][] commands )
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter( stream );
		writer.Write( magic );
		writer.Write( 1000 );
		writer.Write( "src.menu" );
		writer.Write( "帽子" );
		writer.Write( "acchat" );
		writer.Write( "a hat" );
		foreach (string[] command in commands)
		{
			writer.Write( (byte)command.Length );
			foreach (string word in command)
			{
				writer.Write( word );
			}
		}
		writer.Write( (byte)0 );
		return stream.ToArray();
	}

	[Fact]
	public void ReadsEveryFieldFromAFileAndFromBytes()
	{
		byte[] data = MakeMenu( "MENU",
			new[] { "name", "Red hat" },
			new[] { "info", "A red hat" },
			new[] { "category", "Wear" },
			new[] { "color_set", "hair", "hair_red.menu" },
			new[] { "multicolor", "hair", "eye_l" },
			new[] { "icon", "hat_i.tex" },
			new[] { "saveitem", "hat" },
			new[] { "delonly" },
			new[] { "priority", "1.5" },
			new[] { "man" } );
		Write( "hat.menu", data );

		using (FileSystemWindows file_system = OpenFolder())
		using (AFileBase file = file_system.FileOpen( "hat.menu" ))
		using (MenuParse from_file = new MenuParse())
		using (MenuParse from_bytes = new MenuParse())
		{
			Assert.True( from_file.Open( file ) );
			Assert.True( from_bytes.Open( data ) );
			foreach (MenuParse menu in new[] { from_file, from_bytes })
			{
				Assert.True( menu.IsHeaderCheck() );
				Assert.Equal( 1000, menu.GetVersion() );
				Assert.Equal( "src.menu", menu.GetSrcFileName() );
				Assert.Equal( "帽子", menu.GetItemName() );
				Assert.Equal( "acchat", menu.GetCategoryName() );
				Assert.Equal( "a hat", menu.GetInfoText() );
				Assert.Equal( "Red hat", menu.GetMenuName() );
				Assert.Equal( "A red hat", menu.GetItemInfoText() );
				// The category Wear comes back lowercased as wear, while the ids 3 and 2 asserted
				// here and below come from MenuParse's own tables.
				Assert.Equal( "wear", menu.GetCategoryMpnText() );
				Assert.Equal( 3, menu.GetCategoryMpn() );
				Assert.Equal( 2, menu.GetColorSetMpn() );
				Assert.Equal( "hair_red.menu", menu.GetMenuNameInColorSet() );
				Assert.Equal( 2, menu.GetMultiColorId() );
				Assert.Equal( "hat_i.tex", menu.GetIconS() );
				Assert.Equal( "hat", menu.GetSaveItem() );
				// delonly and man carry no words; their presence alone sets the flag.
				Assert.True( menu.GetBoDelOnly() );
				Assert.Equal( 1.5f, menu.GetPriority() );
				Assert.True( menu.GetIsMan() );
			}
		}
	}

	[Fact]
	public void MissingCommandsAndAWrongMagicGiveDefaults()
	{
		using (MenuParse menu = new MenuParse())
		{
			Assert.True( menu.Open( MakeMenu( "MENU", new[] { "color_set", "hat" } ) ) );
			Assert.True( menu.IsHeaderCheck() );
			// color_set with a single word gives no menu name and -1, and commands that were never
			// given read as -1, 0 or false.
			Assert.Null( menu.GetMenuNameInColorSet() );
			Assert.Equal( -1, menu.GetColorSetMpn() );
			Assert.Equal( -1, menu.GetCategoryMpn() );
			Assert.Equal( 0, menu.GetPriority() );
			Assert.False( menu.GetIsMan() );

			menu.Open( MakeMenu( "MUNE" ) );
			Assert.False( menu.IsHeaderCheck() );
			Assert.False( menu.Open( new FileWfNull() ) );
		}
	}
}
