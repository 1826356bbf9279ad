/*
 * Describes a byte-buffer transport: implementations connect, send raw buffers, raise
 * MessageReceived with each incoming buffer, and are disposable.
 */
using System;

namespace System.IO.ClientInterface
{
  public delegate void DaliEventReceivedHandler(byte[] buffer);

  public interface IDaliTransport : IDisposable
  {
    event DaliEventReceivedHandler MessageReceived;

    void Send(byte[] buffer);

    bool Connect();

    bool IsConnected();

    void DisConnect();

    bool NeedAnswer { get; set; }

    int TimeOut { get; set; }

    bool RequireAdditionalInfo { get; set; }

  }
}
