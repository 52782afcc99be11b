/*
 * Event data that lists which kinds of contact information changed. By default it reports a fixed
 * list of presence-related types; the property returns that list or replaces it.
 */
using System.Runtime.InteropServices;

using FenriTra;

namespace OutlookPresenceGw
{
    [ComVisible(true)]
    public class MELMEFENContactInformationChangedEventData : ContactInformationChangedEventData, IContactInformationChangedEventData
    {

        /// <summary>
        /// The public field and the property share this one array, and arrays are reference types,
        /// so a caller that changes elements of the returned array changes what later reads see.
        /// </summary>
        public ContactInformationType[] ctype = {   ContactInformationType.ucPresenceAvailability,
                                                    ContactInformationType.ucPresenceActivityId,
                                                    ContactInformationType.ucPresenceActivity,
                                                    ContactInformationType.ucPresenceDisplayName,
                                                    ContactInformationType.ucPresenceEmailAddresses,
                                                    ContactInformationType.ucPresenceCapabilities,
                                                    ContactInformationType.ucPresenceWorkPhoneNumber,
                                                    ContactInformationType.ucPresenceCellPhoneNumber,
                                                    ContactInformationType.ucPresenceInstantMessageAddresses,
                                                    ContactInformationType.ucPresenceCapabilityDetails,
                                                    ContactInformationType.ucPresencePrimaryEmailAddress,
                                                    ContactInformationType.ucPresenceWorkPhoneNumber,
                                                    ContactInformationType.ucPresenceCellPhoneNumber,
                                                    ContactInformationType.ucPresenceFirstName,
                                                    ContactInformationType.ucPresenceLastName,
                                                    ContactInformationType.ucPresenceHomePageUrl,
                                                    ContactInformationType.ucPresenceContactEndpoints,
                                                    ContactInformationType.ucPresenceTitle,
                                                    ContactInformationType.ucPresenceCompany
                                                };

        /// <summary>
        /// Needs no setup, because the field initializer already supplies the default list.
        /// </summary>
        public MELMEFENContactInformationChangedEventData()
        {
        }

        public ContactInformationType[] ChangedContactInformation 
        {
            get { return ctype; }
            // Accepts null as well, after which the getter returns null.
            set{ ctype = value;}
        }
    }
}
