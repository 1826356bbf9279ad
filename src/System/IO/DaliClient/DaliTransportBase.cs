/*
 * Base transport for DALI clients. Connect calls the overridable ConnectDevice and marks the
 * transport connected. Send passes frames to WriteRequest only while connected. A failure in
 * either path disposes the transport, which clears the connected flag under a lock and runs the
 * subclass cleanup hook. Data from the device reaches listeners through MessageReceived via
 * EventRaise.
 */
namespace System.IO.DaliClient
{
    public class DaliTransportBase : ClientInterface.IDaliTransport, IDisposable
    {
        private readonly object _thisLock = new object();
        private bool _connected;

        public event ClientInterface.DaliEventReceivedHandler MessageReceived;

        public bool NeedAnswer { get; set; }

        public int TimeOut { get; set; }

        public bool RequireAdditionalInfo { get; set; }

        public virtual bool ConnectDevice()
        {
            return false;
        }

        public virtual void ConnectDeviceAdditionalOperation()
        {
            // additional operation after device connected
        }

        public bool Connect()
        {
            try
            {
                var connectDevice = ConnectDevice();
                if (connectDevice)
                {
                    // The flag is set before the additional step runs; if that step throws, the
                    // catch below disposes the transport, which clears the flag again.
                    _connected = true;
                    ConnectDeviceAdditionalOperation();
                }

                return connectDevice;
            }
            catch
            {
                Dispose();
                return false;
            }
        }

        public void DisConnect()
        {
            Dispose();
        }

        public bool IsConnected()
        {
            return _connected;
        }

        public virtual void DisposeAdditionalOperation()
        {
            // additional operation before device disposed
        }

        public virtual void WriteRequest(byte[] buffer)
        {
        }

        public void Send(byte[] buffer)
        {
            try
            {
                // While disconnected, a frame is dropped silently with no exception, so callers
                // waiting for an answer only time out.
                if (!_connected)
                    return;

                WriteRequest(buffer);
            }
            catch (Exception)
            {
                Dispose();
                throw;
            }
        }

        public void Dispose()
        {
            // The lock serialises Dispose calls that can come from poller threads. Repeated calls
            // are allowed, and the cleanup hook runs on each one.
            lock (_thisLock)
            {
                _connected = false;
                DisposeAdditionalOperation();
            }
        }

        protected void EventRaise(byte[] bytes)
        {
            // Handlers run on whichever thread calls EventRaise, such as a polling task; nothing
            // is raised when no handler is subscribed.
            MessageReceived?.Invoke(bytes);
        }
    }
}
