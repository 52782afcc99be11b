using System;

namespace TelriRia
{
  /// <summary>
  /// Represents the event data for the <see cref="WebSocket.OnMessage"/> event.
  /// </summary>
  public class MessageEventArgs : EventArgs
  {
    #region Private Fields

    private string _data;
    private bool   _dataSet;
    /// <summary>
    /// The opcode decides whether Data is decoded: only Binary leaves it null, so Ping, Text and
    /// other opcodes are decoded as text.
    /// </summary>
    private Opcode _opcode;
    private byte[] _rawData;

    #endregion

    #region Internal Constructors

    internal MessageEventArgs (WebSocketFrame frame)
    {
      _opcode = frame.Opcode;
      _rawData = frame.PayloadData.ApplicationData;
    }

    /// <summary>
    /// Rejects payloads longer than PayloadData.MaxLength with a TooBig close code, before anything
    /// is stored.
    /// </summary>
    internal MessageEventArgs (Opcode opcode, byte[] rawData)
    {
      if ((ulong) rawData.Length > PayloadData.MaxLength)
        throw new WebSocketException (CloseStatusCode.TooBig);

      _opcode = opcode;
      _rawData = rawData;
    }

    #endregion

    #region Internal Properties

    internal Opcode Opcode {
      get {
        return _opcode;
      }
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the message data as a <see cref="string"/>.
    /// </summary>
    /// <value>
    /// A <see cref="string"/> that represents the message data received from
    /// the remote endpoint, or <c>null</c> if it's a binary message.
    /// </value>
    public string Data {
      get {
        setData ();
        return _data;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the message data is binary.
    /// </summary>
    /// <value>
    /// <c>true</c> if the message data is binary;
    /// otherwise, <c>false</c>.
    /// </value>
    public bool IsBinary {
      get {
        return _opcode == Opcode.Binary;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the message is a ping message.
    /// </summary>
    /// <value>
    /// <c>true</c> if the message is a ping message;
    /// otherwise, <c>false</c>.
    /// </value>
    public bool IsPing {
      get {
        return _opcode == Opcode.Ping;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the message data is text.
    /// </summary>
    /// <value>
    /// <c>true</c> if the message data is text;
    /// otherwise, <c>false</c>.
    /// </value>
    public bool IsText {
      get {
        return _opcode == Opcode.Text;
      }
    }

    /// <summary>
    /// Gets the message data as an array of <see cref="byte"/>.
    /// </summary>
    /// <value>
    /// An array of <see cref="byte"/> that represents the message data received from
    /// the remote endpoint.
    /// </value>
    public byte[] RawData {
      get {
        // Reading RawData also runs setData, so the text decoding may happen here even if Data is
        // never read.
        setData ();
        return _rawData;
      }
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Decoding is done lazily and only once; the _dataSet flag caches the result, including the
    /// null result for binary data.
    /// </summary>
    private void setData ()
    {
      if (_dataSet)
        return;

      if (_opcode == Opcode.Binary) {
        _dataSet = true;

        return;
      }

      _data = _rawData.UTF8Decode ();

      _dataSet = true;
    }

    #endregion
  }
}
