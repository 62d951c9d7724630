/// <summary>
/// Compile-time identifier strings: a bundle ID and two other string keys.
/// </summary>
public static class StaticBits {
	
	public const string bundleID = "com.example.planeflight";
	public const string IASID = "planeflight_ias";
	public const string backScreenID = "planeflight_back";
}
