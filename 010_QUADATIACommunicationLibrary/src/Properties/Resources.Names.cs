/*
 * Exposes named strings and bitmaps as static members, each looking up its value by name through
 * ResourceManager under resourceCulture on every read. Nothing is cached, so a change of
 * resourceCulture shows on the next read. Most members are properties, while a group near the end
 * and HCe9sUdmH4 are methods, so turning one kind into the other breaks every caller. The runtime
 * key is the string literal in each line, not the member name, so the literal and the entry in the
 * resources must change together.
 */
namespace QUADATIA.CommunicationLibrary.Properties
{
	/// <summary>
	/// The named strings the library reads. Names scrambled by the obfuscator have unknown text and
	/// carry their own name in Resources.resx, as do the prompts of the connect screen (FrmConnectSet). HCe9sUdmH4 and those of ctlConnectSet are read as methods by their callers.
	/// </summary>
	internal partial class Resources
	{
		/// <summary>
		/// Every string member follows this pattern: GetString with the key literal and
		/// resourceCulture, which gives null when no entry of that name is found for the culture or
		/// its fallbacks. Renaming only the property keeps the lookup working; editing only the
		/// literal points it at a different entry.
		/// </summary>
		internal static string NovAtel => ResourceManager.GetString("NovAtel", resourceCulture);
		internal static string Trimble => ResourceManager.GetString("Trimble", resourceCulture);
		internal static string Cmc => ResourceManager.GetString("Cmc", resourceCulture);
		internal static string GeoService => ResourceManager.GetString("GeoService", resourceCulture);
		internal static string GoldSpot => ResourceManager.GetString("GoldSpot", resourceCulture);
		internal static string BuiltInBluetooth => ResourceManager.GetString("BuiltInBluetooth", resourceCulture);
		internal static string BluetoothSerial => ResourceManager.GetString("BluetoothSerial", resourceCulture);
		internal static string CardBluetooth => ResourceManager.GetString("CardBluetooth", resourceCulture);
		internal static string IPhoneLink => ResourceManager.GetString("IPhoneLink", resourceCulture);
		internal static string AndroidBuiltIn => ResourceManager.GetString("AndroidBuiltIn", resourceCulture);
		/// <summary>
		/// These keyed texts come back exactly as stored, and no formatting or trimming is applied
		/// before they reach the caller.
		/// </summary>
		internal static string Exit => ResourceManager.GetString("Exit", resourceCulture);
		internal static string Keyboard => ResourceManager.GetString("Keyboard", resourceCulture);
		internal static string MouseF5 => ResourceManager.GetString("MouseF5", resourceCulture);
		internal static string DealF6 => ResourceManager.GetString("DealF6", resourceCulture);
		internal static string CalculationF7 => ResourceManager.GetString("CalculationF7", resourceCulture);
		internal static string TypeUnknownSet => ResourceManager.GetString("TypeUnknownSet", resourceCulture);
		/// <summary>
		/// Message texts are returned raw; any placeholders they contain are left for the caller to
		/// fill, since none of these members formats anything.
		/// </summary>
		internal static string Msg_NoThisOEM_NO => ResourceManager.GetString("Msg_NoThisOEM_NO", resourceCulture);
		internal static string Msg_Warming => ResourceManager.GetString("Msg_Warming", resourceCulture);
		internal static string CommFailure => ResourceManager.GetString("CommFailure", resourceCulture);
		/// <summary>
		/// A missing entry for either of these keys reaches the caller as null, not as an empty
		/// string.
		/// </summary>
		internal static string SocketStreamNewLine => ResourceManager.GetString("SocketStreamNewLine", resourceCulture);
		internal static string SocketStreamSetSpilt => ResourceManager.GetString("SocketStreamSetSpilt", resourceCulture);
		internal static string UserLogUp => ResourceManager.GetString("UserLogUp", resourceCulture);
		internal static string UserLogOn => ResourceManager.GetString("UserLogOn", resourceCulture);
		internal static string Info => ResourceManager.GetString("Info", resourceCulture);
		/// <summary>
		/// Keys must match the resource entries character for character, because ResourceManager
		/// compares names case-sensitively unless IgnoreCase is set.
		/// </summary>
		internal static string settingdefalut => ResourceManager.GetString("settingdefalut", resourceCulture);
		internal static string commandcirror => ResourceManager.GetString("commandcirror", resourceCulture);
		internal static string ParameterErrorMsg => ResourceManager.GetString("ParameterErrorMsg", resourceCulture);
		internal static string GetWorkModeErrorMsg => ResourceManager.GetString("GetWorkModeErrorMsg", resourceCulture);
		internal static string GetBatteryErrorMsg => ResourceManager.GetString("GetBatteryErrorMsg", resourceCulture);
		internal static string ChangeDirectMsg => ResourceManager.GetString("ChangeDirectMsg", resourceCulture);
		internal static string Static_Delete_Limit => ResourceManager.GetString("Static_Delete_Limit", resourceCulture);
		internal static string VPNSettingErrorMsg3 => ResourceManager.GetString("VPNSettingErrorMsg3", resourceCulture);
		internal static string HCe9sUdmH4() => ResourceManager.GetString("HCe9sUdmH4", resourceCulture);
		/// <summary>
		/// The members from here to wbhNm3FYZ use the same string lookup; the text they yield is
		/// known only from the resource entries with the same keys.
		/// </summary>
		internal static string A6QBNt => ResourceManager.GetString("A6QBNt", resourceCulture);
		internal static string he => ResourceManager.GetString("he", resourceCulture);
		internal static string hm => ResourceManager.GetString("hm", resourceCulture);
		internal static string pb => ResourceManager.GetString("pb", resourceCulture);
		internal static string EwPpl1rwm => ResourceManager.GetString("EwPpl1rwm", resourceCulture);
		internal static string FeVzjbui3 => ResourceManager.GetString("FeVzjbui3", resourceCulture);
		internal static string FfGLxjvn8 => ResourceManager.GetString("FfGLxjvn8", resourceCulture);
		internal static string OKa => ResourceManager.GetString("OKa", resourceCulture);
		internal static string QP69F11gFv => ResourceManager.GetString("QP69F11gFv", resourceCulture);
		internal static string SoFAN01Y6 => ResourceManager.GetString("SoFAN01Y6", resourceCulture);
		internal static string Zy6AntrWs => ResourceManager.GetString("Zy6AntrWs", resourceCulture);
		internal static string aUcgTESAe => ResourceManager.GetString("aUcgTESAe", resourceCulture);
		internal static string ecDqDY3fGu => ResourceManager.GetString("ecDqDY3fGu", resourceCulture);
		internal static string gJ29VvHLPD => ResourceManager.GetString("gJ29VvHLPD", resourceCulture);
		internal static string ga => ResourceManager.GetString("ga", resourceCulture);
		internal static string gb => ResourceManager.GetString("gb", resourceCulture);
		internal static string kQwGem51o => ResourceManager.GetString("kQwGem51o", resourceCulture);
		internal static string nKs1k0Vqz0 => ResourceManager.GetString("nKs1k0Vqz0", resourceCulture);
		internal static string nU8w3v0V0 => ResourceManager.GetString("nU8w3v0V0", resourceCulture);
		internal static string nypBlvLGe => ResourceManager.GetString("nypBlvLGe", resourceCulture);
		internal static string pOiJFBeTT => ResourceManager.GetString("pOiJFBeTT", resourceCulture);
		internal static string qVkwY9ysW => ResourceManager.GetString("qVkwY9ysW", resourceCulture);
		internal static string wbhNm3FYZ => ResourceManager.GetString("wbhNm3FYZ", resourceCulture);
		/// <summary>
		/// Each Prompt member is an independent lookup; nothing here ties a prompt to any of the
		/// bitmaps below.
		/// </summary>
		internal static string HPCPrompt => ResourceManager.GetString("HPCPrompt", resourceCulture);
		internal static string PCconnectPrompt => ResourceManager.GetString("PCconnectPrompt", resourceCulture);
		internal static string A10By3GorQ5Prompt => ResourceManager.GetString("A10By3GorQ5Prompt", resourceCulture);
		internal static string A8Q1BPrompt => ResourceManager.GetString("A8Q1BPrompt", resourceCulture);
		internal static string A8Q5BPrompt => ResourceManager.GetString("A8Q5BPrompt", resourceCulture);
		internal static string IH10Prompt => ResourceManager.GetString("IH10Prompt", resourceCulture);
		internal static string GPSMainPrompt => ResourceManager.GetString("GPSMainPrompt", resourceCulture);
		internal static string A8PlusPrompt => ResourceManager.GetString("A8PlusPrompt", resourceCulture);
		internal static string MobileNet => ResourceManager.GetString("MobileNet", resourceCulture);
		// Connection pictures of the connect screen (blank placeholders in Resources.resx).
		internal static System.Drawing.Bitmap HPC => (System.Drawing.Bitmap)ResourceManager.GetObject("HPC", resourceCulture);
		/// <summary>
		/// Each bitmap member casts the result of GetObject to Bitmap: a missing entry gives null,
		/// and an entry of another type throws InvalidCastException at the moment of the read.
		/// </summary>
		internal static System.Drawing.Bitmap PC => (System.Drawing.Bitmap)ResourceManager.GetObject("PC", resourceCulture);
		internal static System.Drawing.Bitmap A9 => (System.Drawing.Bitmap)ResourceManager.GetObject("A9", resourceCulture);
		internal static System.Drawing.Bitmap GD => (System.Drawing.Bitmap)ResourceManager.GetObject("GD", resourceCulture);
		internal static System.Drawing.Bitmap ZHDV30 => (System.Drawing.Bitmap)ResourceManager.GetObject("ZHDV30", resourceCulture);
		internal static System.Drawing.Bitmap ConnectA9Tunning => (System.Drawing.Bitmap)ResourceManager.GetObject("ConnectA9Tunning", resourceCulture);
		// The sky plot's compass points and elevation label.
		internal static string SkyPlotNorth => ResourceManager.GetString("SkyPlotNorth", resourceCulture);
		/// <summary>
		/// The four compass keys are separate entries, so a culture that lacks one falls back to
		/// the neutral resources for that key alone, and the plot can show texts in mixed
		/// languages.
		/// </summary>
		internal static string SkyPlotEast => ResourceManager.GetString("SkyPlotEast", resourceCulture);
		internal static string SkyPlotWest => ResourceManager.GetString("SkyPlotWest", resourceCulture);
		internal static string SkyPlotSouth => ResourceManager.GetString("SkyPlotSouth", resourceCulture);
		/// <summary>
		/// OutElevation returns text only; any elevation number shown beside it comes from the
		/// caller.
		/// </summary>
		internal static string OutElevation => ResourceManager.GetString("OutElevation", resourceCulture);
		// The handheld pictures and texts of the connect control (ctlConnectSet), read as methods
		// under scrambled names.
		internal static System.Drawing.Bitmap ge() => (System.Drawing.Bitmap)ResourceManager.GetObject("ge", resourceCulture);
		/// <summary>
		/// These bitmap methods cast GetObject just as the properties above do, so the same null
		/// and InvalidCastException cases apply on each call.
		/// </summary>
		internal static System.Drawing.Bitmap mAh9UBg4GY() => (System.Drawing.Bitmap)ResourceManager.GetObject("mAh9UBg4GY", resourceCulture);
		internal static System.Drawing.Bitmap e3I9qGrEVH() => (System.Drawing.Bitmap)ResourceManager.GetObject("e3I9qGrEVH", resourceCulture);
		internal static System.Drawing.Bitmap n4v9nmHFku() => (System.Drawing.Bitmap)ResourceManager.GetObject("n4v9nmHFku", resourceCulture);
		internal static System.Drawing.Bitmap GTa9muCdgr() => (System.Drawing.Bitmap)ResourceManager.GetObject("GTa9muCdgr", resourceCulture);
		internal static System.Drawing.Bitmap V6a9Siyf0l() => (System.Drawing.Bitmap)ResourceManager.GetObject("V6a9Siyf0l", resourceCulture);
		/// <summary>
		/// From here to the end every member is a string method, and each call repeats the lookup,
		/// so a caller that reads one in a loop pays for a resource search every time.
		/// </summary>
		internal static string EmVRjgVgYo() => ResourceManager.GetString("EmVRjgVgYo", resourceCulture);
		internal static string F0Ulcvr1wP() => ResourceManager.GetString("F0Ulcvr1wP", resourceCulture);
		internal static string GrlR0WPJ7a() => ResourceManager.GetString("GrlR0WPJ7a", resourceCulture);
		internal static string M1BRxdK8bf() => ResourceManager.GetString("M1BRxdK8bf", resourceCulture);
		internal static string McxlGjGDuS() => ResourceManager.GetString("McxlGjGDuS", resourceCulture);
		internal static string Nk6R66ay5Z() => ResourceManager.GetString("Nk6R66ay5Z", resourceCulture);
		internal static string OIURnkNKpb() => ResourceManager.GetString("OIURnkNKpb", resourceCulture);
		internal static string OhQRSO7U9P() => ResourceManager.GetString("OhQRSO7U9P", resourceCulture);
		internal static string aSjRWiseuF() => ResourceManager.GetString("aSjRWiseuF", resourceCulture);
		internal static string dxQl4aSwdM() => ResourceManager.GetString("dxQl4aSwdM", resourceCulture);
		internal static string gn() => ResourceManager.GetString("gn", resourceCulture);
		internal static string go() => ResourceManager.GetString("go", resourceCulture);
		internal static string mwTRvbFQXM() => ResourceManager.GetString("mwTRvbFQXM", resourceCulture);
		internal static string pslRqHqUvk() => ResourceManager.GetString("pslRqHqUvk", resourceCulture);
		internal static string qpUlL3SZGs() => ResourceManager.GetString("qpUlL3SZGs", resourceCulture);
		/// <summary>
		/// Adding a member means adding both a line here and an entry with the same key to the
		/// resources; otherwise the new member reads null.
		/// </summary>
		internal static string rUTRmk64AQ() => ResourceManager.GetString("rUTRmk64AQ", resourceCulture);
	}
}
