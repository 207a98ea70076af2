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
            OleDbConnection conn = new OleDbConnection(connString);

            try
            {
                StringBuilder sb = new StringBuilder("UPDATE Tbl_Contact SET ");
                sb.AppendFormat("Account = '{0}', ", ConvertNullForSQL(contact.Account));
                sb.AppendFormat("AssistantName = '{0}', ", ConvertNullForSQL(contact.AssistantName));
                sb.AppendFormat("AssistantTelephoneNumber = '{0}', ", ConvertNullForSQL(contact.AssistantTelephoneNumber));
                sb.AppendFormat("BillingInformation = '{0}', ", ConvertNullForSQL(contact.BillingInformation));
                sb.AppendFormat("Body = '{0}', ", ConvertNullForSQL(contact.Body));
                sb.AppendFormat("Business2TelephoneNumber = '{0}', ", ConvertNullForSQL(contact.Business2TelephoneNumber));
                sb.AppendFormat("BusinessAddressCity = '{0}', ", ConvertNullForSQL(contact.BusinessaddressCity));
                sb.AppendFormat("BusinessAddressCountry = '{0}', ", ConvertNullForSQL(contact.BusinessAddressCountry));
                sb.AppendFormat("BusinessAddressPostalCode = '{0}', ", ConvertNullForSQL(contact.BusinessAddressPostalCode));
                sb.AppendFormat("BusinessAddressPostOfficeBox = '{0}', ", ConvertNullForSQL(contact.BusinessAddressPostOfficeBox));
                sb.AppendFormat("BusinessAddressState = '{0}', ", ConvertNullForSQL(contact.BusinessAddressState));
                sb.AppendFormat("BusinessAddressStreet = '{0}', ", ConvertNullForSQL(contact.BusinessAddressStreet));
                sb.AppendFormat("BusinessFaxNumber = '{0}', ", ConvertNullForSQL(contact.BusinessFaxNumber));
                sb.AppendFormat("BusinessHomePage = '{0}', ", ConvertNullForSQL(contact.BusinessHomePage));
                sb.AppendFormat("BusinessTelephoneNumber = '{0}', ", ConvertNullForSQL(contact.BusinessTelephoneNumber));
                sb.AppendFormat("CallbackTelephoneNumber = '{0}', ", ConvertNullForSQL(contact.CallbackTelephoneNumber));
                sb.AppendFormat("CarTelephoneNumber = '{0}',", ConvertNullForSQL(contact.CarTelephoneNumber));
                sb.AppendFormat("Contacts = '{0}',", ConvertNullForSQL(contact.Contacts));
                sb.AppendFormat("Categories = '{0}',", ConvertNullForSQL(contact.Categories));
                sb.AppendFormat("Children = '{0}',", ConvertNullForSQL(contact.Children));
                sb.AppendFormat("Companies = '{0}',", ConvertNullForSQL(contact.Companies));
                sb.AppendFormat("CompanyMainTelephoneNumber = '{0}',", ConvertNullForSQL(contact.CompanyMainTelephoneNumber));
                sb.AppendFormat("CompanyName = '{0}',", ConvertNullForSQL(contact.CompanyName));
                sb.AppendFormat("ComputerNetworkName = '{0}',", ConvertNullForSQL(contact.ComputerNetWorkName));
                sb.AppendFormat("CustomerID = '{0}',", ConvertNullForSQL(contact.CustomerID));
                sb.AppendFormat("Department = '{0}',", ConvertNullForSQL(contact.Department));
                sb.AppendFormat("Email1Address = '{0}',", ConvertNullForSQL(contact.Email1Address));
                sb.AppendFormat("Email1AddressType = '{0}',", ConvertNullForSQL(contact.Email1AddressType));
                sb.AppendFormat("Email2Address = '{0}',", ConvertNullForSQL(contact.Email2Address));
                sb.AppendFormat("Email2AddressType = '{0}',", ConvertNullForSQL(contact.Email2AddressType));
                sb.AppendFormat("Email3Address = '{0}',", ConvertNullForSQL(contact.Email3Address));
                sb.AppendFormat("Email3AddressType = '{0}',", ConvertNullForSQL(contact.Email3AddressType));
                sb.AppendFormat("FileAs = '{0}',", ConvertNullForSQL(contact.FileAs));
                sb.AppendFormat("FirstName = '{0}',", ConvertNullForSQL(contact.FirstName));
                sb.AppendFormat("FtpSite = '{0}',", ConvertNullForSQL(contact.FtpSite));
                sb.AppendFormat("FullName = '{0}',", ConvertNullForSQL(contact.FullName));
                sb.AppendFormat("Gender = {0},", ConvertNullForSQL((object)contact.Gender));
                sb.AppendFormat("GovernmentIDNumber = '{0}',", ConvertNullForSQL(contact.GovernmentIDNumber));
                sb.AppendFormat("Hobby = '{0}',", ConvertNullForSQL(contact.Hobby));
                sb.AppendFormat("Home2TelephoneNumber = '{0}',", ConvertNullForSQL(contact.Home2TelephoneNumber));
                sb.AppendFormat("HomeAddressCity = '{0}',", ConvertNullForSQL(contact.HomeAddressCity));
                sb.AppendFormat("HomeAddressCountry = '{0}',", ConvertNullForSQL(contact.HomeAddressCountry));
                sb.AppendFormat("HomeAddressPostalCode = '{0}',", ConvertNullForSQL(contact.HomeAddressPostalCode));
                sb.AppendFormat("HomeAddressPostOfficeBox = '{0}',", ConvertNullForSQL(contact.HomeAddressPostOfficeBox));
                sb.AppendFormat("HomeAddressState = '{0}',", ConvertNullForSQL(contact.HomeAddressState));
                sb.AppendFormat("HomeAddressStreet = '{0}',", ConvertNullForSQL(contact.HomeAddressStreet));
                sb.AppendFormat("HomeFaxNumber = '{0}',", ConvertNullForSQL(contact.HomeFaxNumber));
                sb.AppendFormat("HomeTelephoneNumber = '{0}',", ConvertNullForSQL(contact.HomeTelephoneNumber));
                sb.AppendFormat("Importance = {0},", ConvertNullForSQL((object)contact.Importance));
                sb.AppendFormat("Initials = '{0}',", ConvertNullForSQL(contact.Initials));
                sb.AppendFormat("InternetFreeBusyAddress = '{0}',", ConvertNullForSQL(contact.InternetFreeBusyAddress));
                sb.AppendFormat("IsdnNumber = '{0}',", ConvertNullForSQL(contact.IsdnNumber));
                sb.AppendFormat("JobTitle = '{0}',", ConvertNullForSQL(contact.JobTitle));
                sb.AppendFormat("Journal = {0},", ConvertNullForSQL((object)contact.Journal));
                sb.AppendFormat("LanguageName = '{0}',", ConvertNullForSQL(contact.Language));
                sb.AppendFormat("LastModificationTime = #{0}#,", ConvertNullForSQL(contact.LastModificationTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("Lastname = '{0}',", ConvertNullForSQL(contact.Lastname));
                sb.AppendFormat("MailingAddress = '{0}',", ConvertNullForSQL(contact.MailingAddress));
                sb.AppendFormat("ManagerName = '{0}',", ConvertNullForSQL(contact.ManagerName));
                sb.AppendFormat("MiddleName = '{0}',", ConvertNullForSQL(contact.Middlename));
                sb.AppendFormat("Mileage = '{0}',", ConvertNullForSQL(contact.Mileage));
                sb.AppendFormat("MobileTelephoneNumber = '{0}',", ConvertNullForSQL(contact.MobileTelephoneNumber));
                sb.AppendFormat("NetMeetingAlias = '{0}',", ConvertNullForSQL(contact.NetMeetingAlias));
                sb.AppendFormat("NetMeetingServer = '{0}',", ConvertNullForSQL(contact.NetMeetingServer));
                sb.AppendFormat("NickName = '{0}',", ConvertNullForSQL(contact.NickName));
                sb.AppendFormat("OfficeLocation = '{0}',", ConvertNullForSQL(contact.OfficeLocation));
                sb.AppendFormat("OrganizationalIDNumber = '{0}',", ConvertNullForSQL(contact.OrganizationalIDNumber));
                sb.AppendFormat("OtherAddressCity = '{0}',", ConvertNullForSQL(contact.OtherAddressCity));
                sb.AppendFormat("OtherAddressCountry = '{0}',", ConvertNullForSQL(contact.OtherAddressCountry));
                sb.AppendFormat("OtherAddressPostalCode = '{0}',", ConvertNullForSQL(contact.OtherAddressPostalCode));
                sb.AppendFormat("OtherAddressPostOfficeBox = '{0}',", ConvertNullForSQL(contact.OtherAddressPostOfficeBox));
                sb.AppendFormat("OtherAddressState = '{0}',", ConvertNullForSQL(contact.OtherAddressState));
                sb.AppendFormat("OtherAddressStreet = '{0}',", ConvertNullForSQL(contact.OtherAddressStreet));
                sb.AppendFormat("OtherFaxNumber = '{0}',", ConvertNullForSQL(contact.OtherFaxNumber));
                sb.AppendFormat("OtherTelephoneNumber = '{0}',", ConvertNullForSQL(contact.OtherTelephoneNumber));
                sb.AppendFormat("PagerNumber = '{0}',", ConvertNullForSQL(contact.PagerNumber));
                sb.AppendFormat("PersonalHomePage = '{0}',", ConvertNullForSQL(contact.PersonalHomePage));
                sb.AppendFormat("PrimaryTelephoneNumber = '{0}',", ConvertNullForSQL(contact.PrimaryTelephoneNumber));
                sb.AppendFormat("Profession = '{0}',", ConvertNullForSQL(contact.Profession));
                sb.AppendFormat("RadioTelephoneNumber = '{0}',", ConvertNullForSQL(contact.RadioTelephoneNumber));
                sb.AppendFormat("ReferredBy = '{0}',", ConvertNullForSQL(contact.ReferredBy));
                sb.AppendFormat("SelectedMailingAddress = {0},", ConvertNullForSQL((object)contact.SelectedMailingAddress));
                sb.AppendFormat("Sensitivity = {0},", ConvertNullForSQL((object)contact.Sensitivity));
                sb.AppendFormat("Spouse = '{0}',", ConvertNullForSQL(contact.Spouse));
                sb.AppendFormat("Subject = '{0}',", ConvertNullForSQL(contact.Subject));
                sb.AppendFormat("Suffix = '{0}',", ConvertNullForSQL(contact.Suffix));
                sb.AppendFormat("TelexNumber = '{0}',", ConvertNullForSQL(contact.TelexNumber));
                sb.AppendFormat("Title = '{0}',", ConvertNullForSQL(contact.Title));
                sb.AppendFormat("TTYTDDTelephoneNumber = '{0}',", ConvertNullForSQL(contact.TTYTDDTelephoneNumber));
                sb.AppendFormat("User1 = '{0}',", ConvertNullForSQL(contact.User1));
                sb.AppendFormat("User2 = '{0}',", ConvertNullForSQL(contact.User2));
                sb.AppendFormat("User3 = '{0}',", ConvertNullForSQL(contact.User3));
                sb.AppendFormat("User4 = '{0}',", ConvertNullForSQL(contact.User4));
                sb.AppendFormat("WebPage = '{0}',", ConvertNullForSQL(contact.WebPage));
                sb.AppendFormat("LastModifiedGMT = #{0}# ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("WHERE EntryID = '{0}'", ConvertNullForSQL(contact.EntryID));
                LogStep(sb.ToString());
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(sb.ToString(), conn);
                cmd.ExecuteNonQuery();
                conn.Close();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "UpdateContactItem");
                throw;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }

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
            OleDbConnection conn = new OleDbConnection(connString);

            try
            {
                StringBuilder sb = new StringBuilder("UPDATE Tbl_Task SET ");
                sb.AppendFormat("ActualWork = {0}, ", ConvertNullForSQL((object)task.ActualWork));
                sb.AppendFormat("BillingInformation = '{0}', ", ConvertNullForSQL(task.BillingInformation));
                sb.AppendFormat("Body = '{0}', ", ConvertNullForSQL(task.Body));
                sb.AppendFormat("Categories = '{0}', ", ConvertNullForSQL(task.Categories));
                sb.AppendFormat("Companies = '{0}', ", ConvertNullForSQL(task.Companies));
                sb.AppendFormat("Complete = {0}, ", ConvertNullForSQL((object)task.Complete));
                sb.AppendFormat("ContactsName = '{0}', ", ConvertNullForSQL(task.ContactsName));
                sb.AppendFormat("DateCompleted = #{0}#, ", ConvertNullForSQL(task.DateCompleted.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("DueDate = #{0}#, ", ConvertNullForSQL(task.Duedate.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("Importance = {0}, ", ConvertNullForSQL((object)task.Importance));
                sb.AppendFormat("LastModifiedGMT = #{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("Mileage = '{0}', ", ConvertNullForSQL(task.Mileage));
                sb.AppendFormat("Owner = '{0}', ", ConvertNullForSQL(task.Owner));
                sb.AppendFormat("PercentComplete = {0}, ", ConvertNullForSQL((object)task.PercentComplete));
                sb.AppendFormat("Priority = '{0}', ", ConvertNullForSQL(task.Priority));
                sb.AppendFormat("Sensitivity = {0}, ", ConvertNullForSQL((object)task.Sensitivity));
                sb.AppendFormat("StartDate = #{0}#, ", ConvertNullForSQL(task.StartDate.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("Status = {0}, ", ConvertNullForSQL((object)task.Status));
                sb.AppendFormat("Subject = '{0}', ", ConvertNullForSQL(task.Subject));
                sb.AppendFormat("TeamTask = {0}, ", ConvertNullForSQL((object)task.TeamTask));
                sb.AppendFormat("TotalWork = {0} ", ConvertNullForSQL((object)task.TotalWork));
                sb.AppendFormat("WHERE EntryID = '{0}'", ConvertNullForSQL(task.EntryID));
                LogStep(sb.ToString());
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(sb.ToString(), conn);
                cmd.ExecuteNonQuery();
                conn.Close();

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "UpdateTaskItem");
                throw;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }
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
            OleDbConnection conn = new OleDbConnection(connString);

            try
            {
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
                sb.AppendFormat("{0}, ", ConvertNullForSQL((object)contact.UserID));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.EntryID));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Account));
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(contact.Anniversary.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.AssistantName));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.AssistantTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BillingInformation));
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(contact.Birthday.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Body));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Business2TelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BusinessAddressStreet));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BusinessaddressCity));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BusinessAddressState));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BusinessAddressCountry));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BusinessAddressPostalCode));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BusinessAddressPostOfficeBox));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BusinessTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BusinessFaxNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.BusinessHomePage));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.CallbackTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.CarTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Contacts));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Categories));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Children));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Companies));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.CompanyName));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.CompanyMainTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.ComputerNetWorkName));
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(contact.CreatedTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.CustomerID));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Department));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Email1Address));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Email1AddressType));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Email2Address));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Email2AddressType));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Email3Address));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Email3AddressType));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.FileAs));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.FirstName));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.FullName));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.FtpSite));
                sb.AppendFormat("{0}, ", ConvertNullForSQL((object)contact.Gender));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.GovernmentIDNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Hobby));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Home2TelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.HomeAddressStreet));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.HomeAddressCity));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.HomeAddressState));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.HomeAddressCountry));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.HomeAddressPostalCode));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.HomeAddressPostOfficeBox));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.HomeTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.HomeFaxNumber));
                sb.AppendFormat("{0}, ", ConvertNullForSQL((object)contact.Importance));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Initials));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.InternetFreeBusyAddress));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.IsdnNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.JobTitle));
                sb.AppendFormat("{0}, ", ConvertNullForSQL((object)contact.Journal));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Language));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Lastname));
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(contact.LastModificationTime.ToUniversalTime().ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.MailingAddress));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.ManagerName));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Middlename));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Mileage));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.MobileTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.NetMeetingAlias));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.NetMeetingServer));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.NickName));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OfficeLocation));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OrganizationalIDNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OtherAddressStreet));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OtherAddressCity));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OtherAddressState));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OtherAddressPostalCode));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OtherAddressPostOfficeBox));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OtherAddressCountry));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OtherTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.OtherFaxNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.PagerNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.PersonalHomePage));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.PrimaryTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Profession));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.RadioTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.ReferredBy));
                sb.AppendFormat("{0}, ", ConvertNullForSQL((object)contact.SelectedMailingAddress));
                sb.AppendFormat("{0}, ", ConvertNullForSQL((object)contact.Sensitivity));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Spouse));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Subject));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Suffix));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.TelexNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.Title));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.TTYTDDTelephoneNumber));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.User1));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.User2));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.User3));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.User4));
                sb.AppendFormat("'{0}', ", ConvertNullForSQL(contact.WebPage));
                sb.AppendFormat("#{0}#, ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                sb.AppendFormat("#{0}#) ", ConvertNullForSQL(DateTime.UtcNow.ToString(CultureInfo.InvariantCulture)));
                LogStep(sb.ToString());
                conn.Open();
                OleDbCommand cmd = new OleDbCommand(sb.ToString(), conn);
                cmd.ExecuteNonQuery();
                conn.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "AddUserContactItem");
                throw;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            return DateTime.Now.ToUniversalTime();
        }

    }

}
