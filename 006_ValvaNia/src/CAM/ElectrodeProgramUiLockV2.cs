/*
 * Wraps a caller-supplied acquire and release pair in a reentrant, counted scope: the outermost
 * Acquire calls acquire and the last Dispose calls release, all under one monitor.
 */
using System;

namespace ValvaNia.CAM
{
    internal sealed class ElectrodeProgramUiLockV2
    {
        private readonly Func<string, bool> acquire;
        private readonly Func<string, bool> release;
        private readonly object gate = new object();
        private int depth;
        private bool owned;

        internal ElectrodeProgramUiLockV2(Func<string, bool> acquire, Func<string, bool> release)
        {
            this.acquire = acquire ?? throw new ArgumentNullException(nameof(acquire));
            this.release = release ?? throw new ArgumentNullException(nameof(release));
        }

        internal bool IsHeld
        {
            get { lock (gate) return depth > 0 || owned; }
        }

        internal string State
        {
            get { lock (gate) return "作用域=" + depth + " | 自有锁=" + owned; }
        }

        /// <summary>
        /// Before the outermost acquire it retries a release that failed earlier and throws if that
        /// still fails; depth counts the scope even when acquire returns false, in which case owned
        /// stays false and nothing will be released.
        /// </summary>
        internal IDisposable Acquire(string reason)
        {
            lock (gate)
            {
                if (depth == 0)
                {
                    if (!ReleaseIfIdle(reason + "：重试上次释放"))
                        throw new InvalidOperationException("上次 NX 交互锁未能释放，已停止新操作。");
                    owned = acquire(reason);
                }
                depth++;
                return new Scope(this, reason);
            }
        }

        /// <summary>
        /// Returns true when no scope is open and nothing is owned after trying release; a release
        /// that returns false keeps owned set so a later call can retry it.
        /// </summary>
        internal bool ReleaseIfIdle(string reason)
        {
            lock (gate)
            {
                if (depth != 0) return false;
                if (owned && release(reason))
                    owned = false;
                return !owned;
            }
        }

        private void Release(string reason)
        {
            lock (gate)
            {
                depth--;
                ReleaseIfIdle(reason);
            }
        }

        private sealed class Scope : IDisposable
        {
            private ElectrodeProgramUiLockV2 owner;
            private readonly string reason;

            internal Scope(ElectrodeProgramUiLockV2 owner, string reason)
            {
                this.owner = owner;
                this.reason = reason;
            }

            /// <summary>
            /// Clearing owner first makes a second Dispose a no-op, so each scope decrements depth
            /// only once.
            /// </summary>
            public void Dispose()
            {
                var value = owner;
                owner = null;
                value?.Release(reason);
            }
        }
    }
}
