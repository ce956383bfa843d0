/*
 * Opens the folder or .tar archive named by the first argument through the native library. It then
 * either lists every file in it or, for each further argument, prints the file's size and, for
 * .csv, .menu and .anm files, the parsed content. DLLManager.Initialize runs before any file
 * system is made, and DLLManager.Finalizer runs last, after the file system is disposed. Past the
 * usage check, a run ends by reporting each PluginData.Type as enabled or not. The exit code is 1
 * when no argument is given or the first one could not be added, otherwise 0.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part: opens a folder or a .tar archive as a file system and prints what it
/// holds. With no file name, it lists every file; otherwise it prints each file named.
/// </summary>
public static class Program
{
	public static int Main( string[] args )
	{
		// With no argument nothing is opened and DLLManager is not yet initialized, so the early
		// return needs no cleanup.
		if (args.Length == 0)
		{
			Console.Error.WriteLine( "usage: Example <folder or .tar> [file name ...]" );
			return 1;
		}

		DLLManager.Initialize();

		string path = Path.GetFullPath( args[0] );
		AFileSystemBase file_system;
		bool is_added;

		// Only the extension decides the kind: "DATA.TAR" is read as an archive, and any other
		// path, even a missing one, as a folder.
		if (path.EndsWith( ".tar", StringComparison.OrdinalIgnoreCase ))
		{
			FileSystemArchive archive = new FileSystemArchive();
			is_added = archive.AddArchive( path );
			file_system = archive;
		}
		else
		{
			FileSystemWindows windows = new FileSystemWindows();
			is_added = windows.AddFolder( path );
			file_system = windows;
		}

		// A failed add is only reported here; the run goes on, and the failure comes back as exit
		// code 1 at the end.
		if (is_added == false)
		{
			Console.Error.WriteLine( "cannot open " + args[0] );
		}
		file_system.AddAutoPathForAllFolder();

		// Listing happens only when no file names follow; with names, only those files are
		// printed.
		if (args.Length == 1)
		{
			foreach (string name in file_system.GetList( "", AFileSystemBase.ListType.AllFile ))
			{
				Console.WriteLine( name );
			}
		}

		for (int index=1; index<args.Length; ++index)
		{
			// Each opened file is disposed at the end of its iteration, the not-found ones
			// included, because continue still leaves the using block.
			using (AFileBase file = file_system.FileOpen( args[index] ))
			{
				if (file.IsValid() == false)
				{
					Console.WriteLine( args[index] + ": not found" );
					continue;
				}

				Console.WriteLine( args[index] + ": " + file.GetSize() + " bytes" );

				// Extensions are compared lower-cased, so "Body.MENU" reaches PrintMenu; other
				// extensions print only the size.
				switch (Path.GetExtension( args[index] ).ToLowerInvariant())
				{
					case ".csv":	PrintCsv( file );	break;
					case ".menu":	PrintMenu( file );	break;
					case ".anm":	PrintAnm( file );	break;
				}
			}
		}

		using (PluginData plugin_data = new PluginData( file_system ))
		{
			foreach (PluginData.Type type in Enum.GetValues( typeof(PluginData.Type) ))
			{
				Console.WriteLine( "content pack " + type + ": " + (plugin_data.IsEnabled( type ) ? "enabled" : "not enabled") );
			}
		}

		file_system.Dispose();
		DLLManager.Finalizer();
		return is_added ? 0 : 1;
	}

	private static void PrintCsv( AFileBase file )
	{
		using (CsvParser csv = new CsvParser())
		{
			csv.Open( file );
			// Every row is printed max_cell_x cells wide, so a 3-column, 2-row table gives two
			// lines of three cells joined by " | ".
			for (int y=0; y<csv.max_cell_y; ++y)
			{
				string[] row = new string[csv.max_cell_x];
				for (int x=0; x<row.Length; ++x)
				{
					row[x] = csv.GetCellAsString( x, y );
				}
				Console.WriteLine( string.Join( " | ", row ) );
			}
		}
	}

	private static void PrintMenu( AFileBase file )
	{
		using (MenuParse menu = new MenuParse())
		{
			menu.Open( file );
			Console.WriteLine( "header check: " + menu.IsHeaderCheck() );
			Console.WriteLine( "version: " + menu.GetVersion() );
			Console.WriteLine( "source file name: " + menu.GetSrcFileName() );
			Console.WriteLine( "item name: " + menu.GetItemName() );
			Console.WriteLine( "category name: " + menu.GetCategoryName() );
			Console.WriteLine( "info text: " + menu.GetInfoText() );
			Console.WriteLine( "menu name: " + menu.GetMenuName() );
			Console.WriteLine( "item info text: " + menu.GetItemInfoText() );
			Console.WriteLine( "category part: " + menu.GetCategoryMpnText() + " (" + menu.GetCategoryMpn() + ")" );
			Console.WriteLine( "color set part: " + menu.GetColorSetMpn() + ", menu name: " + menu.GetMenuNameInColorSet() );
			Console.WriteLine( "multi color id: " + menu.GetMultiColorId() );
			Console.WriteLine( "icon: " + menu.GetIconS() );
			Console.WriteLine( "save item: " + menu.GetSaveItem() );
			Console.WriteLine( "delete only: " + menu.GetBoDelOnly() );
			Console.WriteLine( "priority: " + menu.GetPriority() );
			Console.WriteLine( "man: " + menu.GetIsMan() );
		}
	}

	private static void PrintAnm( AFileBase file )
	{
		using (AnmParse anm = new AnmParse())
		{
			// The first flag set keeps curves the loader otherwise drops, such as those under
			// Mune_L; a wrong magic gives null instead of a clip.
			AnimationClip clip = anm.LoadAnmClip( file, true, true );
			if (clip == null)
			{
				Console.WriteLine( "not an animation" );
				return;
			}
			foreach (var curve in clip.curves)
			{
				Console.WriteLine( curve.path + " " + curve.property_name );
				foreach (Keyframe key in curve.curve.keys)
				{
					Console.WriteLine( "  time " + key.time + " value " + key.value + " in " + key.inTangent + " out " + key.outTangent );
				}
			}
		}
	}
}
