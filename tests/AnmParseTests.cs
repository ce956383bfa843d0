/*
 * Builds a small .anm byte image with BinaryWriter and checks that AnmParse turns it into an
 * AnimationClip with one Transform curve per bone and property. The clip is read both from a file
 * in the test folder and straight from bytes. The Mune_L curve appears only when the first flag of
 * LoadAnmClip is true, and a wrong magic gives null.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class AnmParseTests : DllTest
{
	private static byte[] MakeAnm( string magic )
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter( stream );
		// BinaryWriter writes the magic as a length-prefixed string, and the int 1001 follows it.
		writer.Write( magic );
		writer.Write( 1001 );
		// Each curve: bone path, property (100..106), then its keys' time and value.
		var curves = new[] {
			("Bip01", 100, new[] { 0f, 0.5f, 1f, 0.25f }),
			("Bip01", 104, new[] { 0f, 2f }),
			("Bip01/Bip01 Spine", 103, new[] { 0.5f, 1f }),
			("Bip01/Bip01 Spine/Mune_L", 106, new[] { 0f, -1f }),
		};
		foreach (var (path, property, keys) in curves)
		{
			// A 1 byte marks another curve, and the 0 byte written after the loop ends the list.
			writer.Write( (byte)1 );
			writer.Write( path );
			writer.Write( (byte)property );
			// The key count is half the floats: {0, 0.5, 1, 0.25} becomes keys (0, 0.5) and (1,
			// 0.25), each with tangents 0.125 and -0.125.
			writer.Write( keys.Length / 2 );
			for (int index=0; index<keys.Length; index+=2)
			{
				writer.Write( keys[index] );
				writer.Write( keys[index + 1] );
				writer.Write( 0.125f );
				writer.Write( -0.125f );
			}
		}
		writer.Write( (byte)0 );
		return stream.ToArray();
	}

	[Fact]
	public void LoadsOneCurvePerBonePropertyFromAFileAndFromBytes()
	{
		byte[] data = MakeAnm( "ANIM" );
		Write( "motion.anm", data );

		using (FileSystemWindows file_system = OpenFolder())
		using (AFileBase file = file_system.FileOpen( "motion.anm" ))
		using (AnmParse anm = new AnmParse())
		{
			AnimationClip clip = anm.LoadAnmClip( file, false, false );
			Assert.True( clip.legacy );
			// Property codes map 100 to m_LocalRotation.x, 103 to m_LocalRotation.w and 104 to
			// m_LocalPosition.x; 106 gives m_LocalPosition.z below.
			Assert.Equal( new[] { "Bip01 m_LocalRotation.x", "Bip01 m_LocalPosition.x", "Bip01/Bip01 Spine m_LocalRotation.w" },
				clip.curves.Select( c => c.path + " " + c.property_name ) );
			Assert.All( clip.curves, c => Assert.Equal( typeof(Transform), c.type ) );

			Keyframe[] keys = clip.curves[0].curve.keys;
			Assert.Equal( new[] { 0f, 1f }, keys.Select( k => k.time ) );
			Assert.Equal( new[] { 0.5f, 0.25f }, keys.Select( k => k.value ) );
			Assert.Equal( 0.125f, keys[1].inTangent );
			Assert.Equal( -0.125f, keys[1].outTangent );

			// The Mune_L curve only with its flag; the right flag does not keep it.
			Assert.Equal( 3, anm.LoadAnmClip( data, false, true ).curves.Count );
			AnimationClip with_mune = anm.LoadAnmClip( data, true, false );
			Assert.Equal( "Bip01/Bip01 Spine/Mune_L", with_mune.curves[3].path );
			Assert.Equal( "m_LocalPosition.z", with_mune.curves[3].property_name );
			Assert.Equal( -1f, with_mune.curves[3].curve.keys[0].value );
		}
	}

	[Fact]
	public void AWrongMagicGivesNull()
	{
		using (AnmParse anm = new AnmParse())
		{
			Assert.Null( anm.LoadAnmClip( MakeAnm( "MINA" ), true, true ) );
			Assert.Null( anm.LoadAnmClip( new FileWfNull(), true, true ) );
		}
	}
}
