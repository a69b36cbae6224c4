// The level scenes (stand-ins for the Unity level scene files): one shared kit, and each level's own objects.
public static class Levels
{
	internal static bool TryBuild(string name) { return false; }
}
