/// <summary>
/// Oxygen budget of each level in seconds, indexed like JetpackDB.Level; ScoreSettings grades the
/// play time against it.
/// </summary>
public class OxygenLevel
{
	public static int[] Oxygen = { 80, 100, 120 };
}
