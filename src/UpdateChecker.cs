/*
 * Compares registration data stored in a local INI file with a settings file downloaded with
 * WebClient, and may show a dialog or start an installer. CheckForUpdate drives the flow.
 * LoadLocalSettings reads the local file. DownloadRemoteSettings fetches the remote file into a
 * temp file and copies the product's section into fields. ShowUpdatePrompt builds the dialog text
 * from those fields, and SaveLocalSettings writes the new state back. All steps share state
 * through the private fields, so the download must run before the prompt reads the remote dates
 * and installer path. CheckForUpdate returns false only from the prompt path.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

 internal sealed class UpdateChecker
 {
  private string productKey;
  private string userName;
  private DateTime lastCheckDate;
  private string dataFilePath;
  private string remoteVersion;
  private DateTime nextCheckDate;
  private bool expired;
  private string installerPath;
  private string currentVersion;
  private string installedVersion;
  private DateTime installDate;
  private bool trial;
  private string updateUrl;
  private Form owner;
  private bool offline;
  private string message;
  /// <summary>
  /// Static, so one delegate is created and reused for every download.
  /// </summary>
  private static RemoteCertificateValidationCallback certificateValidationCallback;
  public UpdateChecker(string productKey, string userName, DateTime lastCheckDate, 
  string dataFilePath, string remoteVersion, bool trial, Form owner, bool offline = false)
  {
   this.SetProductKey(productKey);
   this.SetUserName(userName);
   this.SetCurrentVersion(userName);
   this.SetLastCheckDate(lastCheckDate);
   this.SetDataFilePath(dataFilePath);
   this.SetRemoteVersion(remoteVersion);
   this.SetTrial(trial);
   this.SetOwner(owner);
   this.SetOffline(offline);
  }
  public string GetProductKey()
  {
   return this.productKey;
  }
  public void SetProductKey(string value)
  {
   this.productKey = value;
  }
  public string GetUserName()
  {
   return this.userName;
  }
  public void SetUserName(string value)
  {
   this.userName = value;
  }
  public DateTime GetLastCheckDate()
  {
   return this.lastCheckDate;
  }
  public void SetLastCheckDate(DateTime value)
  {
   this.lastCheckDate = value;
  }
  public string GetDataFilePath()
  {
   return this.dataFilePath;
  }
  public void SetDataFilePath(string value)
  {
   this.dataFilePath = value;
  }
  public string GetRemoteVersion()
  {
   return this.remoteVersion;
  }
  public void SetRemoteVersion(string value)
  {
   this.remoteVersion = value;
  }
  public DateTime GetNextCheckDate()
  {
   return this.nextCheckDate;
  }
  public void SetNextCheckDate(DateTime value)
  {
   this.nextCheckDate = value;
  }
  public bool IsExpired()
  {
   return this.expired;
  }
  public void SetExpired(bool value)
  {
   this.expired = value;
  }
  public string GetInstallerPath()
  {
   return this.installerPath;
  }
  public void SetInstallerPath(string value)
  {
   this.installerPath = value;
  }
  public string GetCurrentVersion()
  {
   return this.currentVersion;
  }
  public void SetCurrentVersion(string value)
  {
   this.currentVersion = value;
  }
  public string GetInstalledVersion()
  {
   return this.installedVersion;
  }
  public void SetInstalledVersion(string value)
  {
   this.installedVersion = value;
  }
  public DateTime GetInstallDate()
  {
   return this.installDate;
  }
  public void SetInstallDate(DateTime value)
  {
   this.installDate = value;
  }
  public bool IsTrial()
  {
   return this.trial;
  }
  public void SetTrial(bool value)
  {
   this.trial = value;
  }
  public string GetUpdateUrl()
  {
   return this.updateUrl;
  }
  public void SetUpdateUrl(string value)
  {
   this.updateUrl = value;
  }
  public Form GetOwner()
  {
   return this.owner;
  }
  public void SetOwner(Form value)
  {
   this.owner = value;
  }
  public bool IsOffline()
  {
   return this.offline;
  }
  public void SetOffline(bool value)
  {
   this.offline = value;
  }
  public string GetMessage()
  {
   return this.message;
  }
  public void SetMessage(string value)
  {
   this.message = value;
  }
  public bool CheckForUpdate()
  {
   bool result = true;
   // LoadLocalSettings always returns true, so this branch is always taken.
   if (this.LoadLocalSettings())
   {
    if (!string.IsNullOrEmpty(this.GetUpdateUrl()))
    {
     // A stored Version value equal to the literal "417", or equal to the current version, ends
     // the check with true before any download.
     if (this.GetUpdateUrl() == "417")
     {
      result = true;
      return result;
     }
     if (this.GetUpdateUrl() == this.GetCurrentVersion())
     {
      result = true;
      return result;
     }
    }
    // Remote settings are fetched only when the stored installed version differs from the current
    // one; otherwise the result stays true.
    if (this.GetInstalledVersion() != this.GetCurrentVersion())
    {
     // A failed download, an empty remote version or a suspended entry each return true without a
     // prompt.
     if (!this.DownloadRemoteSettings())
     {
      result = true;
     }
     else
     {
      if (string.IsNullOrEmpty(this.GetRemoteVersion()))
      {
       result = true;
      }
      else
      {
       if (this.IsExpired())
       {
        result = true;
       }
       else
       {
        // When the remote version differs from the user name, the prompt is shown: accepting gives
        // false, and declining gives true unless offline. In offline mode the prompt returns
        // false, so the result is false. When the two match, today's date and the current version
        // are saved.
        if (this.GetRemoteVersion() != this.GetUserName())
        {
         if (!this.ShowUpdatePrompt())
         {
          if (!this.IsOffline())
          {
           result = true;
          }
          else
          {
           result = false;
          }
         }
         else
         {
          result = false;
         }
        }
        else
        {
         this.SetInstallDate(DateTime.Now.Date);
         this.SetInstalledVersion(this.GetCurrentVersion());
         if (this.SaveLocalSettings())
         {
          result = true;
         }
        }
       }
      }
     }
    }
   }
   return result;
  }
  private bool LoadLocalSettings()
  {
   // RefreshDate fills the installed version, Expire the install date, and Version the value
   // tested in CheckForUpdate. Missing keys give empty strings and DateTime.MinValue.
   IniFile iniFile = new IniFile(this.GetDataFilePath());
   this.SetInstalledVersion(iniFile.ReadString("Valralio.Reg", "RefreshDate", string.Empty));
   this.SetInstallDate(this.ParseDate(iniFile.ReadString("Valralio.Reg", "Expire", string.Empty)));
   this.SetUpdateUrl(iniFile.ReadString("Valralio.Reg", "Version", string.Empty));
   return true;
  }
  private DateTime ParseDate(string value)
  {
   DateTime result = DateTime.MinValue;
   // Only a ten-character yyyy-MM-dd value is read, taking digits at positions 0, 5 and 8 without
   // checking the separators. Any other length gives DateTime.MinValue, while non-digits or an
   // impossible day in those places throw.
   if (value.Length != 10)
   {
    result = DateTime.MinValue;
   }
   else
   {
    int year = Convert.ToInt32(value.Substring(0, 4));
    int month = Convert.ToInt32(value.Substring(5, 2));
    int day = Convert.ToInt32(value.Substring(8, 2));
    result = new DateTime(year, month, day);
   }
   return result;
  }
  private string FormatDate(DateTime date)
  {
   return date.ToString("yyyy-MM-dd");
  }
  private bool DownloadRemoteSettings()
  {
   Guid guid;
   // A GUID name in the temp folder gives each download its own file.
   string tempPath = this.EnsureTrailingSeparator(Path.GetTempPath());
   guid = Guid.NewGuid();
   string tempFile = tempPath + guid.ToString();
   try
   {
    using (WebClient webClient = new WebClient())
    {
     // Both settings are process-wide on ServicePointManager, so they also govern other web
     // requests made through it.
     ServicePointManager.SecurityProtocol = (SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12 | SecurityProtocolType.Tls);
     if (UpdateChecker.certificateValidationCallback == null)
     {
      UpdateChecker.certificateValidationCallback = new RemoteCertificateValidationCallback(UpdateChecker.ValidateServerCertificate);
     }
     ServicePointManager.ServerCertificateValidationCallback = UpdateChecker.certificateValidationCallback;
     // Any failure in the download returns false and leaves the remote fields unchanged.
     webClient.DownloadFile(obvelin.Properties.Settings.GetInstance().UpdateUrl, tempFile);
    }
   }
   catch
   {
    return false;
   }
   IniFile iniFile = new IniFile(tempFile);
   // Values come from the section named by the product key: LastDateRefreshStarted fills the
   // remote version, FirstDateExpire the next check date, Suspended the expired flag and
   // VersionNumber the installer path.
   this.SetRemoteVersion(iniFile.ReadString(this.GetProductKey(), "LastDateRefreshStarted", string.Empty));
   this.SetNextCheckDate(this.ParseDate(iniFile.ReadString(this.GetProductKey(), "FirstDateExpire", string.Empty)));
   this.SetExpired(iniFile.ReadBool(this.GetProductKey(), "Suspended", false));
   this.SetInstallerPath(iniFile.ReadString(this.GetProductKey(), "VersionNumber", string.Empty));
   // The temp file is removed once read, and a failed delete is ignored.
   if (File.Exists(tempFile))
   {
    try
    {
     File.Delete(tempFile);
    }
    catch
    {
    }
   }
   return true;
  }
  private bool ShowUpdatePrompt()
  {
   bool accepted = false;
   string text = "<font color='red'>Hallgatói verzió vagy !!</font>";
   text = text + Environment.NewLine + Environment.NewLine + "A szoftver letöltése ingyenesen elérhető a www.obvelin.hu oldalról.";
   bool result;
   // Offline mode shows nothing and returns false; it only stores the message, which can be read
   // through GetMessage.
   if (this.IsOffline())
   {
    this.SetMessage(text);
    result = accepted;
   }
   else
   {
    bool canInstall = true;
    bool dateMismatch = false;
    // A last check on or after the next check date, or trial mode, allows the installer to start.
    // Otherwise the dialog gets the clock text and an extra detail string, and nothing is started.
    if (this.GetLastCheckDate() >= this.GetNextCheckDate() || this.IsTrial())
    {
     canInstall = true;
     if (this.IsTrial())
     {
      text += Environment.NewLine + Environment.NewLine + "A szoftver aktiválása nem történt meg az interneten keresztül, próbáld pár perc múlva megismételni, üres verziónak tekint";
     }
     else
     {
      text = text + Environment.NewLine + Environment.NewLine + "A letöltési dátum lejárt!";
     }
    }
    else
    {
     canInstall = false;
     text += Environment.NewLine + Environment.NewLine + "A Prog32.exe internetes aktiválása nem sikerült, mert a beállított dátumod : ";
     text += Environment.NewLine + Environment.NewLine + "A számítógép beállított óráját és dátumát kérjük állítsa be helyesen és indítsa újra a szoftvert! (Mielőtt a szoftvert telepítette volna, és legkésőbb a Prog32.exe elindítása előtt)";
     dateMismatch = true;
    }
    UpdatePromptForm updatePromptForm = new UpdatePromptForm();
    try
    {
     updatePromptForm.Owner = this.GetOwner();
     updatePromptForm.SetActiveItem(this);
     updatePromptForm.SetMessage(text);
     if (dateMismatch)
     {
      updatePromptForm.SetDetails("Kilépés");
     }
     // Only a Yes result counts as accepted, and the form is disposed even if ShowDialog throws.
     accepted = (updatePromptForm.ShowDialog() == DialogResult.Yes);
    }
    finally
    {
     if (updatePromptForm != null)
     {
      updatePromptForm.Dispose();
     }
    }
    // The installer path from the remote file is started through the shell, so it may name a
    // document or URL as well as an executable.
    if (canInstall && accepted)
    {
     ProcessStartInfo processStartInfo = new ProcessStartInfo();
     processStartInfo.UseShellExecute = true;
     processStartInfo.FileName = this.GetInstallerPath();
     Process.Start(processStartInfo);
    }
    // The result reports acceptance even when canInstall kept the installer from starting.
    result = accepted;
   }
   return result;
  }
  private bool SaveLocalSettings()
  {
   // Writes two of the keys LoadLocalSettings reads, with the date as yyyy-MM-dd so ParseDate can
   // read it back. The Version key is left untouched.
   IniFile iniFile = new IniFile(this.GetDataFilePath());
   iniFile.WriteString("Valralio.Reg", "RefreshDate", this.GetInstalledVersion());
   iniFile.WriteString("Valralio.Reg", "Expire", this.FormatDate(this.GetInstallDate()));
   return true;
  }
  private string EnsureTrailingSeparator(string path)
  {
   // Null or empty paths pass through unchanged; any other path gets a directory separator
   // appended unless it already ends with one.
   if (string.IsNullOrEmpty(path))
   {
    return path;
   }
   if (path.EndsWith(Path.DirectorySeparatorChar.ToString()))
   {
    return path;
   }
   return path + Path.DirectorySeparatorChar;
  }
  private static bool ValidateServerCertificate(object sender, X509Certificate x509Certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
  {
   // The server certificate is accepted only when there are no SSL policy errors.
   return sslPolicyErrors == SslPolicyErrors.None;
  }
 }
