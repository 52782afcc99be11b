using System;

namespace TelriRia
{
    /// <summary>
    /// Common base of the connectors to a desktop client; MelmefenAPIConnector drives whichever
    /// one the settings select.
    /// </summary>
    public abstract class MELMEFENConnectorWrapper
    {
        public abstract void initializeConnection();

        public abstract void clearConnection();

        public abstract bool isClientRunning();

        public abstract bool isConnected();

        public abstract void startCommunication(CommunicationType type, String participants);

        public abstract int getCommunicatorSessionCapabilities();
    }
}
