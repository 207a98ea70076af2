/*
 * Answers folder-permission queries against Tbl_UserRights, reads the database connection string
 * from an XML file in the system directory, and wraps an external engine for string encryption.
 * GetMachineNameCode stretches or trims a machine name to 20 lowercase characters, picks four of
 * them according to the class of the first character, and passes them to Encode, which maps each
 * character to a two-character pair.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Xml.XPath;
using XCrypt;
using System.Xml.Serialization;

namespace OfficeCalendarDataLibrary
{
    public partial class RemoteSingleton : MarshalByRefObject
    {
        #region Rights Folder Functions

        public bool HasWriteRights(int UserID, int OtherUserID, string FolderType)
        {
            // A user always has write rights on their own folders, so no query runs.
            if (UserID == OtherUserID)
            {
                return true;
            }
            else
            {
                OleDbConnection openConn = new OleDbConnection(connString);
                bool writeRights = false;

                try
                {
                    string strSQL = "Select WriteRight from Tbl_UserRights where UserID = " + UserID +
                                            " and OtherUserID = " + OtherUserID + " and FolderType = ?";

                    openConn.Open();

                    OleDbCommand cmdSelect = new OleDbCommand(strSQL, openConn);
                    // A null FolderType is sent as an empty string.
                    cmdSelect.Parameters.AddWithValue("@FolderType", FolderType ?? "");
                    OleDbDataReader dr = cmdSelect.ExecuteReader();
                    // If several rows match, the last one read wins. If none match, the result
                    // stays false.
                    while (dr.Read())
                    {
                        writeRights = (bool)dr["WriteRight"];
                    }

                    dr.Close();

                    openConn.Close();
                }
                catch (Exception ex)
                {
                    // The error is shown and then rethrown, so callers still see the failure.
                    MessageBox.Show(ex.Message, "HasWriteRights");
                    throw;
                }
                finally
                {
                    if (openConn.State != System.Data.ConnectionState.Closed)
                    {
                        openConn.Close();
                    }
                }
                return writeRights;
            }
        }

        #endregion

        #region Connection String and Encryption

        public string GetConnString()
        {
            string connString = "";

            try
            {
                string file = Environment.SystemDirectory + "\\configserver.xml";

                XPathDocument doc = new XPathDocument(file);

                XPathNavigator nav = doc.CreateNavigator();

                // The root's Value joins the text of every node in the document, so the file is
                // expected to hold only the connection string. Any failure is shown and an empty
                // string is returned.
                nav.MoveToRoot();

                connString = nav.Value;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GetConnString");
            }

            return connString;
        }

        public string encrypt(string strInput)
        {
            // A fresh engine is built on each call. Decrypt initializes the same algorithm type,
            // so it can read what encrypt writes.
            XCryptEngine xCE = new XCryptEngine();
            xCE.InitializeEngine(XCryptEngine.AlgorithmType.atSimpleBase64);

            return xCE.Encrypt(strInput);
        }
        public string decrypt(string strInput)
        {
            XCryptEngine xCE = new XCryptEngine();
            xCE.InitializeEngine(XCryptEngine.AlgorithmType.atSimpleBase64);

            return xCE.Decrypt(strInput);
        }

        // Create a 4 character code based on the machine name
        private string GetMachineNameCode(string mName)
        {
            string[] machineName = new string[20];
            int Width;
            int writer;
            int ctr;
            int reader;
            int cycle;
            // Names shorter than 20 characters are extended by walking forward and back through
            // them. For example, abc becomes abccbaabccbaabccbaab. An empty name divides by zero
            // on the Width division.
            if (mName.Length < 20)
            {
                Width = mName.Length;
                writer = 0;
                ctr = 1;

                for (; writer < 20; writer++)
                {
                    // Cycle 0 reads forward and cycle 1 reads backward. It flips every Width
                    // characters.
                    cycle = (writer / Width) % 2;
                    if (cycle == 0)
                    {
                        machineName[writer] = mName.Substring(ctr - 1, 1).ToLower();
                        ctr++;
                    }
                    else
                    {
                        // ctr is one past the last read index here, so ctr - 2 repeats the last
                        // character before stepping back.
                        machineName[writer] = mName.Substring(ctr - 2, 1).ToLower();
                        ctr--;
                    }

                }
            }
            else
            {
                // Longer names keep their first 10 and last 10 characters.
                mName = mName.Substring(0, 10) + mName.Substring(mName.Length - 10, 10);
                for (reader = 0; reader < 20; reader++)
                {
                    machineName[reader] = mName.Substring(reader, 1).ToLower();
                }
            }

            StringBuilder qwe = new StringBuilder("****", 4);

            string vowels = "aeiouy";
            string nums = "0123456789";
            string chars = "%-.";

            // Each branch assigns all four slots, so none of the asterisks survive.
            if (vowels.IndexOf(machineName[0]) > -1)
            {
                qwe[0] = Convert.ToChar(machineName[15]);
                qwe[1] = Convert.ToChar(machineName[4]);
                qwe[2] = Convert.ToChar(machineName[8]);
                qwe[3] = Convert.ToChar(machineName[1]);
            }
            else if (nums.IndexOf(machineName[0]) > -1)
            {
                qwe[0] = Convert.ToChar(machineName[10]);
                qwe[1] = Convert.ToChar(machineName[2]);
                qwe[2] = Convert.ToChar(machineName[7]);
                qwe[3] = Convert.ToChar(machineName[16]);
            }
            else if (chars.IndexOf(machineName[0]) > -1)
            {
                qwe[0] = Convert.ToChar(machineName[3]);
                qwe[1] = Convert.ToChar(machineName[5]);
                qwe[2] = Convert.ToChar(machineName[6]);
                qwe[3] = Convert.ToChar(machineName[19]);
            }
            else
            {
                qwe[0] = Convert.ToChar(machineName[13]);
                qwe[1] = Convert.ToChar(machineName[11]);
                qwe[2] = Convert.ToChar(machineName[18]);
                qwe[3] = Convert.ToChar(machineName[2]);
            }

            return Encode(qwe.ToString());
        }

		private string Encode(string strValue)
		{
			// Each input character found in this 6 by 6 grid becomes two characters: chrArrayHide
			// for its row, then chrArrayShow for its column. For example, a at row 0, column 0
			// becomes 0g, and k at row 1, column 4 becomes 2r. Characters outside the grid, such
			// as %, - and ., are dropped, so the output may be shorter than eight characters.
			char[,] chrArray = {{'a','b','c','d','e','f'},{'g','h','i','j','k','l'},{'m','n','o','p','q','r'},
								{'s','t','u','v','w','x'},{'y','z','0','1','2','3'},{'4','5','6','7','8','9'}};

			char[] chrArrayShow = {'g','j','m','p','r','w'};
			char[] chrArrayHide = {'0','2','3','5','6','9'};

			string strReturnString = "";

			//Encoding process starts

			for (int counter = 0; counter < strValue.Length; counter ++)
			{
				for (int row = 0; row < 6; row ++)
				{
					for (int col = 0; col < 6; col ++)
					{
						if (strValue[counter] == chrArray[row,col] )
						{
							strReturnString = strReturnString + chrArrayHide[row] + chrArrayShow[col];
						}
					}
				}
			}
			
			//Encoding process is over

			return strReturnString;

		}
        #endregion
    }
}
