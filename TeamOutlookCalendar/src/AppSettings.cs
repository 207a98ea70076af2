/*
 * Keeps three sign-in values in memory, marks any real change through the property setters, and
 * moves the values to and from one XML file under the roaming application data folder with
 * XmlSerializer. LoadAppSettings fills the fields directly, so a fresh load leaves the change flag
 * false, and SaveAppSettings writes only when that flag is set. Both methods show failures in a
 * message box instead of throwing.
 */
namespace TeamOutlookCalendar
{
   //
   // AppSettings - Data structre to represent the user settings.
   //
   using System;
   using System.Text;
   using System.IO;
   using System.Windows.Forms;
   using System.Xml.Serialization;

   public class AppSettings
   {
      /// <summary>
      /// Set by any setter that receives a different value and never cleared, so after one change
      /// every later save writes the file again.
      /// </summary>
      private bool appSettingsChanged = false;
      private string username;
      private string password;
      private bool savepassword;

      public string Username
      {
         get { return username; }
         set { 
            if (value != username)
            {
               username = value;
               appSettingsChanged = true;
            }
         }
      }

      public string Password
      {
         get { return password; }
         set
         {
            if (value != password)
            {
               password = value;
               appSettingsChanged = true;
            }
         }
      }
      public bool SavePassword
      {
         get { return savepassword; }
         set
         {
            if (value != savepassword)
            {
               savepassword = value;
               appSettingsChanged = true;
            }
         }
      }
      /// <summary>
      /// Read by XmlSerializer: the password goes into the file only when it is to be saved.
      /// </summary>
      public bool ShouldSerializePassword()
      {
         return savepassword;
      }
      /// <summary>
      /// Returns whether anything changed, not whether the write succeeded: a change followed by a
      /// failed write still returns true.
      /// </summary>
      public bool SaveAppSettings()
      {
         // Save the current AppSettings to user.config
         if (appSettingsChanged)
         {
            StreamWriter sw = null;
            XmlSerializer xmlSerial = null;
            try
            {
               // Create a new XmlSerializer instance with the type of the settings class
               xmlSerial = new XmlSerializer(typeof(AppSettings));
               // Create or open the xml file
               StringBuilder settingsPath = new StringBuilder(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData));
               settingsPath.Append("\\OfficeCalendar\\settings\\user.config");
                 
               // The settings folder must already exist, and false overwrites any earlier file
               // instead of appending to it.
               sw = new StreamWriter(settingsPath.ToString(), false);
               // Serialize this instance into the xml file
               xmlSerial.Serialize(sw, this);
            }
            catch (Exception saveAppSettingsException)
            {
               MessageBox.Show(saveAppSettingsException.Message, "SaveAppSettings");
            }
            finally
            {
               // Closing here flushes the XML and releases the file even when serializing throws.
               if (sw != null) sw.Close();
            }
         }
         return appSettingsChanged;
      }
      public bool LoadAppSettings()
      {
         XmlSerializer xmlSerial = null;
         FileStream fs = null;
         bool loadCurrent = false;
         try
         {
            // Create instances of XmlSerializer
            xmlSerial = new XmlSerializer(typeof(AppSettings));
            // Open the xml file
            StringBuilder settingsPath = new StringBuilder(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData));
            settingsPath.Append("\\OfficeCalendar\\settings\\user.config");

            FileInfo fi = new FileInfo(settingsPath.ToString());
            // Load the settings from file if it exists
            if (fi.Exists)
            {
               fs = fi.OpenRead();
               // Deserializing builds a separate instance through its own setters, so this
               // instance's change flag is untouched.
               AppSettings LoadCur =
                  (AppSettings)xmlSerial.Deserialize(fs);
               // Fields are assigned directly instead of through the properties, which keeps the
               // change flag false so a save right after loading writes nothing.
               username = LoadCur.Username;
               password = LoadCur.Password;
               savepassword = LoadCur.SavePassword;
               loadCurrent = true;
            }
         }
         catch (Exception loadCurrentException)
         {
            MessageBox.Show(loadCurrentException.Message, "LoadAppSettings");
         }
         finally
         {
            if (fs != null) fs.Close();
         }
         // False both when no file exists and when reading failed; in either case the fields keep
         // their earlier values.
         return loadCurrent;
      }

   }
}
