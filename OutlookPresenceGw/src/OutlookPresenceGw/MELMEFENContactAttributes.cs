using FenriTra;

namespace OutlookPresenceGw
{
	/// <summary>
	/// Member order fixes the numeric values, starting at zero; reordering changes what stored or
	/// passed numbers mean.
	/// </summary>
	public enum MELMEFENContactAttributesType : int
	{
		ContactID,
		Jid,
		CommunicationCapabilities,
		FirstName,
		LastName,
		Address,
		City,
		PostalCode,
		WorkPhone,
		CompanyName,
		Department,
		Location,
		Title,
		PersonalPhone,
		MobilePhone,
		WorkExt,
		Country,
		DisplayName,
		Email,
		IMAddress,
		WebAddress,
		ConfID,
		/// <summary>
		/// Text form of the presence state; the struct field for it is named _strPresenceStatus,
		/// not strPresenceState.
		/// </summary>
		strPresenceState,
		PresenceState,
		ContactUri
	}

	/// <summary>
	/// A value type, so assignment copies every field; edits to a copy never reach the original
	/// record.
	/// </summary>
	public struct MELMEFENContactAttributes
	{
		/// <summary>
		/// Held as long here, while the other identifiers are strings.
		/// </summary>
		public long _ContactID;						// Contact ID
		/// <summary>
		/// Integer value, so no string conversion is needed when reading or comparing capabilities.
		/// </summary>
		public int _CommunicationCapabilities;		// Communication capabilities of the contact
		public string _Jid;							// Jid of the contact
		public string _FirstName;					// First name of the contact
		public string _LastName;					// Last name of the contact
		public string _Address;						// Address of the contact
		public string _City;						// City that the contact lives in
		public string _PostalCode;					// Postal code that the contact lives in
		public string _WorkPhone;					// Work phone number of the contact
		public string _CompanyName;					// Company name that the contact belongs to
		public string _Department;					// Department in the company that the contact belongs to
		public string _Title;						// Title of the contact in the company
		public string _Location;					// Location the contact (office, campus, etc.)
		public string _PersonalPhone;				// Personal phone number of the contact
		public string _MobilePhone;					// Cell phone number of the contact
		public string _WorkExt;						// Work phone extension number
		public string _Country;						// Country that the contact lives in
		public string _DisplayName;					// Display name of the contact
		public string _Email;						// Email address of the contact 
		public string _IMAddress;					// Instant message address of the contact 
		public string _WebAddress;					// Web address of the contact 
		/// <summary>
		/// Conference identifier, matching the ConfID attribute kind.
		/// </summary>
		public string _ConfID;
		public string	_strPresenceStatus;
		/// <summary>
		/// Typed presence state; the matching text form is kept in _strPresenceStatus.
		/// </summary>
		public ContactAvailability _PresenceState;	// Presence state of the contact
		public string _ContactUri;					// Contact uri
	}
}
