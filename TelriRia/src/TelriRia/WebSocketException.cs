using System;

namespace TelriRia
{
  /// <summary>
  /// The exception that is thrown when a <see cref="WebSocket"/> gets a fatal error.
  /// </summary>
  public class WebSocketException : Exception
  {
    #region Private Fields

    /// <summary>
    /// Every constructor without an explicit code uses CloseStatusCode.Abnormal.
    /// </summary>
    private CloseStatusCode m_code;

    #endregion

    #region Internal Constructors

    internal WebSocketException ()
      : this (CloseStatusCode.Abnormal, null, null)
    {
    }

    internal WebSocketException (Exception innerException)
      : this (CloseStatusCode.Abnormal, null, innerException)
    {
    }

    internal WebSocketException (string message)
      : this (CloseStatusCode.Abnormal, message, null)
    {
    }

    internal WebSocketException (CloseStatusCode code)
      : this (code, null, null)
    {
    }

    internal WebSocketException (string message, Exception innerException)
      : this (CloseStatusCode.Abnormal, message, innerException)
    {
    }

    internal WebSocketException (
      CloseStatusCode code,
      Exception innerException
    )
      : this (code, null, innerException)
    {
    }

    internal WebSocketException (CloseStatusCode code, string message)
      : this (code, message, null)
    {
    }

    internal WebSocketException (
      CloseStatusCode code,
      string message,
      Exception innerException
    )
    : base (message ?? code.ToString (), innerException)
    {
      m_code = code;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the status code indicating the cause of the exception.
    /// </summary>
    /// <remarks>
    /// The status codes are defined in
    /// <see href="http://tools.ietf.org/html/rfc6455#section-7.4">Section 7.4</see>
    /// of RFC 6455.
    /// </remarks>
    /// <value>
    /// One of the <see cref="CloseStatusCode"/> enum values.
    /// </value>
    public CloseStatusCode Code {
      get {
        return m_code;
      }
    }

    #endregion
  }
}
