/*
 * Tracks a product's trial period and activation, and also defines a query condition record and a
 * small read-only text dialog. LicenseManager keeps its state in memory and stores it as an
 * encrypted key/value block under a per-product key in HKEY_CURRENT_USER, optionally mirrored to a
 * license file. PromptTrial reads the file, then the registry, recomputes the remaining trial
 * days, saves, and may show ActivationForm. ActivateKey checks a serial and four 4-character
 * groups with character-sum codes before storing status 2. ConditionEntry pairs a column and
 * comparison with a value list, and LicenseTextForm shows a ParameterDialogModel's text with two
 * toolbar buttons.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

internal sealed class LicenseManager
{
	private int productId;
	private int trialDays;
	/// <summary>
	/// Remaining trial days. Only PromptTrial sets it, and it is clamped so it never goes below
	/// zero.
	/// </summary>
	private int daysLeft;
	private string serialKey;
	private string activationCode;
	private string registrant;
	private string productName;
	private string productVersion;
	private string publisherName;
	private string productUrl;
	private string licenseFilePath;
	private RegistryKey registryKey;
	private DateTime lastRunDate;
	private DateTime installDate;
	/// <summary>
	/// Status codes as the code uses them: 0 while in trial or after a reset key, 1 when no trial
	/// days remain, and 2 after a successful ActivateKey. Status 2 makes PromptTrial return true at
	/// once.
	/// </summary>
	private int status;
	/// <summary>
	/// Numeric value of the third key group, parsed as hex. ComputeChecksumDelta derives from it
	/// the sum that the registrant text must match.
	/// </summary>
	private int checksumValue;
	private bool activatedState;
	private DateTime expiryDate;
	private int licenseLevel;
	private bool hasFeatureA;
	private bool hasFeatureB;
	private bool hasFeatureC;
	private bool hasFeatureD;
	private bool hasFeatureE;
	private bool hasFeatureF;
	private bool hasFeatureG;
	/// <summary>
	/// When true, ActivateKey also requires the registrant text to pass VerifyRegistrant and
	/// ParseRegistrantInfo.
	/// </summary>
	private bool persistEnabled;
	private bool showNagScreen;
	public LicenseManager(int productId, int trialDays, string productName, string productVersion, string publisherName, string productUrl, string licenseFilePath)
	{
		this.productId = productId;
		this.trialDays = trialDays;
		daysLeft = 0;
		this.productName = productName;
		this.productVersion = productVersion;
		this.publisherName = publisherName;
		this.productUrl = productUrl;
		this.licenseFilePath = licenseFilePath;
		// serialKey starts non-null, so ComputeChecksumDelta can read its Length before any
		// activation.
		serialKey = StringResources.ani(2062154259);
		activationCode = string.Empty;
		registrant = string.Empty;
		lastRunDate = DateTime.Today;
		installDate = DateTime.Today;
		status = 0;
		checksumValue = 0;
		SetPersistEnabled(true);
		expiryDate = DateTime.MinValue;
		licenseLevel = 0;
		hasFeatureA = false;
		hasFeatureB = false;
		hasFeatureC = false;
		hasFeatureD = false;
		hasFeatureE = false;
		hasFeatureF = false;
		hasFeatureG = false;
		SetShowNagScreen(true);
	}

	/// <summary>
	/// Returns true when a stored status of 2 is found, when showDialog is false, or when the
	/// dialog closes with OK. The file is read before the registry, and a status of 2 from the file
	/// skips the registry entirely.
	/// </summary>
	public bool PromptTrial(bool showDialog)
	{
		bool result = false;
		// LoadFromFile also returns true when no path is set or no file exists, so this only means
		// no read error.
		if (LoadFromFile())
		{
			if (status == 2)
			{
				result = true;
				return result;
			}
		}
		// If the per-product key cannot be opened or created, daysLeft is forced to 0 and the
		// trial counts as over.
		if (OpenRegistryKey())
		{
			LoadFromRegistry();
			if (status == 2)
			{
				result = true;
				return result;
			}
			if (status == 0)
			{
				// A stored last-run date later than today ends the trial, which stops the trial
				// being extended by turning the clock back.
				if (lastRunDate > DateTime.Today)
				{
					daysLeft = 0;
				}
				else
				{
					// Both dates come from DateTime.Today, so the OADate difference is a whole day
					// count. With 30 trial days and an install 10 days ago this gives 20; after 35
					// days it gives -5, which is clamped to 0.
					daysLeft = trialDays - (int)(DateTime.Today.ToOADate() - installDate.ToOADate());
					if (daysLeft < 0)
					{
						daysLeft = 0;
					}
					lastRunDate = DateTime.Today;
				}
			}
		}
		else
		{
			daysLeft = 0;
		}
		// This also catches the case where status was already 1 when loaded, because daysLeft then
		// keeps its initial 0.
		if (daysLeft <= 0)
		{
			status = 1;
		}
		// Writes only to the registry, not the file, and a failure here is ignored.
		SaveToRegistry(false);
		if (showDialog)
		{
			ActivationForm form = new ActivationForm(this, false);
			try
			{
				if (form.ShowDialog() == DialogResult.OK)
				{
					result = true;
				}
			}
			finally
			{
				((IDisposable)form).Dispose();
			}
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Opens the same form as PromptTrial but with true as the second argument, and returns true
	/// only on OK.
	/// </summary>
	public bool ShowRegistrationDialog()
	{
		bool result = false;
		ActivationForm form = new ActivationForm(this, true);
		try
		{
			if (form.ShowDialog() == DialogResult.OK)
			{
				result = true;
			}
		}
		finally
		{
			((IDisposable)form).Dispose();
		}
		return result;
	}

	/// <summary>
	/// Returns 0 on success, -1 when any check rejects the input, and -2 when the key is valid but
	/// the key cannot be opened or the state cannot be saved. Every argument must be non-null,
	/// because ToUpper and Trim are called on each.
	/// </summary>
	public int ActivateKey(string serial, string groupCheck, string serialCheck, string checksumGroup, string extraGroup, string registrantInfo)
	{
		int result = -1;
		serial = serial.ToUpper();
		serial = serial.Trim();
		if (serial.Length < 10)
		{
			return result;
		}
		groupCheck = groupCheck.Trim().ToUpper();
		serialCheck = serialCheck.Trim().ToUpper();
		checksumGroup = checksumGroup.Trim().ToUpper();
		extraGroup = extraGroup.Trim().ToUpper();
		if (groupCheck.Length != 4 || (serialCheck.Length != 4 || checksumGroup.Length != 4 || extraGroup.Length != 4))
		{
			return result;
		}
		// For serial ABCDEFGHIJ and productId 7 the text is ABCDEFGHIJ710. Its character sum is
		// 695 for the letters plus 152 for the digits, 847 in total, which MakeCheckCode turns
		// into 4943 before formatting.
		string text = serial + productId.ToString() + serial.Length.ToString();
		int sum = SumChars(text);
		if (MakeCheckCode(sum).ToUpper() != serialCheck)
		{
			return result;
		}
		// The second check covers the other three groups together, so changing any one of them
		// invalidates groupCheck.
		text = string.Format(StringResources.ani(2062154292), (object)serialCheck, (object)checksumGroup, (object)extraGroup);
		sum = IndexedSum(text);
		if (MakeCheckCode(sum).ToUpper() != groupCheck)
		{
			return result;
		}
		// A reset key works once: it must not be in the used list, it clears the stored state and
		// the license file, and it is then recorded as used. It returns 0 without saving new
		// state.
		if (IsResetKey(serial))
		{
			if (IsKeyUsed(serial))
			{
				return result;
			}
			ClearState();
			AddUsedKey(serial);
			status = 0;
			activatedState = true;
			result = 0;
			return result;
		}
		try
		{
			// A non-hex third group does not reject the key here. It leaves checksumValue at 0,
			// and the registrant check that follows then decides.
			checksumValue = ParseHex(checksumGroup);
		}
		catch
		{
			checksumValue = 0;
		}
		// Set before ComputeChecksumDelta runs, because that method reads the first and last
		// characters of serialKey.
		serialKey = serial;
		if (IsPersistEnabled())
		{
			if (!VerifyRegistrant(registrantInfo, ComputeChecksumDelta()))
			{
				return result;
			}
			if (!ParseRegistrantInfo(registrantInfo))
			{
				return result;
			}
		}
		// Past this point the in-memory fields already say status 2, so a -2 result still leaves
		// this instance acting as activated until state is reloaded.
		result = -2;
		serialKey = serial;
		activationCode = string.Format(StringResources.ani(2062154274), (object)groupCheck, (object)serialCheck, (object)checksumGroup, (object)extraGroup);
		registrant = registrantInfo;
		status = 2;
		if (!OpenRegistryKey())
		{
			return result;
		}
		if (!SaveToRegistry(true))
		{
			return result;
		}
		result = 0;
		return result;
	}

	/// <summary>
	/// Lowercases the text and strips a resource substring before summing its characters. It then
	/// folds the sum into the range up to 65025 by subtracting 65025, so 70000 becomes 4975. An
	/// expected value of -1 never matches, because sums are never negative.
	/// </summary>
	private bool VerifyRegistrant(string text, int expected)
	{
		bool result = false;
		text = text.ToLower().Replace(StringResources.ani(2062134579), string.Empty);
		int sum = SumChars(text);
		if (sum > 65025)
		{
			do
			{
				sum -= 65025;
			} while (sum > 65025);
		}
		if (sum == expected)
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Expects text of the form date, separator, flags, separator, checksum, ignoring anything from
	/// the first cut-off marker onward. Only the checksum parse is guarded. A malformed date or
	/// flags part makes Substring, ParseHex or Convert throw, and that exception reaches the
	/// caller.
	/// </summary>
	private bool ParseRegistrantInfo(string info)
	{
		string text;
		int index;
		string body;
		bool result = false;
		text = info.Replace(StringResources.ani(2062134579), string.Empty);
		index = text.IndexOf(StringResources.ani(2062130269));
		if (index != -1)
		{
			text = text.Substring(0, index);
		}
		text = text.ToUpper();
		index = text.LastIndexOf(StringResources.ani(2062154444));
		if (index < 0)
		{
			return result;
		}
		// The body keeps its trailing separator, so the checksum covers it. WeightedSum of AB, for
		// example, is 65×1 + 66×2 = 197.
		body = text.Substring(0, index + 1);
		int checksum;
		try
		{
			checksum = ParseHex(text.Substring(index + 1));
		}
		catch
		{
			return result;
		}
		int expected = WeightedSum(body);
		if (checksum != expected)
		{
			return result;
		}
		string datePart = body.Substring(0, body.IndexOf(StringResources.ani(2062154444)));
		// Takes the text between the first separator and the trailing one. Its length is the body
		// length minus the date part and both separator characters.
		string flagsPart = body.Substring(body.IndexOf(StringResources.ani(2062154444)) + 1, body.Length - datePart.Length - 2);
		expiryDate = FromOADays(ParseHex(datePart));
		// The flags number is read as a decimal string of at least ten digits. For 1051010000 the
		// level is 105 − 100 = 5, and each of the next seven characters is compared with the same
		// resource string to set one feature flag.
		string flags = ParseHex(flagsPart).ToString();
		licenseLevel = System.Convert.ToInt32(flags.Substring(0, 3)) - 100;
		hasFeatureA = flags.Substring(3, 1) == StringResources.ani(2062137794);
		hasFeatureB = flags.Substring(4, 1) == StringResources.ani(2062137794);
		hasFeatureC = flags.Substring(5, 1) == StringResources.ani(2062137794);
		hasFeatureD = flags.Substring(6, 1) == StringResources.ani(2062137794);
		hasFeatureE = flags.Substring(7, 1) == StringResources.ani(2062137794);
		hasFeatureF = flags.Substring(8, 1) == StringResources.ani(2062137794);
		hasFeatureG = flags.Substring(9, 1) == StringResources.ani(2062137794);
		result = true;
		return result;
	}

	private string GetMachineName()
	{
		return Environment.MachineName;
	}

	private bool IsResetKey(string serial)
	{
		return serial.Contains(StringResources.ani(2062154436));
	}

	/// <summary>
	/// Starts as true, so a failure to open the key or decrypt the list counts as used and blocks a
	/// reset. Only a missing list value, or a full scan with no match, gives false.
	/// </summary>
	private bool IsKeyUsed(string serial)
	{
		bool found = true;
		try
		{
			if (!OpenRegistryKey())
			{
				return found;
			}
			string valueName = GetKeyListValueName();
			object value = registryKey.GetValue(valueName);
			if (value == null)
			{
				found = false;
				return found;
			}
			string text = TripleDesHelper.Decrypt(value.ToString());
			string[] separators = new string[] { Environment.NewLine };
			string[] keys = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
			foreach (string key in keys)
			{
				if (key == serial)
				{
					return found;
				}
			}
			found = false;
		}
		catch
		{
		}
		return found;
	}

	/// <summary>
	/// Passing false to DeleteValue means an absent state value does not throw. The license file is
	/// removed too, so the next load falls back to defaults.
	/// </summary>
	private bool ClearState()
	{
		bool result = false;
		try
		{
			if (!OpenRegistryKey())
			{
				return result;
			}
			string valueName = GetStateValueName();
			registryKey.DeleteValue(valueName, false);
			if (!string.IsNullOrEmpty(licenseFilePath))
			{
				if (File.Exists(licenseFilePath))
				{
					File.Delete(licenseFilePath);
				}
			}
			result = true;
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// The used list is one newline-separated string. It is decrypted, extended by one serial and
	/// re-encrypted as a whole.
	/// </summary>
	private bool AddUsedKey(string serial)
	{
		bool result = false;
		string text = string.Empty;
		try
		{
			if (!OpenRegistryKey())
			{
				return result;
			}
			string valueName = GetKeyListValueName();
			object value = registryKey.GetValue(valueName);
			if (value == null)
			{
				text = serial;
			}
			else
			{
				string existing = TripleDesHelper.Decrypt(value.ToString());
				text = existing + Environment.NewLine + serial;
			}
			text = TripleDesHelper.Encrypt(text);
			registryKey.SetValue(valueName, text);
			result = true;
		}
		catch
		{
		}
		return result;
	}

	private int SumChars(string text)
	{
		int sum = 0;
		int i = 0;
		while (i < text.Length)
		{
			sum += text[i];
			i++;
		}
		return sum;
	}

	/// <summary>
	/// Weights each character by its 1-based position, so the order of the characters changes the
	/// result.
	/// </summary>
	private int WeightedSum(string text)
	{
		int sum = 0;
		int i = 0;
		while (i < text.Length)
		{
			sum += text[i] * (i + 1);
			i++;
		}
		return sum;
	}

	/// <summary>
	/// Adds each character plus its 0-based index. For AB this is 65 + 0 + 66 + 1 = 132.
	/// </summary>
	private int IndexedSum(string text)
	{
		int sum = 0;
		int i = 0;
		while (i < text.Length)
		{
			sum = sum + text[i] + i;
			i++;
		}
		return sum;
	}

	private string ToHex(int value)
	{
		return value.ToString(StringResources.ani(2062154491));
	}

	private int ParseHex(string text)
	{
		return int.Parse(text, NumberStyles.HexNumber);
	}

	/// <summary>
	/// For any non-negative sum the result falls between 4096 and 65535. A sum of 70000 gives
	/// 74096, minus 61440, which is 12656.
	/// </summary>
	private string MakeCheckCode(int sum)
	{
		int value = 4096 + sum;
		while (value > 65535)
		{
			value -= 61440;
		}
		return ToHex(value);
	}

	/// <summary>
	/// Appends the product id, encrypted and turned into character codes, to a fixed prefix, so
	/// each product id gets its own subkey.
	/// </summary>
	private string GetRegistryPath()
	{
		string prefix = StringResources.ani(2062154483);
		return prefix + TripleDesHelper.ToCharCodes(TripleDesHelper.Encrypt(productId.ToString()));
	}

	private string GetStateValueName()
	{
		return StringResources.ani(2062153024);
	}

	private string GetKeyListValueName()
	{
		return StringResources.ani(2062153079);
	}

	/// <summary>
	/// Needs registryKey already opened. If the state value is missing, it seeds one from the
	/// current fields first. Stored values are applied only when the product id and machine name
	/// match; otherwise the fields stay as they were and the method still returns true.
	/// </summary>
	private bool LoadFromRegistry()
	{
		KeyValueStore store;
		bool result = false;
		try
		{
			string valueName = GetStateValueName();
			object value = registryKey.GetValue(valueName);
			if (value == null)
			{
				if (!SaveToRegistry(false))
				{
					return false;
				}
				value = registryKey.GetValue(valueName);
			}
			string text = TripleDesHelper.Decrypt(value.ToString());
			store = new KeyValueStore();
			store.LoadText(text);
			if (System.Convert.ToInt32(store.GetValue(StringResources.ani(2062153062))) == productId && store.GetValue(StringResources.ani(2062152985)) == GetMachineName())
			{
				status = System.Convert.ToInt32(store.GetValue(StringResources.ani(2062152964)));
				checksumValue = System.Convert.ToInt32(store.GetValue(StringResources.ani(2062153008)));
				serialKey = store.GetValue(StringResources.ani(2062153182));
				activationCode = store.GetValue(StringResources.ani(2062153164));
				registrant = store.GetValue(StringResources.ani(2062153214));
				lastRunDate = FromBinaryDate(System.Convert.ToInt64(store.GetValue(StringResources.ani(2062153200))));
				installDate = FromBinaryDate(System.Convert.ToInt64(store.GetValue(StringResources.ani(2062153116))));
				// Expiry, level and feature flags are loaded only when a registrant is stored, so
				// they keep their constructor defaults for an unregistered state.
				if (!string.IsNullOrEmpty(registrant))
				{
					expiryDate = FromBinaryDate(System.Convert.ToInt64(store.GetValue(StringResources.ani(2062153097))));
					licenseLevel = System.Convert.ToInt32(store.GetValue(StringResources.ani(2062153138)));
					hasFeatureA = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152797)));
					hasFeatureB = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152779)));
					hasFeatureC = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152818)));
					hasFeatureD = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152733)));
					hasFeatureE = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152708)));
					hasFeatureF = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152751)));
					hasFeatureG = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152918)));
				}
			}
			result = true;
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// Serialises every field, including the current machine name that the loaders compare against.
	/// With writeFile set, the same encrypted text is also written to the license file, and a
	/// failed file write makes the whole save return false.
	/// </summary>
	private bool SaveToRegistry(bool writeFile)
	{
		bool result = false;
		try
		{
			string valueName = GetStateValueName();
			registryKey.GetValue(valueName);
			KeyValueStore store = new KeyValueStore();
			store.SetValue(StringResources.ani(2062153062), productId.ToString());
			store.SetValue(StringResources.ani(2062153116), ToBinaryDate(installDate).ToString());
			store.SetValue(StringResources.ani(2062153200), ToBinaryDate(lastRunDate).ToString());
			store.SetValue(StringResources.ani(2062152964), status.ToString());
			store.SetValue(StringResources.ani(2062153008), checksumValue.ToString());
			store.SetValue(StringResources.ani(2062153182), serialKey);
			store.SetValue(StringResources.ani(2062153164), activationCode);
			store.SetValue(StringResources.ani(2062153214), registrant);
			store.SetValue(StringResources.ani(2062152985), GetMachineName());
			store.SetValue(StringResources.ani(2062153097), ToBinaryDate(expiryDate).ToString());
			store.SetValue(StringResources.ani(2062153138), licenseLevel.ToString());
			store.SetValue(StringResources.ani(2062152797), System.Convert.ToString(hasFeatureA));
			store.SetValue(StringResources.ani(2062152779), System.Convert.ToString(hasFeatureB));
			store.SetValue(StringResources.ani(2062152818), System.Convert.ToString(hasFeatureC));
			store.SetValue(StringResources.ani(2062152733), System.Convert.ToString(hasFeatureD));
			store.SetValue(StringResources.ani(2062152708), System.Convert.ToString(hasFeatureE));
			store.SetValue(StringResources.ani(2062152751), System.Convert.ToString(hasFeatureF));
			store.SetValue(StringResources.ani(2062152918), System.Convert.ToString(hasFeatureG));
			string encrypted = TripleDesHelper.Encrypt(store.ToText());
			registryKey.SetValue(valueName, encrypted);
			if (writeFile && !WriteLicenseFile(encrypted))
			{
				return false;
			}
			result = true;
		}
		catch
		{
		}
		return result;
	}

	/// <summary>
	/// With no path configured there is nothing to write, so this counts as success. Any existing
	/// file is deleted before a new one is created.
	/// </summary>
	private bool WriteLicenseFile(string content)
	{
		bool result = false;
		if (string.IsNullOrEmpty(licenseFilePath))
		{
			result = true;
			return result;
		}
		FileStream stream = null;
		try
		{
			if (File.Exists(licenseFilePath))
			{
				File.Delete(licenseFilePath);
			}
			stream = new FileStream(licenseFilePath, FileMode.Create);
			TextWriter writer = new StreamWriter(stream);
			writer.WriteLine(content);
			writer.Close();
			stream.Close();
			result = true;
		}
		catch
		{
			if (stream != null)
			{
				stream.Close();
			}
		}
		return result;
	}

	/// <summary>
	/// Unlike LoadFromRegistry, this does not restore the install or last-run dates. A file for
	/// another product or machine is ignored without error.
	/// </summary>
	private bool LoadFromFile()
	{
		KeyValueStore store;
		bool result = false;
		if (string.IsNullOrEmpty(licenseFilePath))
		{
			result = true;
			return result;
		}
		if (!File.Exists(licenseFilePath))
		{
			result = true;
			return result;
		}
		FileStream stream = null;
		try
		{
			stream = new FileStream(licenseFilePath, FileMode.Open, FileAccess.Read);
			TextReader reader = new StreamReader(stream);
			string text = TripleDesHelper.Decrypt(reader.ReadToEnd());
			reader.Close();
			stream.Close();
			store = new KeyValueStore();
			store.LoadText(text);
			if (System.Convert.ToInt32(store.GetValue(StringResources.ani(2062153062))) == productId)
			{
				if (store.GetValue(StringResources.ani(2062152985)) == GetMachineName())
				{
					status = System.Convert.ToInt32(store.GetValue(StringResources.ani(2062152964)));
					checksumValue = System.Convert.ToInt32(store.GetValue(StringResources.ani(2062153008)));
					serialKey = store.GetValue(StringResources.ani(2062153182));
					activationCode = store.GetValue(StringResources.ani(2062153164));
					registrant = store.GetValue(StringResources.ani(2062153214));
					if (!string.IsNullOrEmpty(registrant))
					{
						expiryDate = FromBinaryDate(System.Convert.ToInt64(store.GetValue(StringResources.ani(2062153097))));
						licenseLevel = System.Convert.ToInt32(store.GetValue(StringResources.ani(2062153138)));
						hasFeatureA = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152797)));
						hasFeatureB = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152779)));
						hasFeatureC = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152818)));
						hasFeatureD = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152733)));
						hasFeatureE = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152708)));
						hasFeatureF = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152751)));
						hasFeatureG = System.Convert.ToBoolean(store.GetValue(StringResources.ani(2062152918)));
					}
				}
			}
			result = true;
		}
		catch
		{
			if (stream != null)
			{
				stream.Close();
			}
		}
		return result;
	}

	/// <summary>
	/// ToBinary and FromBinary round-trip the DateTime ticks together with its Kind.
	/// </summary>
	private DateTime FromBinaryDate(long value)
	{
		return DateTime.FromBinary(value);
	}

	private long ToBinaryDate(DateTime value)
	{
		return value.ToBinary();
	}

	/// <summary>
	/// Converts a whole number of days since the OLE Automation epoch of 30 December 1899 into a
	/// date.
	/// </summary>
	private DateTime FromOADays(int days)
	{
		return DateTime.FromOADate((double)days);
	}

	/// <summary>
	/// Closes any handle held from an earlier call, then opens the subkey for writing or creates
	/// it. Later registry methods use the handle left in registryKey.
	/// </summary>
	private bool OpenRegistryKey()
	{
		bool result = false;
		if (registryKey != null)
		{
			registryKey.Close();
		}
		string path = GetRegistryPath();
		try
		{
			registryKey = Registry.CurrentUser.OpenSubKey(path, true);
			if (registryKey != null)
			{
				result = true;
				return result;
			}
			registryKey = Registry.CurrentUser.CreateSubKey(path);
			if (registryKey != null)
			{
				result = true;
			}
		}
		catch
		{
		}
		return result;
	}

	public string GetSerialKey()
	{
		return serialKey;
	}

	public string GetActivationCode()
	{
		return activationCode;
	}

	public string GetRegistrant()
	{
		return registrant;
	}

	public DateTime GetExpiryDate()
	{
		return expiryDate;
	}

	public int GetLicenseLevel()
	{
		return licenseLevel;
	}

	public bool GetHasFeatureA()
	{
		return hasFeatureA;
	}

	public bool GetHasFeatureB()
	{
		return hasFeatureB;
	}

	public bool GetHasFeatureC()
	{
		return hasFeatureC;
	}

	public bool GetHasFeatureD()
	{
		return hasFeatureD;
	}

	public bool GetHasFeatureE()
	{
		return hasFeatureE;
	}

	public bool GetHasFeatureF()
	{
		return hasFeatureF;
	}

	public bool GetHasFeatureG()
	{
		return hasFeatureG;
	}

	public bool IsPersistEnabled()
	{
		return persistEnabled;
	}

	public void SetPersistEnabled(bool value)
	{
		persistEnabled = value;
	}

	public bool GetShowNagScreen()
	{
		return showNagScreen;
	}

	public void SetShowNagScreen(bool value)
	{
		showNagScreen = value;
	}

	public int GetStatus()
	{
		return status;
	}

	/// <summary>
	/// Returns checksumValue minus the codes of the serial's first and last characters, or -1 for
	/// serials under 2 characters. With checksumValue 4660 and a serial running from A to Z this
	/// gives 4660 − (65 + 90) = 4505.
	/// </summary>
	public int ComputeChecksumDelta()
	{
		int delta = -1;
		if (serialKey.Length >= 2)
		{
			delta = checksumValue - (serialKey[0] + serialKey[serialKey.Length - 1]);
		}
		return delta;
	}

	public int GetDaysLeft()
	{
		return daysLeft;
	}

	public string GetProductName()
	{
		return productName;
	}

	public string GetProductVersion()
	{
		return productVersion;
	}

	public string GetPublisherName()
	{
		return publisherName;
	}

	public string GetProductUrl()
	{
		return productUrl;
	}

	/// <summary>
	/// Set only by the reset-key branch of ActivateKey.
	/// </summary>
	public bool IsActivatedState()
	{
		return activatedState;
	}
}
/// <summary>
/// The kind-only constructor leaves column, comparison and entries at their defaults. Both other
/// constructors set the kind to Condition.
/// </summary>
public sealed class ConditionEntry
{
	public readonly ConditionKind kind;
	public readonly string column;
	public readonly ComparisonOperator comparison;
	public readonly EntryList entries;
	public ConditionEntry(ConditionKind kind)
	{
		this.kind = kind;
	}

	public ConditionEntry(string column, ComparisonOperator comparison, VariantValue value)
	{
		kind = ConditionKind.Condition;
		this.column = column;
		this.comparison = comparison;
		entries = new EntryList();
		entries.Add(value);
	}

	/// <summary>
	/// Uses the caller's list as given, while the single-value constructor builds a new one-element
	/// list.
	/// </summary>
	public ConditionEntry(string column, ComparisonOperator comparison, EntryList entries)
	{
		kind = ConditionKind.Condition;
		this.column = column;
		this.comparison = comparison;
		this.entries = entries;
	}
}
internal sealed class LicenseTextForm : Form
{
	private System.ComponentModel.IContainer components;
	private ToolStrip toolStrip;
	private ToolStripButton okButton;
	private ToolStripButton cancelButton;
	private TextBox textBox;
	private ParameterDialogModel info;
	public LicenseTextForm()
	{
		InitializeComponent();
	}

	public ParameterDialogModel GetInfo()
	{
		return info;
	}

	public void SetInfo(ParameterDialogModel value)
	{
		info = value;
	}

	/// <summary>
	/// GetInfo must return a model before the form loads, or every line here throws. The prompt
	/// text goes to okButton and the OK text to cancelButton; the visibility flags map the same
	/// way.
	/// </summary>
	public void RefreshContent()
	{
		Text = GetInfo().GetCaption();
		textBox.Text = GetInfo().GetTitle();
		textBox.SelectionStart = 0;
		okButton.Text = GetInfo().GetPrompt();
		cancelButton.Text = GetInfo().GetOkText();
		okButton.Visible = GetInfo().GetAllowEdit();
		cancelButton.Visible = GetInfo().GetShowCancel();
	}

	private void LicenseTextForm_Load(object sender, EventArgs e)
	{
		RefreshContent();
	}

	private void OkButton_Click(object sender, EventArgs e)
	{
		AcceptDialog();
	}

	private void AcceptDialog()
	{
		toolStrip.Select();
		// Setting DialogResult on a form shown with ShowDialog closes it and returns that value.
		DialogResult = DialogResult.OK;
	}

	private void CancelButton_Click(object sender, EventArgs e)
	{
		CancelDialog();
	}

	private void CancelDialog()
	{
		DialogResult = DialogResult.Cancel;
	}

	/// <summary>
	/// Works even while the text box has focus because KeyPreview is on. Key value 13 is Enter and
	/// 27 is Escape, each routed through its button's click.
	/// </summary>
	private void LicenseTextForm_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.KeyValue == 13)
		{
			okButton.PerformClick();
		}
		if (e.KeyValue == 27)
		{
			cancelButton.PerformClick();
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The text box is added before the toolbar, so docking places the toolbar at the top and the
	/// text box fills the area below it.
	/// </summary>
	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseTextForm));
		toolStrip = new ToolStrip();
		okButton = new ToolStripButton();
		cancelButton = new ToolStripButton();
		textBox = new TextBox();
		toolStrip.SuspendLayout();
		SuspendLayout();
		toolStrip.Items.AddRange(new ToolStripItem[] { okButton, cancelButton });
		toolStrip.Location = new Point(0, 0);
		toolStrip.Name = StringResources.ani(2062131308);
		toolStrip.Size = new Size(678, 25);
		toolStrip.TabIndex = 0;
		toolStrip.Text = StringResources.ani(2062131297);
		okButton.Image = (Image)resources.GetObject(StringResources.ani(2062127717));
		okButton.ImageTransparentColor = Color.Magenta;
		okButton.Name = StringResources.ani(2062127635);
		okButton.Size = new Size(45, 22);
		okButton.Text = StringResources.ani(2062130796);
		okButton.Click += new EventHandler(OkButton_Click);
		cancelButton.Image = (Image)resources.GetObject(StringResources.ani(2062132071));
		cancelButton.ImageTransparentColor = Color.Magenta;
		cancelButton.Name = StringResources.ani(2062131985);
		cancelButton.Size = new Size(45, 22);
		cancelButton.Text = StringResources.ani(2062130796);
		cancelButton.Click += new EventHandler(CancelButton_Click);
		textBox.Dock = DockStyle.Fill;
		textBox.Location = new Point(0, 25);
		textBox.Multiline = true;
		textBox.Name = StringResources.ani(2062143973);
		textBox.ReadOnly = true;
		textBox.ScrollBars = ScrollBars.Vertical;
		textBox.Size = new Size(678, 277);
		textBox.TabIndex = 1;
		AutoScaleDimensions = new SizeF(7f, 15f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(678, 302);
		Controls.Add(textBox);
		Controls.Add(toolStrip);
		Font = new Font(StringResources.ani(2062134618), 9f);
		Icon = (Icon)resources.GetObject(StringResources.ani(2062137656));
		KeyPreview = true;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = StringResources.ani(2062143894);
		ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		Text = StringResources.ani(2062130796);
		base.Load += new EventHandler(LicenseTextForm_Load);
		KeyDown += new KeyEventHandler(LicenseTextForm_KeyDown);
		toolStrip.ResumeLayout(false);
		toolStrip.PerformLayout();
		ResumeLayout(false);
		PerformLayout();
	}
}
