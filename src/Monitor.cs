/// <summary>
/// Describes a display by name, width, height and primary flag, and keeps a static list to hold
/// such records.
/// </summary>
public class Monitor
{
	//ディスプレイ情報を得るのに使います
	public struct InfoData
	{
		public string name;
		public int width;
		public int height;
		public bool is_primary;

	};
	
	private static System.Collections.Generic.List<InfoData> data_;

	public Monitor()
	{
	}
}
