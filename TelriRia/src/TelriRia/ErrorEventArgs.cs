using System;

namespace TelriRia
{
  /// <summary>
  /// Represents the event data for the <see cref="WebSocket.OnError"/> event.
  /// </summary>
  public class ErrorEventArgs : EventArgs
  {
    #region Private Fields

    /// <summary>
    /// Null when built from the message-only constructor.
    /// </summary>
    private Exception _exception;
    private string    m_message;

    #endregion

    #region Internal Constructors

    internal ErrorEventArgs (
      string message
    )
    : this(message, null)
    {
    }

    /// <summary>
    /// The message and the exception are stored as given; either may be null.
    /// </summary>
    internal ErrorEventArgs (
      string message,
      Exception exception
    )
    {
      m_message = message;
      _exception = exception;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the exception that caused the error.
    /// </summary>
    /// <value>
    /// An <see cref="ErrorEventArgs"/> that represents the cause of the error.
    /// </value>
    public Exception Exception {
      get {
        return _exception;
      }
    }

    /// <summary>
    /// Gets the message for the error.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> that represents the error message.
    /// </value>
    public string Message {
      get {
        return m_message;
      }
    }

    #endregion
  }
}
