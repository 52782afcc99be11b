/*
 * Receives length-prefixed, binary-serialized string dictionaries over TCP port 7777 and turns
 * each one into a call on an observer. The constructor stores the observer in a static field, and
 * Init starts a thread that runs StartMELMEFENClient. That method accepts one client at a time,
 * reads frames in a loop and dispatches on each dictionary's "TASK" entry. Deserialization goes
 * through a binder that maps only the dictionary and the types it is built from. The communication
 * methods do nothing, and the running status is always true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace DUMMY_MELMEFEN_CLIENT
{
    public class DummyMELMEFENApi
    {
        /// <summary>
        /// Static, so the static listener method reaches whichever observer the latest constructor
        /// stored; it must be set before a notification arrives, or the dispatch calls hit null.
        /// </summary>
        private static TelriRia.MELMEFENApiObserverWrapper m_dummyObserver;
        /// <summary>
        /// Set when the listener starts. Any later call to StartMELMEFENClient returns at once
        /// instead of binding the port a second time.
        /// </summary>
        private static bool m_serverRunning = false;

        /// <summary>
        /// Replaces the observer for every instance, including a listener that is already running.
        /// </summary>
        public DummyMELMEFENApi(TelriRia.MELMEFENApiObserverWrapper observer) {
            m_dummyObserver = observer;
        }

        // Only lets the notification dictionary and the types it is made of through
        private sealed class NotificationBinder : SerializationBinder
        {
            private static readonly Type[] s_allowedTypes =
            {
                typeof(Dictionary<string, string>),
                typeof(KeyValuePair<string, string>),
                typeof(KeyValuePair<string, string>[]),
                EqualityComparer<string>.Default.GetType(),
                typeof(string)
            };

            /// <summary>
            /// Matches only on the full type name and ignores assemblyName; any other name in the
            /// stream throws SerializationException, which aborts Deserialize and is handled by the
            /// listener's catch.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                foreach (Type allowed in s_allowedTypes)
                {
                    if (allowed.FullName == typeName)
                    {
                        return allowed;
                    }
                }

                throw new SerializationException("Unexpected type in notification: " + typeName);
            }
        }

        public static Object DeserializeObj(byte[] binaryObj)
        {
            using (var memStream = new MemoryStream(binaryObj))
            {
                memStream.Position = 0;
                var binForm = new BinaryFormatter();
                binForm.Binder = new NotificationBinder();
                return binForm.Deserialize(memStream);
            }
        }

        /// <summary>
        /// Never returns once listening, so it needs its own thread; the next client is accepted
        /// only after the current one's read loop ends and it is closed.
        /// </summary>
        public static void StartMELMEFENClient()
        {
            if (m_serverRunning) {
                return;
            }

            m_serverRunning = true;

            TcpListener tcpListener = new TcpListener(IPAddress.Any, 7777);
            TcpClient tcpclientconnection = null;

            tcpListener.Start();   //Start the service

            // Reused for every frame: the 4-byte length prefix and then the payload are both read
            // into its start, so a payload may be at most 65536 bytes.
            byte[] data = new byte[65536];
            Dictionary<string, string> notification = null;
            while (true)
            {
                tcpclientconnection = tcpListener.AcceptTcpClient();
                
                NetworkStream stream = tcpclientconnection.GetStream();
                bool finished = false;
                while(!finished)
                {
                    try
                    {
                        // Takes the four prefix bytes from a single read; BitConverter reads them
                        // in machine byte order, so on little-endian the bytes 10 00 00 00 give a
                        // length of 16.
                        int bytesRead = stream.Read(data, 0, sizeof(int));
                        if (bytesRead == 0) {
                            break; // client has disconnected
                        }

                        int payloadLength = BitConverter.ToInt32(data, 0);
                        // Every break out of this loop ends the connection: the client is closed
                        // and the listener waits for the next one.
                        if (payloadLength <= 0 || payloadLength > data.Length) {
                            break; // length prefix does not fit the receive buffer
                        }
                        
                        bytesRead = stream.Read(data, 0, payloadLength);
                        if (bytesRead==0) {
                            break; // client has disconnected
                        }

                        // Read may return fewer bytes than requested, so reading continues at
                        // offset bytesRead until the whole payload is in; for example, a 100-byte
                        // payload can arrive as 60 and then 40.
                        while (bytesRead != payloadLength)
                        {
                            int chunkRead = stream.Read(data, bytesRead, payloadLength - bytesRead);
                            if (chunkRead == 0)
                            {
                                break; // client has disconnected
                            }

                            bytesRead += chunkRead;
                        }

                        notification = (Dictionary<string, string>)DeserializeObj(data);
                        // A missing TASK key throws KeyNotFoundException and is caught below; a
                        // task name with no matching case is ignored.
                        string task = notification["TASK"];
                        switch (task)
                        {
                            case ("contactPresence"):
                                
                                // int.Parse throws FormatException on non-numeric text, and the
                                // catch logs it and goes on reading from the same client.
                                int contactId           = int.Parse(notification["contactID"]);
                                int presence            = int.Parse(notification["PresenceState"]);
                                m_dummyObserver.contactPresence(contactId, presence);
                                break;

                            case ("signedOut"):
                                m_dummyObserver.signedOut(false);
                                break;

                            case ("contactProperties"):
                                int contactIdProp       = int.Parse(notification["contactID"]);
                                m_dummyObserver.contactProperties(contactIdProp, notification, 43);
                                break;

                            case ("disconnectReason"):
                                int contactIdDis        = int.Parse(notification["contactID"]);
                                m_dummyObserver.disconnectReason(2);
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.ToString());
                        // After logging, reading continues on the same client unless the socket
                        // reports that it is no longer connected.
                        if (tcpclientconnection.Connected == false)
                        {
                            break;
                        }
                    }
                }
                
                tcpclientconnection.Close();
            }
        }

        /// <summary>
        /// Returns at once; a new Thread is a foreground thread by default, so the listener keeps
        /// the process alive.
        /// </summary>
        public void Init()
        {
            Thread listenerThread = new Thread(StartMELMEFENClient);
            listenerThread.Start();
        }

        public void CommIM(string participants)
        {

        }

        public void CommVoIPCall(string participants)
        {

        }

        public void CommVideoCall(string participants)
        {

        }

        public bool communicatorRunningStatus()
        {
            return true;
        }
    }
}
