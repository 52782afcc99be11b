using System;

namespace TelriRia
{
  /// <summary>
  /// Represents the event data for the <see cref="WebSocket.OnClose"/> event.
  /// </summary>
  public class CloseEventArgs : EventArgs
  {
    #region Private Fields

    /// <summary>
    /// Stays false unless WasClean is set internally.
    /// </summary>
    private bool      _clean;
    private PayloadData _payloadData;

    #endregion

    #region Internal Constructors

    internal CloseEventArgs ()
    {
        // With no arguments the event carries PayloadData.Empty rather than null, so Code and
        // Reason can still be read.
        _payloadData = PayloadData.Empty;

    }

    internal CloseEventArgs (
      ushort code
    )
    : this (code, null)
    {
    }

    internal CloseEventArgs (
      CloseStatusCode code
    )
    : this ((ushort) code, null)
    {
    }

    internal CloseEventArgs (PayloadData payloadData)
    {
        _payloadData = payloadData;
    }

    internal CloseEventArgs (
      ushort code,
      string reason
    )
    {
      // A null reason is stored as is; Reason turns it into an empty string when read.
      _payloadData = new PayloadData (code, reason);
    }

    internal CloseEventArgs (
      CloseStatusCode code,
      string reason
    )
    : this ((ushort) code, reason)
    {
    }

    #endregion

    #region Internal Properties

    internal PayloadData PayloadData {
      get {
        return _payloadData;
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the status code indicating the reason for the close.
    /// </summary>
    /// <remarks>
    /// The status codes are defined in
    /// <see href="http://tools.ietf.org/html/rfc6455#section-7.4">Section 7.4</see>
    /// of RFC 6455.
    /// </remarks>
    /// <value>
    /// A <see cref="ushort"/> that represents the status code for the close.
    /// </value>
    public ushort Code
    {
      get {
        return _payloadData.Code;
      }
    }

    /// <summary>
    /// Gets the reason for the close.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> that represents the reason for the close.
    /// </value>
    public string Reason {
      get {
        // Never returns null; a missing reason reads as an empty string.
        return _payloadData.Reason ?? String.Empty;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the WebSocket connection has been closed cleanly.
    /// </summary>
    /// <value>
    /// <c>true</c> if the connection has been closed cleanly; otherwise, <c>false</c>.
    /// </value>
    public bool WasClean {
      get {
        return _clean;
      }

      internal set {
        _clean = value;
      }
    }

    #endregion
  }
}
