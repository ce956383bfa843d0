/*
 * Checks that, with an empty folder, only PluginData.Type.NON reads as enabled and every other
 * value of the enum reads as disabled.
 */
using System;
using Xunit;

public class PluginDataTests : DllTest
{
	[Fact]
	public void NonIsEnabledAndNoPackIsBought()
	{
		using (FileSystemWindows file_system = OpenFolder())
		using (PluginData plugin_data = new PluginData( file_system ))
		{
			Assert.True( plugin_data.IsEnabled( PluginData.Type.NON ) );
			foreach (PluginData.Type type in Enum.GetValues( typeof(PluginData.Type) ))
			{
				if (type != PluginData.Type.NON)
				{
					Assert.False( plugin_data.IsEnabled( type ) );
				}
			}
		}
	}
}
