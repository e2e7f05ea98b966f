/*
 * Base class for views, with a single initialized flag. Initialize runs OnInitialize only when
 * HasInitialized is false, and Uninitialize runs OnUninitialize only when it is true and then
 * clears it; each returns whether it acted.
 */
using UnityEngine;

namespace RENLEZA
{
    /// <summary>
    /// View 基底クラス
    /// </summary>
    public abstract class View : MonoBehaviour, IView
    {
        bool m_initialized = false;
        public bool HasInitialized { get { return m_initialized; } protected set { m_initialized = value; } }

        /// <summary>
        /// Initialize leaves HasInitialized as it is; the protected setter lets derived classes set
        /// it.
        /// </summary>
        public virtual bool Initialize()
        {
            if( HasInitialized )
            {
                return false;
            }

            OnInitialize();

            return true;
        }

        public virtual bool Uninitialize()
        {
            if( !HasInitialized )
            {
                return false;
            }

            OnUninitialize();

            // Cleared only after OnUninitialize returns, so the flag still reads true while
            // teardown runs.
            HasInitialized = false;

            return true;
        }

        protected abstract void OnInitialize();

        protected abstract void OnUninitialize();
    }
}
