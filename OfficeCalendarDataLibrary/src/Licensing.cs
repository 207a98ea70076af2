/*
 * Defines the exceptions thrown when a license code fails. A serializable base type carries the
 * offending code, and four subclasses cover an exceeded user limit, an invalid code, a tampered
 * code and an expired code. Each subclass chains its constructors to the base: a custom message, a
 * message with an inner exception, a parameterless form with a fixed support message, and a
 * protected serialization constructor. Handlers can catch the base for any licensing failure, or a
 * subclass for one case.
 */
using System;
using System.Data.SqlClient;
using System.Security.Cryptography; 
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary; 

namespace OfficeCalendarDataLibrary
{
	#region LicenseException Definitions

	/// <summary>
	/// Root of the licensing errors, so catching it also catches every subclass below. It has no
	/// parameterless constructor, so each subclass must pass a message up.
	/// </summary>
	[Serializable()] 
	public class LicensingException : System.ApplicationException 
	{
		/// <summary>
		/// Starts as an empty string rather than null, so reading LicenseCode on an exception
		/// nobody filled in yields "".
		/// </summary>
		private string licenseCode = ""; 
		public LicensingException(string ErrorText) : base (ErrorText) {}
		public LicensingException(string ErrorText, Exception InnerE) : base (ErrorText, InnerE) {}

		/// <summary>
		/// None of the constructors take the code, so the thrower must assign it after
		/// construction.
		/// </summary>
		public string LicenseCode
		{
			get { return licenseCode; }
			set { licenseCode = value; }
		} 

		/// <summary>
		/// Lets a serialization formatter rebuild the exception from stored data; each subclass
		/// chains its own protected constructor to this one.
		/// </summary>
		protected LicensingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			licenseCode = info.GetString("LicenseCode");
		} 

		/// <summary>
		/// Stores the code with the exception, so that it crosses the remoting channel.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("LicenseCode", licenseCode);
		}
	}

	/// <summary>
	/// Carries both counts so a handler can show how far over the limit the database is, for
	/// example RegisteredUserCount 12 against LicensedUserCount 10.
	/// </summary>
	[Serializable()] 
	public class UserLimitExceededLicensingException : LicensingException
	{
		/// <summary>
		/// Both counts start at 0 and stay there unless the thrower sets them.
		/// </summary>
		private int registeredUserCount = 0; 
		private int licensedUserCount = 0; 

		/// <summary>
		/// Supplies the standard support message, but leaves both counts at 0 until they are
		/// assigned.
		/// </summary>
		public UserLimitExceededLicensingException() : base("The current license code does not support the number of users in your database. Please contact product support") {} 
		public UserLimitExceededLicensingException(string ErrorText) : base (ErrorText) {}
		public UserLimitExceededLicensingException(string ErrorText, Exception InnerE) : base (ErrorText, InnerE) {}

		public int RegisteredUserCount
		{
			get { return registeredUserCount; }
			set { registeredUserCount = value; }
		} 

		public int LicensedUserCount
		{
			get { return licensedUserCount; }
			set { licensedUserCount = value; }
		} 

		protected UserLimitExceededLicensingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	/// <summary>
	/// Like the two classes after it, it adds no state of its own and only picks the message passed
	/// to the base.
	/// </summary>
	[Serializable()] 
	public class InvalidCodeLicensingException : LicensingException
	{
		public InvalidCodeLicensingException(string ErrorText) : base (ErrorText) {}
		public InvalidCodeLicensingException() : base ("The code you entered is not valid for this installation of OfficeCalendar. Please contact product support.") {}
		public InvalidCodeLicensingException(string ErrorText, Exception InnerE) : base (ErrorText, InnerE) {}
		protected InvalidCodeLicensingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	[Serializable()] 
	public class TamperedCodeLicensingException : LicensingException
	{
		public TamperedCodeLicensingException(string ErrorText) : base (ErrorText) {}
		public TamperedCodeLicensingException(string ErrorText, Exception InnerE) : base (ErrorText, InnerE) {}
		public TamperedCodeLicensingException() : base("The license code appears to have been tampered with. Please contact product support") {}
		protected TamperedCodeLicensingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	[Serializable()] 
	public class ExpiredCodeLicensingException : LicensingException
	{
		public ExpiredCodeLicensingException(string ErrorText) : base (ErrorText) {}
		/// <summary>
		/// The message speaks of an expiry date earlier than today, but the date comparison is made
		/// by whoever throws; this class holds no dates.
		/// </summary>
		public ExpiredCodeLicensingException() : base ("The demonstration code you entered has an expiration date prior to the current date. Please contact product support.") {}
		public ExpiredCodeLicensingException(string ErrorText, Exception InnerE) : base (ErrorText, InnerE) {}
		protected ExpiredCodeLicensingException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {}
	}

	#endregion
}
