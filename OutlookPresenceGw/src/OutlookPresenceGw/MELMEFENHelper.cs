/*
 * Static conversions between a presence gateway's codes and the ContactAvailability,
 * ContactCapabilities, LyncClientCapabilityTypes and capability-object types, plus one registry
 * writer. The availability methods translate between names, enum values and integer status codes.
 * They fall back to ucAvailabilityNone or "UnKnown" when nothing matches. The capability methods
 * read an integer bitmask laid out by CommunicationCapabilities, and all of them test bits through
 * checkBitNums. The dictionary method fills a contact attribute object, with fallbacks between
 * fields. The registry method writes IM provider values under the current user's hive; no other
 * state is shared.
 */
using FenriTra;
using OutlookPresenceGw;
using System;
using System.Collections.Generic;

namespace OutlookPresenceGw
{
    /// <summary>
    /// This is a helper file. It has a bunch of utility methods to convert this to that.
    /// Makes life simpler during mapping.
    /// </summary>
    public class MELMEFENHelper
    {
        /// <summary>
        /// Each member is a distinct single bit, so several can be combined in one int mask; for
        /// example 0x05 means IM plus voice call.
        /// </summary>
        public enum CommunicationCapabilities
        {
            CapIM = 0x00000001,
            CapFileTransfer = 0x00000002,
            CapVoiceCall = 0x00000004,
            CapVideoCall = 0x00000008,
            CapSMS = 0x00000010,
            CapWebCollab = 0x00000020,
            CapGroupChat = 0x00000040,
            CapContacts = 0x00000080,
        };
        /// <summary>
        /// Matches exact, case-sensitive names, and "Available" is an alias of "Free". Any other
        /// string, including "unknown" in another case or null, keeps the ucAvailabilityNone
        /// default.
        /// </summary>
        public static ContactAvailability convertStringTo_ContactAvailability (string _value)
        {
            ContactAvailability eRet = ContactAvailability.ucAvailabilityNone;
            switch (_value)
            {
                // Both names are listed even though the default already gives ucAvailabilityNone,
                // so they are recognized explicitly.
                case "None":
                case "UnKnown":
                    eRet = ContactAvailability.ucAvailabilityNone;
                    break;
                case "Available":
                case "Free":
                    eRet = ContactAvailability.ucAvailabilityFree;
                    break;
                case "FreeIdle":
                    eRet = ContactAvailability.ucAvailabilityFreeIdle;
                    break;
                case "Busy":
                    eRet = ContactAvailability.ucAvailabilityBusy;
                    break;
                case "BusyIdle":
                    eRet = ContactAvailability.ucAvailabilityBusyIdle;
                    break;
                case "DoNotDisturb":
                    eRet = ContactAvailability.ucAvailabilityDoNotDisturb;
                    break;
                case "TempAway":
                    eRet = ContactAvailability.ucAvailabilityTemporarilyAway;
                    break;
                case "Away":
                    eRet = ContactAvailability.ucAvailabilityAway;
                    break;
                case "Offline":
                    eRet = ContactAvailability.ucAvailabilityOffline;
                    break;
            }
            return eRet;
        }

        /// <summary>
        /// Reverse of convertStringTo_ContactAvailability, but aliases collapse: "Available" parses
        /// to ucAvailabilityFree and comes back as "Free". Enum values not listed here give
        /// "UnKnown".
        /// </summary>
        public static string convertContactAvailability_toString (ContactAvailability _value)
        {
            string strRet = "UnKnown";
            switch (_value)
            {
                case ContactAvailability.ucAvailabilityNone:
                    strRet = "UnKnown";
                    break;
                case ContactAvailability.ucAvailabilityFree:
                    strRet = "Free";
                    break;
                case ContactAvailability.ucAvailabilityFreeIdle:
                    strRet = "FreeIdle";
                    break;
                case ContactAvailability.ucAvailabilityBusy:
                    strRet = "Busy";
                    break;
                case ContactAvailability.ucAvailabilityBusyIdle:
                    strRet = "BusyIdle";
                    break;
                case ContactAvailability.ucAvailabilityDoNotDisturb:
                    strRet = "DoNotDisturb";
                    break;
                case ContactAvailability.ucAvailabilityTemporarilyAway:
                    strRet = "TempAway";
                    break;
                case ContactAvailability.ucAvailabilityAway:
                    strRet = "Away";
                    break;
                case ContactAvailability.ucAvailabilityOffline:
                    strRet = "Offline";
                    break;
            }
            return strRet;
        }

        /// <summary>
        /// Accepts a code from either TelriRia.PresenceState or ContactAvailability cast to int.
        /// Several gateway states share one result: Chatty, Busy, BusyInCall and BusyInMeeting all
        /// give ucAvailabilityBusy. An unmatched code gives ucAvailabilityNone.
        /// </summary>
        public static ContactAvailability MELMEFENStatusTo_MSFT_PresenceStatus(int statusCode)
        {
            ContactAvailability eRet = ContactAvailability.ucAvailabilityNone;
            switch (statusCode)
            {
                // Case labels mix numbers from both enums, and a switch needs every label to be a
                // distinct constant. A new label whose number already appears for the other enum
                // is therefore rejected.
                case (int)TelriRia.PresenceState.Offline:
                case (int)ContactAvailability.ucAvailabilityOffline:
                    eRet = ContactAvailability.ucAvailabilityOffline;
                    break;
                case (int)TelriRia.PresenceState.Online:
                case (int)ContactAvailability.ucAvailabilityFree:
                    eRet = ContactAvailability.ucAvailabilityFree;
                    break;
                case (int)ContactAvailability.ucAvailabilityFreeIdle:
                    eRet = ContactAvailability.ucAvailabilityFreeIdle;
                    break;
                case (int)TelriRia.PresenceState.Chatty:
                case (int)ContactAvailability.ucAvailabilityBusy:
                    eRet = ContactAvailability.ucAvailabilityBusy;
                    break;
                case (int)ContactAvailability.ucAvailabilityBusyIdle:
                    eRet = ContactAvailability.ucAvailabilityBusyIdle;
                    break;
                // Away and ExtendedAway are not told apart; both become ucAvailabilityAway.
                case (int)TelriRia.PresenceState.Away:
                case (int)TelriRia.PresenceState.ExtendedAway:
                case (int)ContactAvailability.ucAvailabilityAway:
                    eRet = ContactAvailability.ucAvailabilityAway;
                    break;
                case (int)ContactAvailability.ucAvailabilityTemporarilyAway:
                    eRet = ContactAvailability.ucAvailabilityTemporarilyAway;
                    break;
                case (int)TelriRia.PresenceState.Busy:
                case (int)TelriRia.PresenceState.BusyInCall:
                case (int)TelriRia.PresenceState.BusyInMeeting:
                    eRet = ContactAvailability.ucAvailabilityBusy;
                    break;
            }
            return eRet;
        }
        /// <summary>
        /// Keys are matched case-sensitively, note "Displayname" and "address", and a missing key
        /// leaves the field empty. Several fields then fall back on one another in a fixed order.
        /// </summary>
        public static MELMEFENContactAttributes getContactPropertiesFromDictionary(Dictionary<string, string> props)
        {
            MELMEFENContactAttributes eleProps = new MELMEFENContactAttributes();
            eleProps._DisplayName = props.ContainsKey("Displayname") ? props["Displayname"] : String.Empty;
            eleProps._Email = props.ContainsKey("Email") ? props["Email"] : String.Empty;
            eleProps._FirstName = props.ContainsKey("FirstName") ? props["FirstName"] : String.Empty;
            eleProps._IMAddress = props.ContainsKey("Jid") ? props["Jid"].ToLower().Replace("sip:", String.Empty) : String.Empty;
            eleProps._ContactUri = props.ContainsKey("Email") ? props["Email"].ToLower().Replace("sip:", String.Empty) : String.Empty;
            eleProps._Jid = props.ContainsKey("Jid") ? props["Jid"] : String.Empty;
            // A Jid key present with an empty value also falls through to the lowercased "Uri"
            // entry.
            if (eleProps._Jid == String.Empty)
            {
                eleProps._Jid = (props.ContainsKey("Uri")) ? props["Uri"].ToLower().Replace("sip:", String.Empty) : String.Empty;
            }
            // _Jid must be settled before it overrides _IMAddress. Whenever _Jid is non-empty, the
            // value set from Jid above is replaced by _Jid as stored.
            if (eleProps._Jid != String.Empty)
            {
                eleProps._IMAddress = eleProps._Jid;
            }
            // Email is copied unchanged here, not lowercased or stripped.
            if (eleProps._IMAddress == String.Empty)
            {
                eleProps._IMAddress = eleProps._Email;
            }
            // This runs after _IMAddress is final so the fallback sees the Jid, Uri or Email
            // value.
            if (eleProps._ContactUri == String.Empty)
            {
                eleProps._ContactUri = eleProps._IMAddress;
            }
            eleProps._LastName = props.ContainsKey("LastName") ? props["LastName"] : String.Empty;
            eleProps._MobilePhone = props.ContainsKey("MobilePhone") ? props["MobilePhone"] : String.Empty;
            eleProps._WorkPhone = props.ContainsKey("WorkPhone") ? props["WorkPhone"] : String.Empty;
            eleProps._Address = props.ContainsKey("address") ? props["address"] : String.Empty;
            eleProps._City = props.ContainsKey("City") ? props["City"] : String.Empty;
            eleProps._Country = props.ContainsKey("Country") ? props["Country"] : String.Empty;
            eleProps._PersonalPhone = props.ContainsKey("PersonalPhone") ? props["PersonalPhone"] : String.Empty;
            eleProps._WorkExt = props.ContainsKey("WorkExt") ? props["WorkExt"] : String.Empty;
            eleProps._PostalCode = props.ContainsKey("PostalCode") ? props["PostalCode"] : String.Empty;
            eleProps._strPresenceStatus = props.ContainsKey("Presence") ? props["Presence"] : String.Empty;
            eleProps._WebAddress = props.ContainsKey("WebAddress") ? props["WebAddress"] : String.Empty;

            eleProps._CompanyName = props.ContainsKey("CompanyName") ? props["CompanyName"] : String.Empty;
            // The Department field is filled from the "OrgUnit" key.
            eleProps._Department = props.ContainsKey("OrgUnit") ? props["OrgUnit"] : String.Empty;
            eleProps._Title = props.ContainsKey("Title") ? props["Title"] : String.Empty;
            eleProps._Location = props.ContainsKey("Location") ? props["Location"] : String.Empty;

            // Falls back to FirstName, then to the already resolved _ContactUri, so a dictionary
            // with only "Jid" still gets a display name.
            if (eleProps._DisplayName == String.Empty)
            {
                eleProps._DisplayName = (eleProps._FirstName != String.Empty) ? eleProps._FirstName : eleProps._ContactUri;
            }
            return eleProps;
        }

        /// <summary>
        /// Bit 0 is the least significant bit: b = 0x05, bitpos 2 gives 5 &amp; 4 = 4, so true.
        /// Only 0 to 7 address bits of the byte; 8 to 31 always give false.
        /// </summary>
        public static bool checkBitPos(byte b, int bitpos)
        {
            return ((b & (1 << bitpos)) != 0);
        }

        /// <summary>
        /// True when any bit of mask is also set in value. With mask 0x04 and value 0x05, 4 &amp; 5
        /// = 4, so true; with a multi-bit mask one overlapping bit is enough.
        /// </summary>
        public static bool checkBitNums(int mask, int value)
        {
            return ((mask & value) != 0);
        }

        /// <summary>
        /// Always returns three entries in the order audio, IM, video, each with the same
        /// availability _avail. For each one, the same bit test is passed for both flag arguments.
        /// With _caps = 0x09 (IM and video), audio is false and IM and video are true.
        /// </summary>
        public static MELMEFENPresenceCapability[] getPresenceCaps(int _avail, int _caps)
        {
            MELMEFENPresenceCapability[] returnCaps = new MELMEFENPresenceCapability[3];
            returnCaps[0] = new MELMEFENPresenceCapability(PresenceCapabilityType.ucPresenceCapabilityAudio, _avail, MELMEFENHelper.checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapVoiceCall, _caps), MELMEFENHelper.checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapVoiceCall, _caps));
            returnCaps[1] = new MELMEFENPresenceCapability(PresenceCapabilityType.ucPresenceCapabilityInstantMessaging, _avail, MELMEFENHelper.checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapIM, _caps), MELMEFENHelper.checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapIM, _caps));
            returnCaps[2] = new MELMEFENPresenceCapability(PresenceCapabilityType.ucPresenceCapabilityVideo, _avail, MELMEFENHelper.checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapVideoCall, _caps), MELMEFENHelper.checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapVideoCall, _caps));
            return returnCaps;
        }

        /// <summary>
        /// Each of IM, video and voice sets both its capture and render flag. File transfer, SMS,
        /// web collaboration, group chat and contacts bits are ignored, so _caps = 0 gives 0.
        /// </summary>
        public static ContactCapabilities getMSFTPresenceCapsFromMELMEFENCaps(int _caps)
        {
            int caps = (checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapIM, _caps) ? (int)(ContactCapabilities.ucContactCanCaptureInstantMessage | ContactCapabilities.ucContactCanRenderInstantMessage) : 0)
                | (checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapVideoCall, _caps) ? (int)(ContactCapabilities.ucContactCanCaptureVideo | ContactCapabilities.ucContactCanRenderVideo) : 0)
                | (checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapVoiceCall, _caps) ? (int)(ContactCapabilities.ucContactCanCaptureAudio | ContactCapabilities.ucContactCanRenderAudio) : 0);
            return (ContactCapabilities)caps;
            
        }

        /// <summary>
        /// Unlike getMSFTPresenceCapsFromMELMEFENCaps, CapProperty is always ORed in, so the result
        /// is never zero. With _caps = 0 it is just CapProperty, and with 0x04 it is CapAVAudio
        /// plus CapProperty.
        /// </summary>
        public static LyncClientCapabilityTypes getLyncClientCapabilityTypesFromMELMEFENCaps(int _caps)
        {
            int caps = (checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapIM, _caps) ? (int)LyncClientCapabilityTypes.CapImAv : 0)
                | (checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapVideoCall, _caps) ? (int)LyncClientCapabilityTypes.CapAVVideo : 0)
                | (checkBitNums((int)MELMEFENHelper.CommunicationCapabilities.CapVoiceCall, _caps) ? (int)LyncClientCapabilityTypes.CapAVAudio : 0)
                | (int)LyncClientCapabilityTypes.CapProperty;
            return (LyncClientCapabilityTypes)caps;
        }

        /// <summary>
        /// Instant messaging is reported as available whatever _caps holds. Audio-video depends
        /// only on the voice-call bit, not the video bit. Any other modality returns false.
        /// </summary>
        public static bool checkContactCapability(int _caps, ModalityTypes modalityType)
        {
            bool _hasCap = false;
            switch (modalityType)
            {
                case ModalityTypes.ucModalityInstantMessage:
                    _hasCap = true;
                    break;
                case ModalityTypes.ucModalityAudioVideo:
                    _hasCap = MELMEFENHelper.checkBitNums((int)CommunicationCapabilities.CapVoiceCall, _caps);
                    break;
            }
            return _hasCap;
        }

        /// <summary>
        /// Performs two registry writes under HKEY_CURRENT_USER. CreateSubKey opens the key if it
        /// already exists. If the first write throws, the UpAndRunning value is not written.
        /// </summary>
        public static void setImProviderUpAndRunValue(int value)
        {
            try 
            { 
                //Implement the required protocol to tell Outlook that we're UpAndRunning 
                Microsoft.Win32.RegistryKey rkDefaultIMApp = 
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\IM Providers\\"); 
                // Names the product as the default IM application, using the same product name
                // that becomes the subkey below.
                rkDefaultIMApp.SetValue("DefaultIMApp", Globals.ApplicationGlobals.getProductName(), Microsoft.Win32.RegistryValueKind.String); 
                rkDefaultIMApp.Close(); 
            
            //When IMProviders.UpAndRunning = 1 Outlook periodically polls to validate that we're still UpAndRunning 
                string sImProviderKeyPath = "SOFTWARE\\IM Providers\\" + Globals.ApplicationGlobals.getProductName(); 
                // The subkey path is "SOFTWARE\IM Providers\" followed by the product name, so it
                // matches the DefaultIMApp value just written.
                Microsoft.Win32.RegistryKey rkImProvider = 
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sImProviderKeyPath); 
                // Stored as a DWORD with the caller's value as given; no range is checked.
                rkImProvider.SetValue("UpAndRunning", value, Microsoft.Win32.RegistryValueKind.DWord); 
                rkImProvider.Close(); 
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, "MELMEFENHelper", System.Reflection.MethodBase.GetCurrentMethod().Name, "IM Provider UpAndRunning registry set to : " + value.ToString() + " For product : " + Globals.ApplicationGlobals.getProductName());
            } 
            catch (Exception ex) 
            { 
                // Every exception is logged at error level and swallowed, so callers get no sign
                // that the registry was left unchanged.
                AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_ERROR, "MELMEFENHelper", System.Reflection.MethodBase.GetCurrentMethod().Name, "Exception: Unable to modify registry values : " + ex.ToString());
                
            } 
        }
        
    }
}
