// Stands in for Voxel Busters' Native Plugins (namespace VoxelBusters.NativePlugins). TitleManager imports the namespace
// but calls nothing; this empty class makes the `using` line resolve.
namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
	}
}
