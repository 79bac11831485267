/// <summary>
/// Named single-character string constants, grouped as stats, game roles and items, the five
/// subjects and a few special letters, for putting into displayed text.
/// </summary>
public static class UnicodeManager {
	public const string grades     = "˥";
	public const string energy     = "˦";
	public const string humanity   = "˧";
	public const string child      = "˨";
	public const string pineapple  = "˩";

	public const string teacher    = "▧";
	public const string laser      = "▨";
	public const string spell      = "▩";
	public const string supply     = "▰";
	public const string influence  = "▱";

	/// <summary>
	/// One constant per SubjectType member, in the same order.
	/// </summary>
	public const string cantaloupian = "▢";
	public const string english      = "▣";
	public const string history      = "▤";
	public const string math         = "▥";
	public const string science      = "▦";

	// Funky letters.
	public const string ae         = "æ";
	public const string eng        = "ŋ";
	public const string thorn      = "þ";
}
