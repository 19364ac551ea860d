/*
 * Base class that records disposal: public Dispose runs the virtual Dispose(true), which sets a
 * flag, and ThrowIfDisposed then throws ObjectDisposedException naming the runtime type.
 */
using System;
using System.Runtime.InteropServices;

namespace Gpc
{
    public abstract class AbstractDisposable : IDisposable
    {
        private bool mIsDisposed;


        protected AbstractDisposable()
        {
            mIsDisposed = false;
        }


        private void MarkDisposed()
        {
            mIsDisposed = true;
        }


        public void ThrowIfDisposed()
        {
            if (mIsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }

        /// <summary>
        /// Overrides should call this base method, because only its disposing=true path sets the
        /// flag that ThrowIfDisposed reads.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {

            if (disposing)
            {

                mIsDisposed = true;

            }
        }


        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
