using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The licence through LicenseManager, in Mono's registry under a product id of the test's own
/// and a licence file in the temp folder, and the rules it rests on.
/// </summary>
public class LicenceTests : IDisposable
{
	private readonly int productId = new Random().Next(100000, 1000000);
	private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	public void Dispose()
	{
		Registry.CurrentUser.DeleteSubKeyTree(KeyPath(), false);
		File.Delete(file);
	}

	/// <summary>
	/// The key and value under which LicenseManager keeps the state (GetRegistryPath, GetStateValueName).
	/// </summary>
	private string KeyPath() => StringResources.ani(2062154483) + TripleDesHelper.ToCharCodes(TripleDesHelper.Encrypt(productId.ToString()));
	private static readonly string StateName = StringResources.ani(2062153024);

	private LicenseManager NewManager() => new LicenseManager(productId, 30, "P", "1.0", "V", "U", file);

	private KeyValueStore ReadState()
	{
		using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath()))
		{
			KeyValueStore state = new KeyValueStore();
			state.LoadText(TripleDesHelper.Decrypt((string)key.GetValue(StateName)));
			return state;
		}
	}

	private void WriteState(KeyValueStore state)
	{
		using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyPath(), true))
		{
			key.SetValue(StateName, TripleDesHelper.Encrypt(state.ToText()));
		}
	}

	[Fact]
	public void WrongKeyIsRefusedAndTheTrialStateGoesThroughTheFileAndTheRegistry()
	{
		LicenseManager manager = NewManager();
		Assert.True(manager.PromptTrial(false));
		Assert.Equal(0, manager.GetStatus());
		Assert.Equal(30, manager.GetDaysLeft());
		Assert.Equal(-1, manager.ActivateKey("ABCDE12345", "ABCD", "EF01", "2345", "6789", string.Empty));
		Assert.Equal(0, manager.GetStatus());
		Assert.Equal("0", ReadState().GetValue(StringResources.ani(2062152964)));
		Assert.False(File.Exists(file));
		// A licence file (the encrypted state, as WriteLicenseFile writes it) is read first, and
		// what it holds goes into a registry that has no state yet, and is read back from there.
		KeyValueStore state = ReadState();
		state.SetValue(StringResources.ani(2062153182), "FROM-THE-FILE");
		File.WriteAllText(file, TripleDesHelper.Encrypt(state.ToText()) + Environment.NewLine);
		Registry.CurrentUser.DeleteSubKeyTree(KeyPath());
		Assert.True(NewManager().PromptTrial(false));
		File.Delete(file);
		manager = NewManager();
		Assert.True(manager.PromptTrial(false));
		Assert.Equal("FROM-THE-FILE", manager.GetSerialKey());
		Assert.Equal(0, manager.GetStatus());
	}

	[Theory]
	[InlineData("SHORT", "ABCD", "EF01", "2345", "6789")]
	[InlineData("ABCDE12345", "ABC", "EF01", "2345", "6789")]
	[InlineData("ABCDE12345", "ABCD", "EF01", "2345", "67890")]
	public void MalformedKeyIsRefused(string name, string part1, string part2, string part3, string part4)
	{
		LicenseManager manager = NewManager();
		Assert.True(manager.PromptTrial(false));
		Assert.Equal(-1, manager.ActivateKey(name, part1, part2, part3, part4, string.Empty));
		Assert.Equal("0", ReadState().GetValue(StringResources.ani(2062152964)));
		Assert.False(File.Exists(file));
	}

	/// <summary>
	/// The stored install date (2062153116) and last run date (2062153200) decide the days left.
	/// </summary>
	[Theory]
	[InlineData(2062153116, -40)]
	[InlineData(2062153200, 1)]
	public void TrialEndsWhenItsDaysRunOutOrTheClockGoesBack(int dateName, int days)
	{
		Assert.True(NewManager().PromptTrial(false));
		KeyValueStore state = ReadState();
		state.SetValue(StringResources.ani(dateName), DateTime.Today.AddDays(days).ToBinary().ToString());
		WriteState(state);
		LicenseManager manager = NewManager();
		Assert.True(manager.PromptTrial(false));
		Assert.Equal(0, manager.GetDaysLeft());
		Assert.Equal(1, manager.GetStatus());
		Assert.Equal("1", ReadState().GetValue(StringResources.ani(2062152964)));
	}

	[Fact]
	public void TripleDesRoundTripsInPrintableTextAndRefusesOtherText()
	{
		string text = "a=b\\c\r\nЖ";
		string encrypted = TripleDesHelper.Encrypt(text);
		Assert.Matches("^[A-Za-z0-9+/]+=*$", encrypted);
		Assert.DoesNotContain("Ж", encrypted);
		// The same text gives the same cipher text: the registry key name is built from it.
		Assert.Equal(encrypted, TripleDesHelper.Encrypt(text));
		Assert.Equal(text, TripleDesHelper.Decrypt(encrypted + Environment.NewLine));
		Assert.ThrowsAny<FormatException>(() => TripleDesHelper.Decrypt("not base64!"));
		Assert.Equal("6543", TripleDesHelper.ToCharCodes("A+"));
	}

	[Fact]
	public void KeyValueStoreGivesBackItsTextAndReadsAMissingKeyAsEmpty()
	{
		KeyValueStore store = new KeyValueStore();
		store.SetValue("na=me", "a=b\\c\r\nd");
		store.SetValue("empty", null);
		KeyValueStore loaded = new KeyValueStore();
		loaded.SetValue("old", "x");
		loaded.LoadText(store.ToText());
		Assert.Equal("a=b\\c\r\nd", loaded.GetValue("na=me"));
		Assert.Equal(string.Empty, loaded.GetValue("empty"));
		Assert.Equal(string.Empty, loaded.GetValue("old"));
		Assert.Equal(string.Empty, loaded.GetValue("missing"));
		Assert.Throws<FormatException>(() => loaded.LoadText("no separator"));
	}
}
