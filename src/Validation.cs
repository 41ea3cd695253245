using System;
using System.IO;
using System.Windows.Forms;

internal static class Validation
{
    public static bool IncrementUsageCounter(string unlockCode, string counterPath, int limit)
    {
        int count;
        bool result = true;
        try
        {
            count = 0;
            if (File.Exists(counterPath))
            {
                using (StreamReader reader = new StreamReader(counterPath))
                {
                    count = Convert.ToInt32(reader.ReadToEnd().Trim());
                    reader.Close();
                }
            }

            count++;
            if (count > limit)
            {
                if (!IsValidChecksum(unlockCode))
                {
                    MessageBox.Show(StringResources.Get(2062155002), StringResources.Get(2062154898), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    result = false;
                }
            }
            else
            {
                StreamWriter writer = new StreamWriter(counterPath, false);
                try
                {
                    writer.Write(count.ToString());
                    writer.Flush();
                    writer.Close();
                }
                finally
                {
                    writer.Dispose();
                }
            }
        }
        catch
        {
        }

        return result;
    }

    public static bool IsValidChecksum(string code)
    {
        int index;
        string text;
        bool result = false;
        if (string.IsNullOrEmpty(code))
        {
            return result;
        }

        string checksum = string.Empty;
        int i, j;
        string prefix = string.Empty;
        for (index = code.Length - 1; index >= 0; index--)
        {
            if (code[index] == '/')
            {
                prefix = code.Substring(0, index);
                break;
            }

            checksum = code[index] + checksum;
        }

        if (string.IsNullOrEmpty(checksum) || string.IsNullOrEmpty(prefix))
        {
            return result;
        }

        int sum = 0;
        text = prefix;
        for (i = 0; i < text.Length; i++)
        {
            sum += text[i];
        }

        int digitSum = 0;
        text = sum.ToString();
        for (j = 0; j < text.Length; j++)
        {
            digitSum += text[j];
        }

        if ((sum * digitSum).ToString() == checksum)
        {
            result = true;
        }

        return result;
    }

    public static bool ValidateFileVersion(string fileName, string version, out string message)
    {
        bool result = true;
        message = string.Empty;
        if (!fileName.Contains(StringResources.Get(2062127698)))
        {
            return result;
        }

        string token = ExtractVersionToken(fileName);
        if (token != version.Replace(StringResources.Get(2062134579), string.Empty))
        {
            message = string.Format(StringResources.Get(2062154886), token, version);
            result = false;
        }

        return result;
    }

    public static string ExtractVersionToken(string fileName)
    {
        string token = string.Empty;
        int position = fileName.LastIndexOf(StringResources.Get(2062130372));
        if (position < 0)
        {
            return token;
        }

        string head = fileName.Substring(0, position);
        position = head.LastIndexOf(StringResources.Get(2062134579));
        if (position < 0)
        {
            return token;
        }

        token = head.Substring(position).Replace(StringResources.Get(2062134579), string.Empty);
        return token;
    }

    public static bool CheckNotInFuture(DateTime current, DateTime other, out string message)
    {
        bool result = true;
        message = string.Empty;
        if (other > current)
        {
            result = false;
            message = string.Format(StringResources.Get(2062155667), Environment.NewLine + Environment.NewLine, Environment.NewLine + Environment.NewLine);
        }

        return result;
    }

    public static bool CheckExpiryDate(DateTime current, string folder, out string message)
    {
        bool result = true;
        message = string.Empty;
        char separator = Path.DirectorySeparatorChar;
        if (!folder.EndsWith(separator.ToString()))
        {
            folder = folder + Path.DirectorySeparatorChar;
        }

        IniFile iniFile = new IniFile(string.Format(StringResources.Get(2062154081), folder));
        string value = iniFile.ReadString(StringResources.Get(2062153999), StringResources.Get(2062153985), string.Empty);
        if (string.IsNullOrEmpty(value))
        {
            return result;
        }

        if (value.Length >= 8)
        {
            try
            {
                int year = Convert.ToInt32(value.Substring(0, 4));
                int month = Convert.ToInt32(value.Substring(4, 2));
                int day = Convert.ToInt32(value.Substring(6, 2));
                DateTime date = new DateTime(year, month, day);
                if (date > current)
                {
                    result = false;
                    message = string.Format(StringResources.Get(2062154033), Environment.NewLine + Environment.NewLine, Environment.NewLine + Environment.NewLine);
                }
            }
            catch
            {
            }
        }

        return result;
    }
}
