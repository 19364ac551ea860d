/*
 * Abstract base exposing only a read-only database type, stored in a protected field that derived
 * classes set.
 */
using System.Runtime.CompilerServices;

namespace WeldeRex
{
    public abstract class DbData
    {
        protected LampUseFactorManager.DatabaseType type;

        public LampUseFactorManager.DatabaseType DatabaseType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return type;
            }
        }
    }
}
