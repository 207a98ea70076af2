/*
 * Writes contact and task records into the database: two methods change an existing row chosen by
 * its EntryID, and one inserts a new contact row. Each method builds its SQL in a StringBuilder.
 * Text fields become positional ? parameters on the same OleDbCommand through AppendTextParameter,
 * while numbers, flags and dates are written straight into the text through ConvertNullForSQL. The
 * finished SQL goes to LogStep and then runs on a connection opened for that one statement. Errors
 * are shown in a message box on the host and rethrown; on success the caller gets a UTC time read
 * after the write.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;
using System.Globalization;
using System.Net.Sockets;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using XCrypt;
using System.Runtime.Remoting;

namespace OfficeCalendarDataLibrary
{
    public partial class RemoteSingleton : MarshalByRefObject
    {

       /// <summary>
        /// Update a contact item in the user's database table
        /// </summary>
        ///
        /// <param name="contact" type="OfficeCalendarDataLibrary.ClsContact">
        ///     <para>
        /// ClsContact class that contains the contact data
        ///     </para>
        /// </param>

        public DateTime UpdateContactItem(ClsContact contact)
        {
            // A new connection is made on every call. It is created outside the try so the finally
            // block can always check and close it, whether the statement ran or threw.
            OleDbConnection conn = new OleDbConnection(connString);

            try
            {
                // The command starts with empty text. Parameters are attached while the SET list
                // grows, and CommandText is set only once the SQL is complete.
                OleDbCommand cmd = new OleDbCommand("", conn);
                // OLE DB binds ? markers by position, not by name. Each AppendTextParameter call
                // must therefore stay in the same order as its marker in the text, and EntryID is
                // bound last because the WHERE marker comes last. Moving a literal column is
                // harmless, but binding a parameter out of order shifts every later value into the
                // wrong column.
                StringBuilder sb = new StringBuilder("UPDATE Tbl_Contact SET ");
                // Each call appends "Column = ?, " and binds the value, with null bound as an
                // empty string. A null contact field therefore sets the column to empty text, not
                // to NULL.
                AppendTextParameter(sb, cmd, "Account", contact.Account);
                AppendTextParameter(sb, cmd, "AssistantName", contact.AssistantName);
                AppendTextParameter(sb, cmd, "AssistantTelephoneNumber", contact.AssistantTelephoneNumber);
                AppendTextParameter(sb, cmd, "BillingInformation", contact.BillingInformation);
                AppendTextParameter(sb, cmd, "Body", contact.Body);
                AppendTextParameter(sb, cmd, "Business2TelephoneNumber", contact.Business2TelephoneNumber);
                AppendTextParameter(sb, cmd, "BusinessAddressCity", contact.BusinessaddressCity);
                AppendTextParameter(sb, cmd, "BusinessAddressCountry", contact.BusinessAddressCountry);
                AppendTextParameter(sb, cmd, "BusinessAddressPostalCode", contact.BusinessAddressPostalCode);
                AppendTextParameter(sb, cmd, "BusinessAddressPostOfficeBox", contact.BusinessAddressPostOfficeBox);
                AppendTextParameter(sb, cmd, "BusinessAddressState", contact.BusinessAddressState);
                AppendTextParameter(sb, cmd, "BusinessAddressStreet", contact.BusinessAddressStreet);
                AppendTextParameter(sb, cmd, "BusinessFaxNumber", contact.BusinessFaxNumber);
                AppendTextParameter(sb, cmd, "BusinessHomePage", contact.BusinessHomePage);
                AppendTextParameter(sb, cmd, "BusinessTelephoneNumber", contact.BusinessTelephoneNumber);
                AppendTextParameter(sb, cmd, "CallbackTelephoneNumber", contact.CallbackTelephoneNumber);
                AppendTextParameter(sb, cmd, "CarTelephoneNumber", contact.CarTelephoneNumber);
                AppendTextParameter(sb, cmd, "Contacts", contact.Contacts);
                AppendTextParameter(sb, cmd, "Categories", contact.Categories);
                AppendTextParameter(sb, cmd, "Children", contact.Children);
                AppendTextParameter(sb, cmd, "Companies", contact.Companies);
                AppendTextParameter(sb, cmd, "CompanyMainTelephoneNumber", contact.CompanyMainTelephoneNumber);
                AppendTextParameter(sb, cmd, "CompanyName", contact.CompanyName);
                AppendTextParameter(sb, cmd, "ComputerNetworkName", contact.ComputerNetWorkName);
                AppendTextParameter(sb, cmd, "CustomerID", contact.CustomerID);
                AppendTextParameter(sb, cmd, "Department", contact.Department);
                AppendTextParameter(sb, cmd, "Email1Address", contact.Email1Address);
                AppendTextParameter(sb, cmd, "Email1AddressType", contact.Email1AddressType);
                AppendTextParameter(sb, cmd, "Email2Address", contact.Email2Address);
                AppendTextParameter(sb, cmd, "Email2AddressType", contact.Email2AddressType);
                AppendTextParameter(sb, cmd, "Email3Address", contact.Email3Address);
                AppendTextParameter(sb, cmd, "Email3AddressType", contact.Email3AddressType);
                AppendTextParameter(sb, cmd, "FileAs", contact.FileAs);
                AppendTextParameter(sb, cmd, "FirstName", contact.FirstName);
                AppendTextParameter(sb, cmd, "FtpSite", contact.FtpSite);
                AppendTextParameter(sb, cmd, "FullName", contact.FullName);
                // Gender is written into the SQL as literal text, not as a parameter, so it adds
                // no ? marker and does not disturb the order of the bound values.
                // ConvertNullForSQL turns null into an empty string and doubles any single quote.
                sb.AppendFormat("Gender = {0},", ConvertNullForSQL(contact.Gender));
                AppendTextParameter(sb, cmd, "GovernmentIDNumber", contact.GovernmentIDNumber);
                AppendTextParameter(sb, cmd, "Hobby", contact.Hobby);
                AppendTextParameter(sb, cmd, "Home2TelephoneNumber", contact.Home2TelephoneNumber);
                AppendTextParameter(sb, cmd, "HomeAddressCity", contact.HomeAddressCity);
                AppendTextParameter(sb, cmd, "HomeAddressCountry", contact.HomeAddressCountry);
                AppendTextParameter(sb, cmd, "HomeAddressPostalCode", contact.HomeAddressPostalCode);
                AppendTextParameter(sb, cmd, "HomeAddressPostOfficeBox", contact.HomeAddressPostOfficeBox);
                AppendTextParameter(sb, cmd, "HomeAddressState", contact.HomeAddressState);
                AppendTextParameter(sb, cmd, "HomeAddressStreet", contact.HomeAddressStreet);
                AppendTextParameter(sb, cmd, "HomeFaxNumber", contact.HomeFaxNumber);
                AppendTextParameter(sb, cmd, "HomeTelephoneNumber", contact.HomeTelephoneNumber);
                // Importance, Journal, SelectedMailingAddress and Sensitivity follow the same
                // literal rule as Gender.
                sb.AppendFormat("Importance = {0},", ConvertNullForSQL(contact.Importance));
                AppendTextParameter(sb, cmd, "Initials", contact.Initials);
                AppendTextParameter(sb, cmd, "InternetFreeBusyAddress", contact.InternetFreeBusyAddress);
                AppendTextParameter(sb, cmd, "IsdnNumber", contact.IsdnNumber);
                AppendTextParameter(sb, cmd, "JobTitle", contact.JobTitle);
                sb.AppendFormat("Journal = {0},", ConvertNullForSQL(contact.Journal));
                // The LanguageName column takes the contact's Language property.
                AppendTextParameter(sb, cmd, "LanguageName", contact.Language);
                // The time is converted to UTC and formatted with the invariant culture as
                // month/day/year hours:minutes:seconds between # marks. The text is therefore the
                // same whatever the host's regional settings are.
                sb.AppendFormat("LastModificationTime = #{0}#,", ConvertNullForSQL(contact.LastModificationTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture)));
                AppendTextParameter(sb, cmd, "Lastname", contact.Lastname);
                AppendTextParameter(sb, cmd, "MailingAddress", contact.MailingAddress);
                AppendTextParameter(sb, cmd, "ManagerName", contact.ManagerName);
                AppendTextParameter(sb, cmd, "MiddleName", contact.Middlename);
                AppendTextParameter(sb, cmd, "Mileage", contact.Mileage);
                AppendTextParameter(sb, cmd, "MobileTelephoneNumber", contact.MobileTelephoneNumber);
                AppendTextParameter(sb, cmd, "NetMeetingAlias", contact.NetMeetingAlias);
                AppendTextParameter(sb, cmd, "NetMeetingServer", contact.NetMeetingServer);
                AppendTextParameter(sb, cmd, "NickName", contact.NickName);
                AppendTextParameter(sb, cmd, "OfficeLocation", contact.OfficeLocation);
                AppendTextParameter(sb, cmd, "OrganizationalIDNumber", contact.OrganizationalIDNumber);
                AppendTextParameter(sb, cmd, "OtherAddressCity", contact.OtherAddressCity);
                AppendTextParameter(sb, cmd, "OtherAddressCountry", contact.OtherAddressCountry);
                AppendTextParameter(sb, cmd, "OtherAddressPostalCode", contact.OtherAddressPostalCode);
                AppendTextParameter(sb, cmd, "OtherAddressPostOfficeBox", contact.OtherAddressPostOfficeBox);
                AppendTextParameter(sb, cmd, "OtherAddressState", contact.OtherAddressState);
                AppendTextParameter(sb, cmd, "OtherAddressStreet", contact.OtherAddressStreet);
                AppendTextParameter(sb, cmd, "OtherFaxNumber", contact.OtherFaxNumber);
                AppendTextParameter(sb, cmd, "OtherTelephoneNumber", contact.OtherTelephoneNumber);
                AppendTextParameter(sb, cmd, "PagerNumber", contact.PagerNumber);
                AppendTextParameter(sb, cmd, "PersonalHomePage", contact.PersonalHomePage);
                AppendTextParameter(sb, cmd, "PrimaryTelephoneNumber", contact.PrimaryTelephoneNumber);
                AppendTextParameter(sb, cmd, "Profession", contact.Profession);
                AppendTextParameter(sb, cmd, "RadioTelephoneNumber", contact.RadioTelephoneNumber);
                AppendTextParameter(sb, cmd, "ReferredBy", contact.ReferredBy);
                sb.AppendFormat("SelectedMailingAddress = {0},", ConvertNullForSQL(contact.SelectedMailingAddress));
                sb.AppendFormat("Sensitivity = {0},", ConvertNullForSQL(contact.Sensitivity));
                AppendTextParameter(sb, cmd, "Spouse", contact.Spouse);
                AppendTextParameter(sb, cmd, "Subject", contact.Subject);
                AppendTextParameter(sb, cmd, "Suffix", contact.Suffix);
                AppendTextParameter(sb, cmd, "TelexNumber", contact.TelexNumber);
                AppendTextParameter(sb, cmd, "Title", contact.Title);
                AppendTextParameter(sb, cmd, "TTYTDDTelephoneNumber", contact.TTYTDDTelephoneNumber);
                AppendTextParameter(sb, cmd, "User1", contact.User1);
                AppendTextParameter(sb, cmd, "User2", contact.User2);
                AppendTextParameter(sb, cmd, "User3", contact.User3);
                AppendTextParameter(sb, cmd, "User4", contact.User4);
                AppendTextParameter(sb, cmd, "WebPage", contact.WebPage);
                // LastModifiedGMT comes from the server clock, not from the contact. It is the
                // final SET item, so it ends with a space instead of a comma. AppendTextParameter
                // always adds a trailing comma, so a bound parameter cannot close the list.
                sb.AppendFormat("LastModifiedGMT = #{0}# ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                sb.Append("WHERE EntryID = ?");
                // This is bound after all SET values to match the position of its marker. A null
                // EntryID is bound as an empty string and then matches only rows with an empty
                // EntryID. There is no UserID condition, so every row with this EntryID is
                // updated.
                cmd.Parameters.AddWithValue("@EntryID", contact.EntryID ?? String.Empty);
                // The log holds the ? markers, not the bound values. It is written before the
                // connection opens, so the statement is recorded even when opening or executing
                // fails.
                LogStep(sb.ToString());
                // The connection is opened only after the SQL is built and logged, so it is held
                // for just this one statement.
                conn.Open();
                cmd.CommandText = sb.ToString();
                // The number of affected rows is not read. An EntryID that matches no row
                // completes without error and still returns a time.
                cmd.ExecuteNonQuery();
                conn.Close();

            }
            catch (Exception e)
            {
                // The error is shown on the machine hosting this object. The bare throw then
                // passes the original exception and stack trace to the caller, and the return
                // below is skipped.
                MessageBox.Show(e.Message, "UpdateContactItem");
                throw;
            }
            finally
            {
                // The state check is needed because the try may already have closed the
                // connection, or may have failed before Open.
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            // This time is read separately from the LastModifiedGMT value written into the row, so
            // the two can differ slightly.
            return DateTime.Now.ToUniversalTime();
        }

        /// <summary>
        /// Update a task item in the user's database
        /// </summary>
        ///
        /// <param name="task" type="OfficeCalendarDataLibrary.ClsTask">
        ///     <para>
        /// The ClsTask class containing the task data
        ///     </para>
        /// </param>
        public DateTime UpdateTaskItem(ClsTask task)
        {
            // Uses the same connection lifetime and positional binding as UpdateContactItem: text
            // fields go through AppendTextParameter in marker order, and everything else is
            // literal text.
            OleDbConnection conn = new OleDbConnection(connString);

            try
            {
                OleDbCommand cmd = new OleDbCommand("", conn);
                StringBuilder sb = new StringBuilder("UPDATE Tbl_Task SET ");
                // ActualWork and the other numeric or flag fields are literal text followed by ",
                // ". They bind nothing, so they can sit anywhere in the SET list without changing
                // the parameter order.
                sb.AppendFormat("ActualWork = {0}, ", ConvertNullForSQL(task.ActualWork));
                AppendTextParameter(sb, cmd, "BillingInformation", task.BillingInformation);
                AppendTextParameter(sb, cmd, "Body", task.Body);
                AppendTextParameter(sb, cmd, "Categories", task.Categories);
                AppendTextParameter(sb, cmd, "Companies", task.Companies);
                sb.AppendFormat("Complete = {0}, ", ConvertNullForSQL(task.Complete));
                AppendTextParameter(sb, cmd, "ContactsName", task.ContactsName);
                // DateCompleted, DueDate and StartDate are formatted in the invariant culture but,
                // unlike the stamp below, are not converted to UTC. They are stored exactly as the
                // task object holds them.
                sb.AppendFormat("DateCompleted = #{0}#, ", ConvertNullForSQL(task.DateCompleted.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("DueDate = #{0}#, ", ConvertNullForSQL(task.Duedate.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("Importance = {0}, ", ConvertNullForSQL(task.Importance));
                // Here LastModifiedGMT sits in the middle of the list. TotalWork is the final
                // item, so it is the one that ends with a space and no comma before WHERE.
                sb.AppendFormat("LastModifiedGMT = #{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                AppendTextParameter(sb, cmd, "Mileage", task.Mileage);
                AppendTextParameter(sb, cmd, "Owner", task.Owner);
                sb.AppendFormat("PercentComplete = {0}, ", ConvertNullForSQL(task.PercentComplete));
                // Priority is bound as a text parameter, while Importance above is written as a
                // literal.
                AppendTextParameter(sb, cmd, "Priority", task.Priority);
                sb.AppendFormat("Sensitivity = {0}, ", ConvertNullForSQL(task.Sensitivity));
                sb.AppendFormat("StartDate = #{0}#, ", ConvertNullForSQL(task.StartDate.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("Status = {0}, ", ConvertNullForSQL(task.Status));
                AppendTextParameter(sb, cmd, "Subject", task.Subject);
                sb.AppendFormat("TeamTask = {0}, ", ConvertNullForSQL(task.TeamTask));
                sb.AppendFormat("TotalWork = {0} ", ConvertNullForSQL(task.TotalWork));
                sb.Append("WHERE EntryID = ?");
                // This is bound last to match the WHERE marker. Null becomes an empty string, and
                // no UserID condition limits which rows with this EntryID are changed.
                cmd.Parameters.AddWithValue("@EntryID", task.EntryID ?? String.Empty);
                LogStep(sb.ToString());
                conn.Open();
                // CommandText is assigned only after every parameter is attached, so the markers
                // and the bound values line up.
                cmd.CommandText = sb.ToString();
                // As with contacts, nothing checks that a row was actually changed.
                cmd.ExecuteNonQuery();
                conn.Close();

            }
            catch (Exception e)
            {
                // The error is shown on the host and then rethrown unchanged; the finally block
                // still closes the connection.
                MessageBox.Show(e.Message, "UpdateTaskItem");
                throw;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
            // The UTC time is read after the update, separately from the LastModifiedGMT written
            // into the row.
            return DateTime.Now.ToUniversalTime();
        }
        /// <summary>
        /// Add a contact item to the user's database table
        /// </summary>
        ///
        /// <param name="contact" type="OfficeCalendarDataLibrary.ClsContact">
        ///     <para>
        /// ClsContact class that contains the contact data
        ///     </para>
        /// </param>
        public DateTime AddContactItem(ClsContact contact)
        {
            // Inserts a new contact row. The column list and the values that follow must match one
            // for one and in the same order. The ? parameters must also be added in that order,
            // because OLE DB binds them by position.
            OleDbConnection conn = new OleDbConnection(connString);

            try
            {
                OleDbCommand cmd = new OleDbCommand("", conn);
                // The column list starts with UserID and EntryID and ends with the two server
                // stamps. Its order is not the same as UpdateContactItem's SET list, so the values
                // below follow this list rather than the update.
                StringBuilder sb = new StringBuilder("INSERT INTO Tbl_Contact (");
                sb.Append("UserID, EntryID, Account, Anniversary, AssistantName, AssistantTelephoneNumber, BillingInformation, Birthday, Body, ");
                sb.Append("Business2TelephoneNumber, BusinessAddressStreet, BusinessAddressCity, BusinessAddressState, BusinessAddressCountry, ");
                sb.Append("BusinessAddressPostalCode, BusinessAddressPostOfficeBox, BusinessTelephoneNumber, BusinessFaxNumber, BusinessHomePage, ");
                sb.Append("CallbackTelephoneNumber, CarTelephoneNumber, Contacts, Categories, Children, Companies, CompanyName, CompanyMainTelephoneNumber, ");
                sb.Append("ComputerNetworkName, CreatedTime, CustomerID, Department, Email1Address, Email1AddressType, Email2Address, Email2AddressType, Email3Address, ");
                sb.Append("Email3AddressType, FileAs, FirstName, FullName, FTPSite, Gender, GovernmentIDNumber, Hobby, Home2TelephoneNumber, ");
                sb.Append("HomeAddressStreet, HomeAddressCity, HomeAddressState, HomeAddressCountry, HomeAddressPostalCode, HomeAddressPostOfficeBox, ");
                sb.Append("HomeTelephoneNumber, HomeFaxNumber, Importance, Initials, InternetFreeBusyAddress, ISDNNumber, JobTitle, Journal, LanguageName, ");
                sb.Append("LastName, LastModificationTime, MailingAddress, ManagerName, MiddleName, Mileage, MobileTelephoneNumber, NetMeetingAlias, ");
                sb.Append("NetMeetingServer, Nickname, OfficeLocation, OrganizationalIDNumber, OtherAddressStreet, OtherAddressCity, OtherAddressState, ");
                sb.Append("OtherAddressPostalCode, OtherAddressPostOfficeBox, OtherAddressCountry, OtherTelephoneNumber, OtherFaxNumber, PagerNumber, ");
                sb.Append("PersonalHomePage, PrimaryTelephonenumber, Profession, RadioTelephoneNumber, ReferredBy, SelectedMailingAddress, Sensitivity, Spouse, ");
                sb.Append("Subject, Suffix, TelexNumber, Title, TTYTDDTelephoneNumber, User1, User2, User3, User4, WebPage, LastModifiedGMT, RecordAddedGMT ) VALUES ( ");
                // UserID is written as an unquoted literal, so it takes no ? marker.
                sb.AppendFormat("{0}, ", ConvertNullForSQL(contact.UserID));
                // The shorter AppendTextParameter appends only "?, " and binds the value, with
                // null bound as an empty string. EntryID becomes the first bound parameter.
                AppendTextParameter(sb, cmd, contact.EntryID);
                AppendTextParameter(sb, cmd, contact.Account);
                // Anniversary and Birthday are invariant-culture # literals without a UTC
                // conversion. CreatedTime and LastModificationTime below are converted to UTC
                // first.
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(contact.Anniversary.ToString(CultureInfo.InvariantCulture)));
                AppendTextParameter(sb, cmd, contact.AssistantName);
                AppendTextParameter(sb, cmd, contact.AssistantTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.BillingInformation);
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(contact.Birthday.ToString(CultureInfo.InvariantCulture)));
                AppendTextParameter(sb, cmd, contact.Body);
                AppendTextParameter(sb, cmd, contact.Business2TelephoneNumber);
                AppendTextParameter(sb, cmd, contact.BusinessAddressStreet);
                AppendTextParameter(sb, cmd, contact.BusinessaddressCity);
                AppendTextParameter(sb, cmd, contact.BusinessAddressState);
                AppendTextParameter(sb, cmd, contact.BusinessAddressCountry);
                AppendTextParameter(sb, cmd, contact.BusinessAddressPostalCode);
                AppendTextParameter(sb, cmd, contact.BusinessAddressPostOfficeBox);
                AppendTextParameter(sb, cmd, contact.BusinessTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.BusinessFaxNumber);
                AppendTextParameter(sb, cmd, contact.BusinessHomePage);
                AppendTextParameter(sb, cmd, contact.CallbackTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.CarTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.Contacts);
                AppendTextParameter(sb, cmd, contact.Categories);
                AppendTextParameter(sb, cmd, contact.Children);
                AppendTextParameter(sb, cmd, contact.Companies);
                AppendTextParameter(sb, cmd, contact.CompanyName);
                AppendTextParameter(sb, cmd, contact.CompanyMainTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.ComputerNetWorkName);
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(contact.CreatedTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture)));
                AppendTextParameter(sb, cmd, contact.CustomerID);
                AppendTextParameter(sb, cmd, contact.Department);
                AppendTextParameter(sb, cmd, contact.Email1Address);
                AppendTextParameter(sb, cmd, contact.Email1AddressType);
                AppendTextParameter(sb, cmd, contact.Email2Address);
                AppendTextParameter(sb, cmd, contact.Email2AddressType);
                AppendTextParameter(sb, cmd, contact.Email3Address);
                AppendTextParameter(sb, cmd, contact.Email3AddressType);
                AppendTextParameter(sb, cmd, contact.FileAs);
                AppendTextParameter(sb, cmd, contact.FirstName);
                AppendTextParameter(sb, cmd, contact.FullName);
                // FtpSite fills the FTPSite column, which comes after FullName in the column list,
                // so these two lines follow that order.
                AppendTextParameter(sb, cmd, contact.FtpSite);
                // Gender is an unquoted literal and binds no parameter, like Importance, Journal,
                // SelectedMailingAddress and Sensitivity further down.
                sb.AppendFormat("{0}, ", ConvertNullForSQL(contact.Gender));
                AppendTextParameter(sb, cmd, contact.GovernmentIDNumber);
                AppendTextParameter(sb, cmd, contact.Hobby);
                AppendTextParameter(sb, cmd, contact.Home2TelephoneNumber);
                AppendTextParameter(sb, cmd, contact.HomeAddressStreet);
                AppendTextParameter(sb, cmd, contact.HomeAddressCity);
                AppendTextParameter(sb, cmd, contact.HomeAddressState);
                AppendTextParameter(sb, cmd, contact.HomeAddressCountry);
                AppendTextParameter(sb, cmd, contact.HomeAddressPostalCode);
                AppendTextParameter(sb, cmd, contact.HomeAddressPostOfficeBox);
                AppendTextParameter(sb, cmd, contact.HomeTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.HomeFaxNumber);
                sb.AppendFormat("{0}, ", ConvertNullForSQL(contact.Importance));
                AppendTextParameter(sb, cmd, contact.Initials);
                AppendTextParameter(sb, cmd, contact.InternetFreeBusyAddress);
                AppendTextParameter(sb, cmd, contact.IsdnNumber);
                AppendTextParameter(sb, cmd, contact.JobTitle);
                sb.AppendFormat("{0}, ", ConvertNullForSQL(contact.Journal));
                // The contact's Language property fills the LanguageName column.
                AppendTextParameter(sb, cmd, contact.Language);
                AppendTextParameter(sb, cmd, contact.Lastname);
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(contact.LastModificationTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture)));
                AppendTextParameter(sb, cmd, contact.MailingAddress);
                AppendTextParameter(sb, cmd, contact.ManagerName);
                AppendTextParameter(sb, cmd, contact.Middlename);
                AppendTextParameter(sb, cmd, contact.Mileage);
                AppendTextParameter(sb, cmd, contact.MobileTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.NetMeetingAlias);
                AppendTextParameter(sb, cmd, contact.NetMeetingServer);
                AppendTextParameter(sb, cmd, contact.NickName);
                AppendTextParameter(sb, cmd, contact.OfficeLocation);
                AppendTextParameter(sb, cmd, contact.OrganizationalIDNumber);
                AppendTextParameter(sb, cmd, contact.OtherAddressStreet);
                AppendTextParameter(sb, cmd, contact.OtherAddressCity);
                AppendTextParameter(sb, cmd, contact.OtherAddressState);
                AppendTextParameter(sb, cmd, contact.OtherAddressPostalCode);
                AppendTextParameter(sb, cmd, contact.OtherAddressPostOfficeBox);
                AppendTextParameter(sb, cmd, contact.OtherAddressCountry);
                AppendTextParameter(sb, cmd, contact.OtherTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.OtherFaxNumber);
                AppendTextParameter(sb, cmd, contact.PagerNumber);
                AppendTextParameter(sb, cmd, contact.PersonalHomePage);
                AppendTextParameter(sb, cmd, contact.PrimaryTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.Profession);
                AppendTextParameter(sb, cmd, contact.RadioTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.ReferredBy);
                sb.AppendFormat("{0}, ", ConvertNullForSQL(contact.SelectedMailingAddress));
                sb.AppendFormat("{0}, ", ConvertNullForSQL(contact.Sensitivity));
                AppendTextParameter(sb, cmd, contact.Spouse);
                AppendTextParameter(sb, cmd, contact.Subject);
                AppendTextParameter(sb, cmd, contact.Suffix);
                AppendTextParameter(sb, cmd, contact.TelexNumber);
                AppendTextParameter(sb, cmd, contact.Title);
                AppendTextParameter(sb, cmd, contact.TTYTDDTelephoneNumber);
                AppendTextParameter(sb, cmd, contact.User1);
                AppendTextParameter(sb, cmd, contact.User2);
                AppendTextParameter(sb, cmd, contact.User3);
                AppendTextParameter(sb, cmd, contact.User4);
                AppendTextParameter(sb, cmd, contact.WebPage);
                // LastModifiedGMT and RecordAddedGMT each read the UTC clock separately and are
                // formatted to whole seconds. They are normally equal but can differ by a second
                // at a boundary. The second value closes the VALUES list with ")".
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("#{0}#) ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                // The log shows the ? markers, not the contact's values.
                LogStep(sb.ToString());
                conn.Open();
                cmd.CommandText = sb.ToString();
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception e)
            {
                // The error is shown on the host and then rethrown, so the insert's failure
                // reaches the caller.
                MessageBox.Show(e.Message, "AddUserContactItem");
                throw;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            // The UTC time is read after the insert and is separate from the stamps stored in the
            // row.
            return DateTime.Now.ToUniversalTime();
        }

    }

}
