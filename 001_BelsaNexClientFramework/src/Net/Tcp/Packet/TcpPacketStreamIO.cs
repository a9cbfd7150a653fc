/*
 * Base for classes that run packet work on a NetworkStream on a background thread, with subclasses
 * supplying Run and optionally Reset. SetStream swaps in a new stream and disposes the old one. It
 * then either starts the worker or raises PacketError if the new stream cannot be read. Cancel
 * signals the shared CancelToken, and Dispose cancels and then disposes the current stream.
 */
namespace BelsaNex.ClientFramework.Net.Tcp.Packet {
    using System;
    using System.Net.Sockets;
    using System.Threading;
    using BelsaNex.ClientFramework.Threading.Messaging;
    using BelsaNex.ClientFramework.Threading.ThreadPool;

    public abstract class TcpPacketStreamIO : IDisposable {

        public event EventHandler PacketError;

        public readonly object streamLock = new object();
        public readonly object threadLock = new object();
        protected NetworkStream stream;
        protected Thread thread;
        protected CancelToken cancelToken = new CancelToken();
        protected bool disposed = false;

        protected abstract void Run();

        public void SetStream(NetworkStream stream) {
            NetworkStream toDispose = null;
            lock(streamLock) {
                if(stream == toDispose) return;
                // The old stream is disposed after the lock is released, so the lock covers only
                // the swap.
                toDispose = this.stream;
                this.stream = stream;
            }
            if(toDispose != null) {
                toDispose.Dispose();
            }
            // An unreadable stream raises PacketError instead of starting the worker.
            if(!stream.CanRead) {
                OnPacketError();
            } else Start();
        }

        protected virtual void Reset() { }

        protected void Start() {
            if(disposed) return;
            // Reset runs on every Start, even when the worker is still alive and no new thread is
            // created.
            Reset();
            lock(threadLock) {
                // At most one worker thread runs at a time, and as a background thread it does not
                // keep the process alive.
                if(thread == null || !thread.IsAlive) {
                    thread = new Thread(Run);
                    thread.IsBackground = true;
                    thread.Start();
                }
            }
        }

        public virtual void Cancel() {
            cancelToken.Cancel();
        }

        protected void OnPacketError() {
            // This instance is the sender, and the event is dispatched through MessageQueue.
            MessageQueue.Invoke(PacketError, this);
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            if(disposed) return;
            if(disposing) {
                Cancel();
            }
            if(stream != null) {
                stream.Dispose();
            }
            disposed = true;
        }

        ~TcpPacketStreamIO() {
            Dispose(false);
        }

    }
}
