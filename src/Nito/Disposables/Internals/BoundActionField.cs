/*
 * Holds one action with its context argument so that at most one caller can claim it, using
 * Interlocked operations instead of locks. TryGetAndUnset swaps the field to null and returns what
 * was there, after which IsEmpty reports true. TryUpdateContext replaces the stored pair with a
 * copy whose context has been transformed, but only while it is still unclaimed.
 */
using System;
using System.Threading;

namespace Nito.Disposables.Internals
{
    /// <summary>
    /// A field holding an action bound to a context, which can be taken out exactly once.
    /// </summary>
    public sealed class BoundActionField<T>
    {
        private BoundAction mField;

        public BoundActionField(Action<T> action, T context)
        {
            mField = new BoundAction(action, context);
        }

        public bool IsEmpty
        {
            get
            {
                // Comparing with null and writing null leaves the field unchanged, so the call
                // only serves as an atomic read.
                return Interlocked.CompareExchange(ref mField, null, null) == null;
            }
        }

        public IBoundAction TryGetAndUnset()
        {
            // A second call returns null, because the first one already stored null.
            return Interlocked.Exchange(ref mField, null);
        }

        public bool TryUpdateContext(Func<T, T> contextUpdater)
        {
            while (true)
            {
                BoundAction theOriginal = Interlocked.CompareExchange(ref mField, mField, mField);
                if (theOriginal == null)
                    return false;

                BoundAction theUpdated = new BoundAction(theOriginal, contextUpdater);
                // Swaps in the new pair only if the field still holds theOriginal. If another
                // thread claimed or updated it meanwhile, the loop retries, so contextUpdater may
                // run more than once.
                BoundAction theResult = Interlocked.CompareExchange(ref mField, theUpdated, theOriginal);
                if (ReferenceEquals(theOriginal, theResult))
                    return true;
            }
        }

        public interface IBoundAction
        {
            void Invoke();
        }

        private sealed class BoundAction : IBoundAction
        {
            private readonly Action<T> mAction;
            private readonly T mContext;

            public BoundAction(Action<T> action, T context)
            {
                mAction = action;
                mContext = context;
            }

            public BoundAction(BoundAction originalBoundAction, Func<T, T> contextUpdater)
            {
                mAction = originalBoundAction.mAction;
                mContext = contextUpdater(originalBoundAction.mContext);
            }

            public void Invoke()
            {
                if (mAction != null)
                    mAction(mContext);
            }
        }
    }
}
