/*
 * Holds the HTTPS certificate check that the wrapper registers, plus helpers that turn the
 * client's text values into numbers. One helper turns comma-separated capability names into a bit
 * mask, and another maps presence words to a PresenceState value.
 */
using System;
using System.Reflection;


namespace TelriRia
{
    public class ServerCertificateValidation
    {
        /// <summary>
        /// Accepts a certificate only when there are no policy errors. Any error, such as a name
        /// mismatch or an untrusted chain, is logged and the connection refused.
        /// </summary>
        public static bool ValidateServerCertificate(
            object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
                return true;

            AllaTro.Log.getLoggerInstance().logMsg(AllaTro.BTBCOLLogLevel.BTBCOL_DEBUG, "ServerCertificateValidation", MethodInfo.GetCurrentMethod().Name, "Certificate error: {0}: " + sslPolicyErrors.ToString());
            return false;
        }
    }

    public class TelriRiaHelper
    {
        /// <summary>
        /// Power-of-two flags combined with OR. SMS has no name in
        /// communicationCapabilitiesFromString, so that method never sets it.
        /// </summary>
        private enum CommunicationCapabilities
        {
            IM = 1,
            FileTransfer = 2,
            VoiceCall = 4,
            VideoCall = 8,
            SMS = 16,
            WebCollab = 32,
            GroupChat = 64,
            Contacts = 128,
            XsiCall = 256
        }


        private enum CommunicationType
        {
            IM,
            VoIPCall,
            VideoCall,
            XsiCall
        }
        /// <summary>
        /// True when any bit of mask is also set in value. For example, IsBitSet(5, 4) is true.
        /// </summary>
        public static bool IsBitSet(int value, int mask)
        {
            return (value & mask) != 0;
        }

        /// <summary>
        /// Example: "IM,VoipCall,XsiCall" gives 1|4|256 = 261. Names must match exactly, with no
        /// trimming, so "IM, VoipCall" gives only 1. Unknown names are skipped, and an empty string
        /// gives 0.
        /// </summary>
        public static int communicationCapabilitiesFromString(String capabilities)
        {
            int nCapabilities = 0;
            string[] vs = capabilities.Split(',');
            foreach (string v in vs)
            {
                if (v == "IM")
                {
                    nCapabilities |= (int)CommunicationCapabilities.IM;
                }
                else if (v == "VoipCall")
                {
                    nCapabilities |= (int)CommunicationCapabilities.VoiceCall;
                }
                else if (v == "VideoCall")
                {
                    nCapabilities |= (int)CommunicationCapabilities.VideoCall;
                }
                else if (v == "FileTransfer")
                {
                    nCapabilities |= (int)CommunicationCapabilities.FileTransfer;
                }
                else if (v == "WebCollab")
                {
                    nCapabilities |= (int)CommunicationCapabilities.WebCollab;
                }
                else if (v == "GroupChat")
                {
                    nCapabilities |= (int)CommunicationCapabilities.GroupChat;
                }
                else if (v == "Contacts")
                {
                    nCapabilities |= (int)CommunicationCapabilities.Contacts;
                }
                else if (v == "XsiCall")
                {
                    nCapabilities |= (int)CommunicationCapabilities.XsiCall;
                }
            }

            return nCapabilities;
        }

        public enum connectionState
        {
            Disconnected,
            Connecting,
            Connected,
        }

        public enum PresenceState
        {
            Offline,
            Online,
            Chatty,
            Away,
            ExtendedAway,
            Busy,
            BusyInCall,
            BusyInMeeting,
        }

        /// <summary>
        /// Exact lower-case matches only. Anything else, including null, maps to Offline.
        /// </summary>
        public static TelriRiaHelper.PresenceState stringToPresenceState(string str)
        {
            if (str == "online")
                return TelriRiaHelper.PresenceState.Online;
            if (str == "chatty")
                return TelriRiaHelper.PresenceState.Chatty;
            if (str == "away")
                return TelriRiaHelper.PresenceState.Away;
            if (str == "extaway")
                return TelriRiaHelper.PresenceState.ExtendedAway;
            if (str == "busy")
                return TelriRiaHelper.PresenceState.Busy;
            if (str == "offline")
                return TelriRiaHelper.PresenceState.Offline;
            if (str == "busyincall")
                return TelriRiaHelper.PresenceState.BusyInCall;
            if (str == "busyinmeeting")
                return TelriRiaHelper.PresenceState.BusyInMeeting;
            return TelriRiaHelper.PresenceState.Offline;
        }
    }
}
