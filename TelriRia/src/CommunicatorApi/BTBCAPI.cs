/*
 * Thin wrapper that forwards each call to a MELMEFENApi instance, but only between Init and
 * Release. Outside that window the void methods do nothing, the bool queries return false and the
 * int queries return 0. Callers can therefore invoke any method at any time without null checks.
 * DecodeCommunicationCapabilitiesCode works without the instance and turns a capability bitmask
 * into bracketed labels.
 */
using AlriLin;

namespace CommunicatorApi {
  public class BTBCAPI {
    /// <summary>
    /// Null means uninitialized; every forwarding method tests it before use.
    /// </summary>
    private MELMEFENApi oApi;
    public BTBCAPI() {
      oApi = null;
    }
    /// <summary>
    /// Repeated calls keep the existing instance and do not call Init on it again.
    /// </summary>
    public void Init() {
      if (null == oApi) {
        oApi = new MELMEFENApi();
        if (null != oApi) {
          oApi.Init();
        }
      }
    }
    /// <summary>
    /// Clearing oApi lets a later Init create and initialize a fresh instance.
    /// </summary>
    public void Release() {
      if (null != oApi) {
        oApi.Release();
      }
      oApi = null;
    }

    public void LogMsg(string logmsg) {
      if (null != oApi) {
        oApi.LogMsg(logmsg);
      }
    }

    public void showClientWindow() {
      if (null != oApi) {
        oApi.ShowClientWindow();
      }
    }

    /// <summary>
    /// Returns 0 without using iCommandChannel or oApi.
    /// </summary>
    public int showClientWindow(int iCommandChannel) {
      return 0;
    }

    public bool communicatorRunningStatus() {
      bool rc = false;
      if (null != oApi) {
        rc = oApi.communicatorRunningStatus();
      }
      return rc;
    }

    public bool isConnectedWithMessenger() {
      bool rc = false;
      if (null != oApi) {
        rc = oApi.isConnectedWithMessenger();
      }
      return rc;
    }

    public void CommIM(string strContacts) {
      if (null != oApi) {
        oApi.CommIM_ID(strContacts);
      }
    }

    public void CommVideoCall_ID(string strContacts) {
      if (null != oApi) {
        oApi.CommVideoCall_ID(strContacts);
      }
    }

    public void CommVoIPCall_ID(string strContacts) {
      if (null != oApi) {
        oApi.CommVoIPCall_ID(strContacts);
      }
    }

    public void CommXsiCall_ID(string strContacts) {
      if (null != oApi) {
        oApi.CommXsiCall_ID(strContacts);
      }
    }

    /// <summary>
    /// The share request is forwarded to CommWebCollab_ID; CommShare likewise maps to
    /// CommWebCollab.
    /// </summary>
    public void CommShare_ID(string strContacts) {
      if (null != oApi) {
        oApi.CommWebCollab_ID(strContacts);
      }
    }

    public void CommVideoCall(string strContacts) {
      if (null != oApi) {
        oApi.CommVideoCall(strContacts);
      }
    }

    public void CommVoIPCall(string strContacts) {
      if (null != oApi) {
        oApi.CommVoIPCall(strContacts);
      }
    }

    public void CommXsiCall(string strContacts) {
      if (null != oApi) {
        oApi.CommXsiCall(strContacts);
      }
    }

    public void CommShare(string strContacts) {
      if (null != oApi) {
        oApi.CommWebCollab(strContacts);
      }
    }

    public int getSessionCapabilities() {
      int iCaps = 0;
      if (null != oApi) {
        iCaps = oApi.getSessionCapabilities();
      }
      return (iCaps);
    }

    public int GetCommunicationCapabilities(string strContact) {
      int iCaps = 0;
      if (null != oApi) {
        iCaps = oApi.GetCommunicationCapabilities(strContact);
      }
      return iCaps;
    }

    /// <summary>
    /// True when b shares at least one set bit with the mask v.
    /// </summary>
    private bool IsBitSet(int b, int v) {
      return (b & v) != 0;
    }

    /// <summary>
    /// Labels are appended in ascending bit order, e.g. 13 = 1+4+8 gives
    /// "[chat][voice_call][video_call]". Bits above 128 are ignored and 0 gives an empty string.
    /// </summary>
    public string DecodeCommunicationCapabilitiesCode(int iCode) {
      string sCaps = "";
      if (IsBitSet(iCode, 1)) {
        sCaps += "[chat]";
      }
      if (IsBitSet(iCode, 2)) {
        sCaps += "[file_transfer]";
      }
      if (IsBitSet(iCode, 4)) {
        sCaps += "[voice_call]";
      }
      if (IsBitSet(iCode, 8)) {
        sCaps += "[video_call]";
      }
      if (IsBitSet(iCode, 16)) {
        sCaps += "[sms]";
      }
      if (IsBitSet(iCode, 32)) {
        sCaps += "[share]";
      }
      if (IsBitSet(iCode, 64)) {
        sCaps += "[group_chat]";
      }
      if (IsBitSet(iCode, 128)) {
        sCaps += "[cap_contacts]";
      }
      return sCaps;
    }
    public int GetID(string strContact) {
      int iRetID = 0;
      if (null != oApi) {
        iRetID = oApi.GetID(strContact);
      }
      return iRetID;
    }
  }
}
