/*
 * Base observer whose handlers all do nothing, so a subclass overrides only the events it needs
 * and every other event is silently dropped. An instance of this type is what
 * MelmefenAPIConnector's constructor passes to TelriRiaWrapper.
 */
using System.Collections.Generic;

namespace TelriRia 
{
  public class MELMEFENApiObserverWrapper
  {
      public MELMEFENApiObserverWrapper()
      {}

      #region Handlers

      public virtual void connectionStateChange(int connState)
      {}

      public virtual void contactPresence(int contactID, int prasenState)
      {}

      public virtual void contactProperties(int contactId, Dictionary<string, string> props, int communicationCapabilities)
      {
      }

      public virtual void contactRemoved(int contactId)
      {}

      public virtual void disconnectReason(int disConnReason)
      {}

      public virtual void sessionCapabilities(int caps)
      {}

      public virtual void applicationSettings(Dictionary<string, string> settings)
      {}

      public virtual void signedOut(bool isFromLync)
      {}

      #endregion
  }
}
