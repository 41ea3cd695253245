/*
 * Turns name/value pairs read from a NativeWrapper into typed settings. LoadSettings copies the
 * pairs into a dictionary keyed by lower-cased name and copies four text fields from the wrapper's
 * info record. It then fills each ValueKind and bool field by looking up one key taken from
 * StringResources. ResolveKind and ResolveFlag treat an empty dictionary as everything on,
 * returning Full and true. A missing key in a non-empty dictionary gives None and false. Every
 * lookup reads the dictionary that LoadSettings creates, so LoadSettings must run before any
 * Resolve call or MatchesFilter.
 */
using System.Collections.Generic;

internal sealed class ConfigLoader
{
	/// <summary>
	/// Only stores the wrapper; nothing is read from it until LoadSettings is called.
	/// </summary>
	public ConfigLoader(NativeWrapper source)
	{
		this.SetSource(source);
	}

	/// <summary>
	/// SetSource is private and only the constructor calls it, so the wrapper stays fixed for the
	/// object's life.
	/// </summary>
	public NativeWrapper Source()
	{
		return this.source;
	}

	private void SetSource(NativeWrapper value)
	{
		this.source = value;
	}

	public string Title()
	{
		return this.title;
	}

	private void SetTitle(string value)
	{
		this.title = value;
	}

	/// <summary>
	/// Null until LoadSettings assigns a dictionary. ResolveKind, ResolveFlag and ResolveValue
	/// dereference it, so calling them earlier throws NullReferenceException.
	/// </summary>
	public Dictionary<string, string> Values()
	{
		return this.values;
	}

	private void SetValues(Dictionary<string, string> value)
	{
		this.values = value;
	}

	public string Path()
	{
		return this.path;
	}

	private void SetPath(string value)
	{
		this.path = value;
	}

	public string Label()
	{
		return this.label;
	}

	private void SetLabel(string value)
	{
		this.label = value;
	}

	public int Level()
	{
		return this.level;
	}

	private void SetLevel(int value)
	{
		this.level = value;
	}

	public string Mode()
	{
		return this.mode;
	}

	private void SetMode(string value)
	{
		this.mode = value;
	}

	/// <summary>
	/// Primary, Secondary, Tertiary and Quaternary return the field's default value until
	/// LoadSettings assigns the ValueKind parsed for their keys.
	/// </summary>
	public ValueKind Primary()
	{
		return this.primary;
	}

	private void SetPrimary(ValueKind value)
	{
		this.primary = value;
	}

	public ValueKind Secondary()
	{
		return this.secondary;
	}

	private void SetSecondary(ValueKind value)
	{
		this.secondary = value;
	}

	public ValueKind Tertiary()
	{
		return this.tertiary;
	}

	private void SetTertiary(ValueKind value)
	{
		this.tertiary = value;
	}

	public ValueKind Quaternary()
	{
		return this.quaternary;
	}

	private void SetQuaternary(ValueKind value)
	{
		this.quaternary = value;
	}

	/// <summary>
	/// Enabled, Locked and Active come straight from ResolveFlag and read false before LoadSettings
	/// runs. Visible differs only in defaulting to true when its key is absent.
	/// </summary>
	public bool Enabled()
	{
		return this.enabled;
	}

	private void SetEnabled(bool value)
	{
		this.enabled = value;
	}

	public bool Visible()
	{
		return this.visible;
	}

	private void SetVisible(bool value)
	{
		this.visible = value;
	}

	public bool Locked()
	{
		return this.locked;
	}

	private void SetLocked(bool value)
	{
		this.locked = value;
	}

	public ValueKind Fallback()
	{
		return this.fallback;
	}

	private void SetFallback(ValueKind value)
	{
		this.fallback = value;
	}

	public bool Active()
	{
		return this.active;
	}

	private void SetActive(bool value)
	{
		this.active = value;
	}

	/// <summary>
	/// Option1 to Option33 are plain storage for one ResolveKind result each, with no logic of
	/// their own.
	/// </summary>
	public ValueKind Option1()
	{
		return this.option1;
	}

	private void SetOption1(ValueKind value)
	{
		this.option1 = value;
	}

	public ValueKind Option2()
	{
		return this.option2;
	}

	private void SetOption2(ValueKind value)
	{
		this.option2 = value;
	}

	public ValueKind Option3()
	{
		return this.option3;
	}

	private void SetOption3(ValueKind value)
	{
		this.option3 = value;
	}

	public ValueKind Option4()
	{
		return this.option4;
	}

	private void SetOption4(ValueKind value)
	{
		this.option4 = value;
	}

	public ValueKind Option5()
	{
		return this.option5;
	}

	private void SetOption5(ValueKind value)
	{
		this.option5 = value;
	}

	public ValueKind Option6()
	{
		return this.option6;
	}

	private void SetOption6(ValueKind value)
	{
		this.option6 = value;
	}

	public ValueKind Option7()
	{
		return this.option7;
	}

	private void SetOption7(ValueKind value)
	{
		this.option7 = value;
	}

	public ValueKind Option8()
	{
		return this.option8;
	}

	private void SetOption8(ValueKind value)
	{
		this.option8 = value;
	}

	public ValueKind Option9()
	{
		return this.option9;
	}

	private void SetOption9(ValueKind value)
	{
		this.option9 = value;
	}

	public ValueKind Option10()
	{
		return this.option10;
	}

	private void SetOption10(ValueKind value)
	{
		this.option10 = value;
	}

	public ValueKind Option11()
	{
		return this.option11;
	}

	private void SetOption11(ValueKind value)
	{
		this.option11 = value;
	}

	public ValueKind Option12()
	{
		return this.option12;
	}

	private void SetOption12(ValueKind value)
	{
		this.option12 = value;
	}

	public ValueKind Option13()
	{
		return this.option13;
	}

	private void SetOption13(ValueKind value)
	{
		this.option13 = value;
	}

	public ValueKind Option14()
	{
		return this.option14;
	}

	private void SetOption14(ValueKind value)
	{
		this.option14 = value;
	}

	public ValueKind Option15()
	{
		return this.option15;
	}

	private void SetOption15(ValueKind value)
	{
		this.option15 = value;
	}

	public ValueKind Option16()
	{
		return this.option16;
	}

	private void SetOption16(ValueKind value)
	{
		this.option16 = value;
	}

	public ValueKind Option17()
	{
		return this.option17;
	}

	private void SetOption17(ValueKind value)
	{
		this.option17 = value;
	}

	public ValueKind Option18()
	{
		return this.option18;
	}

	private void SetOption18(ValueKind value)
	{
		this.option18 = value;
	}

	public ValueKind Option19()
	{
		return this.option19;
	}

	private void SetOption19(ValueKind value)
	{
		this.option19 = value;
	}

	public ValueKind Option20()
	{
		return this.option20;
	}

	private void SetOption20(ValueKind value)
	{
		this.option20 = value;
	}

	public ValueKind Option21()
	{
		return this.option21;
	}

	private void SetOption21(ValueKind value)
	{
		this.option21 = value;
	}

	public ValueKind Option22()
	{
		return this.option22;
	}

	private void SetOption22(ValueKind value)
	{
		this.option22 = value;
	}

	public ValueKind Option23()
	{
		return this.option23;
	}

	private void SetOption23(ValueKind value)
	{
		this.option23 = value;
	}

	public ValueKind Option24()
	{
		return this.option24;
	}

	private void SetOption24(ValueKind value)
	{
		this.option24 = value;
	}

	public ValueKind Option25()
	{
		return this.option25;
	}

	private void SetOption25(ValueKind value)
	{
		this.option25 = value;
	}

	public ValueKind Option26()
	{
		return this.option26;
	}

	private void SetOption26(ValueKind value)
	{
		this.option26 = value;
	}

	public ValueKind Option27()
	{
		return this.option27;
	}

	private void SetOption27(ValueKind value)
	{
		this.option27 = value;
	}

	public ValueKind Option28()
	{
		return this.option28;
	}

	private void SetOption28(ValueKind value)
	{
		this.option28 = value;
	}

	public ValueKind Option29()
	{
		return this.option29;
	}

	private void SetOption29(ValueKind value)
	{
		this.option29 = value;
	}

	public ValueKind Option30()
	{
		return this.option30;
	}

	private void SetOption30(ValueKind value)
	{
		this.option30 = value;
	}

	public ValueKind Option31()
	{
		return this.option31;
	}

	private void SetOption31(ValueKind value)
	{
		this.option31 = value;
	}

	public ValueKind Option32()
	{
		return this.option32;
	}

	private void SetOption32(ValueKind value)
	{
		this.option32 = value;
	}

	public ValueKind Option33()
	{
		return this.option33;
	}

	private void SetOption33(ValueKind value)
	{
		this.option33 = value;
	}

	/// <summary>
	/// Rebuilds everything from the wrapper on each call, replacing the dictionary rather than
	/// merging into it. Any exception thrown by the wrapper propagates to the caller.
	/// </summary>
	public bool LoadSettings()
	{
		// The fresh dictionary must exist before the Resolve calls below, since each of them reads
		// it.
		this.SetValues(new Dictionary<string, string>());
		foreach (CaseKeyPair pair in this.Source().ReadPairs())
		{
			// Names are compared after lower-casing, so the first pair wins among names that
			// differ only by case. Example: pairs ("Mode", "a") then ("MODE", "b") store "mode" ->
			// "a" and skip the second. The check also avoids the ArgumentException that
			// Dictionary.Add throws on a duplicate key.
			if (this.Values().ContainsKey(pair.name.ToLower()))
			{
				continue;
			}
			this.Values().Add(pair.name.ToLower(), pair.value);
		}
		// ReadInfo is called once per field, four times in all, so each of these values comes from
		// a separate call on the wrapper.
		this.SetPath(this.Source().ReadInfo().Path);
		this.SetLabel(this.Source().ReadInfo().Label);
		this.SetTitle(this.Source().ReadInfo().Title);
		this.SetMode(this.Source().ReadInfo().Mode);
		// Each key is lower-cased inside ResolveKind, so the case of the resource text does not
		// affect the lookup.
		this.SetPrimary(this.ResolveKind(StringResources.ani(2062123279)));
		this.SetSecondary(this.ResolveKind(StringResources.ani(2062123318)));
		this.SetTertiary(this.ResolveKind(StringResources.ani(2062123299)));
		this.SetQuaternary(this.ResolveKind(StringResources.ani(2062123474)));
		this.SetEnabled(this.ResolveFlag(StringResources.ani(2062123463)));
		// Visible is the only setting whose key is checked here. A missing key gives true, whereas
		// ResolveFlag alone would give false for a non-empty dictionary. With an empty dictionary
		// both paths give true.
		if (!this.Values().ContainsKey(StringResources.ani(2062123508).ToLower()))
		{
			this.SetVisible(true);
		}
		else
		{
			this.SetVisible(this.ResolveFlag(StringResources.ani(2062123508)));
		}
		this.SetLocked(this.ResolveFlag(StringResources.ani(2062123495)));
		this.SetFallback(this.ResolveKind(StringResources.ani(2062123412)));
		this.SetActive(this.ResolveFlag(StringResources.ani(2062123454)));
		// The Option setters run in a different order than their numbers. Each lookup only reads
		// the dictionary, so their order among themselves has no effect on the results.
		this.SetOption1(this.ResolveKind(StringResources.ani(2062123440)));
		this.SetOption2(this.ResolveKind(StringResources.ani(2062123101)));
		this.SetOption3(this.ResolveKind(StringResources.ani(2062123085)));
		this.SetOption24(this.ResolveKind(StringResources.ani(2062123135)));
		this.SetOption25(this.ResolveKind(StringResources.ani(2062123119)));
		this.SetOption26(this.ResolveKind(StringResources.ani(2062123038)));
		this.SetOption27(this.ResolveKind(StringResources.ani(2062123017)));
		this.SetOption4(this.ResolveKind(StringResources.ani(2062123059)));
		this.SetOption5(this.ResolveKind(StringResources.ani(2062123228)));
		this.SetOption6(this.ResolveKind(StringResources.ani(2062123203)));
		this.SetOption7(this.ResolveKind(StringResources.ani(2062123238)));
		this.SetOption8(this.ResolveKind(StringResources.ani(2062123154)));
		this.SetOption9(this.ResolveKind(StringResources.ani(2062123197)));
		this.SetOption10(this.ResolveKind(StringResources.ani(2062123168)));
		this.SetOption11(this.ResolveKind(StringResources.ani(2062123852)));
		this.SetOption12(this.ResolveKind(StringResources.ani(2062123901)));
		this.SetOption13(this.ResolveKind(StringResources.ani(2062123872)));
		this.SetOption14(this.ResolveKind(StringResources.ani(2062123793)));
		this.SetOption15(this.ResolveKind(StringResources.ani(2062123838)));
		this.SetOption16(this.ResolveKind(StringResources.ani(2062123814)));
		this.SetOption17(this.ResolveKind(StringResources.ani(2062123982)));
		this.SetOption18(this.ResolveKind(StringResources.ani(2062124030)));
		this.SetOption19(this.ResolveKind(StringResources.ani(2062124019)));
		this.SetOption20(this.ResolveKind(StringResources.ani(2062123930)));
		this.SetOption21(this.ResolveKind(StringResources.ani(2062123914)));
		this.SetOption22(this.ResolveKind(StringResources.ani(2062123953)));
		this.SetOption23(this.ResolveKind(StringResources.ani(2062123611)));
		this.SetOption28(this.ResolveKind(StringResources.ani(2062123592)));
		this.SetOption29(this.ResolveKind(StringResources.ani(2062123640)));
		this.SetOption30(this.ResolveKind(StringResources.ani(2062123624)));
		this.SetOption31(this.ResolveKind(StringResources.ani(2062123544)));
		this.SetOption32(this.ResolveKind(StringResources.ani(2062123529)));
		this.SetOption33(this.ResolveKind(StringResources.ani(2062123579)));
		// Returns true on every path, so the result never signals missing keys or unparsed values.
		return true;
	}

	/// <summary>
	/// Has three outcomes: an empty dictionary gives Full for any name, a present key gives
	/// ParseKind of its value, and an absent key gives None. Example: with values {"x": v},
	/// ResolveKind("X") looks up "x" and returns ParseKind(v), while ResolveKind("y") returns None.
	/// </summary>
	public ValueKind ResolveKind(string name)
	{
		ValueKind result = ValueKind.None;
		// An empty dictionary, such as when the wrapper supplied no pairs, turns every kind on
		// rather than off.
		if (this.Values().Count == 0)
		{
			result = ValueKind.Full;
		}
		else if (this.Values().ContainsKey(name.ToLower()))
		{
			result = this.ParseKind(this.Values()[name.ToLower()]);
		}
		return result;
	}

	/// <summary>
	/// Uses the same three-way rule as ResolveKind with bool results: an empty dictionary gives
	/// true, a present key gives ParseFlag of its value, and a missing key gives false.
	/// </summary>
	public bool ResolveFlag(string name)
	{
		bool result = false;
		if (this.Values().Count == 0)
		{
			result = true;
		}
		else if (this.Values().ContainsKey(name.ToLower()))
		{
			result = this.ParseFlag(this.Values()[name.ToLower()]);
		}
		return result;
	}

	/// <summary>
	/// Has no special case for an empty dictionary. A missing key yields string.Empty, so callers
	/// cannot tell a missing key from one stored with an empty value.
	/// </summary>
	public string ResolveValue(string name)
	{
		string result = string.Empty;
		if (this.Values().ContainsKey(name.ToLower()))
		{
			result = this.Values()[name.ToLower()];
		}
		return result;
	}

	/// <summary>
	/// Reads a filter text from the settings; when it is missing or empty, every name matches.
	/// </summary>
	public bool MatchesFilter(string name)
	{
		bool result = false;
		string text = this.ResolveValue(StringResources.ani(2062123564));
		if (string.IsNullOrEmpty(text))
		{
			result = true;
		}
		else if (string.Format(StringResources.ani(2062123553), text).ToUpper().Contains(string.Format(StringResources.ani(2062123553), name.ToUpper())))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Compares the raw value with two resource strings using ordinal, case-sensitive equality. Any
	/// other value, including one that differs only in case, yields None.
	/// </summary>
	private ValueKind ParseKind(string value)
	{
		ValueKind result = ValueKind.None;
		if (value == StringResources.ani(2062123733))
		{
			result = ValueKind.Full;
		}
		else if (value == StringResources.ani(2062123725))
		{
			result = ValueKind.Partial;
		}
		return result;
	}

	/// <summary>
	/// Lower-cases the value before comparing it with one resource string, so only that text counts
	/// as true. A null stored value makes ToLower throw NullReferenceException.
	/// </summary>
	private bool ParseFlag(string value)
	{
		bool result = false;
		if (value.ToLower() == StringResources.ani(2062123717))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Assigned once, by the constructor.
	/// </summary>
	private NativeWrapper source;

	private string title;

	/// <summary>
	/// Keys are lower-cased names; values are kept exactly as the wrapper returned them.
	/// </summary>
	private Dictionary<string, string> values;

	private string path;

	private string label;

	private int level;

	private string mode;

	/// <summary>
	/// These ValueKind and bool fields are written only by LoadSettings, through the private
	/// setters.
	/// </summary>
	private ValueKind primary;

	private ValueKind secondary;

	private ValueKind tertiary;

	private ValueKind quaternary;

	private bool enabled;

	private bool visible;

	private bool locked;

	private ValueKind fallback;

	private bool active;

	/// <summary>
	/// Each of option1 to option33 receives exactly one ResolveKind result per LoadSettings call.
	/// </summary>
	private ValueKind option1;

	private ValueKind option2;

	private ValueKind option3;

	private ValueKind option4;

	private ValueKind option5;

	private ValueKind option6;

	private ValueKind option7;

	private ValueKind option8;

	private ValueKind option9;

	private ValueKind option10;

	private ValueKind option11;

	private ValueKind option12;

	private ValueKind option13;

	private ValueKind option14;

	private ValueKind option15;

	private ValueKind option16;

	private ValueKind option17;

	private ValueKind option18;

	private ValueKind option19;

	private ValueKind option20;

	private ValueKind option21;

	private ValueKind option22;

	private ValueKind option23;

	private ValueKind option24;

	private ValueKind option25;

	private ValueKind option26;

	private ValueKind option27;

	private ValueKind option28;

	private ValueKind option29;

	private ValueKind option30;

	private ValueKind option31;

	private ValueKind option32;

	private ValueKind option33;
}
