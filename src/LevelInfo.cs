/// <summary>
/// Display name, act label and par values of one level, as LevelInfoManager fills them in. An
/// unknown level keeps these defaults.
/// </summary>
public class LevelInfo {
	public string name = string.Empty;
	public string actNumber = string.Empty;
	public int parTime;
	public int parScore;
}
