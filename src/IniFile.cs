using System.Runtime.InteropServices;
using System.Text;

internal sealed class IniFile
{
    private string filePath;
    [DllImport("kernel32", EntryPoint = "GetPrivateProfileString")]
    private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder buffer, int size, string fileName);
    [DllImport("kernel32", EntryPoint = "WritePrivateProfileString")]
    private static extern int WritePrivateProfileString(string section, string key, string value, string fileName);
    public IniFile(string path)
    {
        filePath = path;
    }

    public string ReadString(string section, string key, string defaultValue)
    {
        string result = defaultValue;
        StringBuilder buffer = new StringBuilder(32767);
        GetPrivateProfileString(section, key, defaultValue, buffer, 32767, filePath);
        result = buffer.ToString();
        return result;
    }

    public int ReadInt(string section, string key, int defaultValue)
    {
        int result = defaultValue;
        string text = ReadString(section, key, string.Empty);
        if (text != string.Empty)
        {
            if (!int.TryParse(text, out result))
            {
                result = defaultValue;
            }
        }

        return result;
    }

    public bool ReadBool(string section, string key, bool defaultValue)
    {
        bool result = defaultValue;
        string text = ReadString(section, key, string.Empty);
        if (text != string.Empty)
        {
            result = text != StringResources.Get(2062134563);
        }

        return result;
    }

    public decimal ReadDecimal(string section, string key, decimal defaultValue)
    {
        decimal result = defaultValue;
        string text = ReadString(section, key, string.Empty);
        if (text != string.Empty)
        {
            if (!decimal.TryParse(text, out result))
            {
                result = defaultValue;
            }
        }

        return result;
    }

    public bool WriteString(string section, string key, string value)
    {
        return WritePrivateProfileString(section, key, value, filePath) != 0;
    }

    public bool WriteInt(string section, string key, int value)
    {
        return WritePrivateProfileString(section, key, value.ToString(), filePath) != 0;
    }

    public bool WriteBool(string section, string key, bool value)
    {
        string text = StringResources.Get(2062134563);
        if (value)
        {
            text = StringResources.Get(2062137794);
        }

        return WritePrivateProfileString(section, key, text, filePath) != 0;
    }

    public bool WriteDecimal(string section, string key, decimal value)
    {
        return WritePrivateProfileString(section, key, value.ToString(), filePath) != 0;
    }

    public string GetFilePath()
    {
        return filePath;
    }

    protected void SetFilePath(string path)
    {
        filePath = path;
    }
}
