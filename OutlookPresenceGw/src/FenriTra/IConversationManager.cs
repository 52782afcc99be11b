/*
 * Declares the COM conversation manager. It yields the conversation collection, creates a new
 * conversation or joins one from a conference URL, and reaches related managers for voice mail and
 * previous conversations.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FenriTra
{
  /// <summary>
  /// Interop type for the client's conversation list; the GUID and member order must match
  /// the COM interface.
  /// </summary>
  [Guid("C31FB52D-9E9E-45AD-A102-5218E1685B78")]
  [ComImport]
  public interface IConversationManager
  {
    [DispId(1610743808)]
    ConversationSummarizerStates SummarizerStates
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743808)]
      get;
    }

    [DispId(1610743809)]
    ConversationCollection Conversations
    {
      [return: MarshalAs(UnmanagedType.Interface)]
      [DispId(1610743809)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      get;
    }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1610743810)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Conversation AddConversation();

    /// <summary>
    /// The conference URL is passed as a BSTR, and the joined conversation comes back as a
    /// Conversation interface pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(1610743811)]
    Conversation JoinConference([In] [MarshalAs(UnmanagedType.BStr)] string _conferenceUrl);

    [DispId(1610743812)]
    VoiceMailsManager VoiceMailsManager
    {
      [return: MarshalAs(UnmanagedType.Interface)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(1610743812)]
      get;
    }

    /// <summary>
    /// This is returned as an interface pointer to a dictionary type. Like every property in this
    /// interface, it is get-only.
    /// </summary>
    [DispId(1610743813)]
    PreviousConversationsManagerDictionary PreviousConversationsManagers
    {
      [DispId(1610743813)]
      [MethodImpl(MethodImplOptions.InternalCall)]
      [return: MarshalAs(UnmanagedType.Interface)]
      get;
    }
  }
}
