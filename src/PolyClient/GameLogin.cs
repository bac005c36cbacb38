using UnityEngine;

namespace PolyClient
{
    /// <summary>
    /// The login screen. ClientApp reports to the live one how far the login has come and how it
    /// ended.
    /// </summary>
    public class GameLogin : MonoBehaviour
    {
        public enum Phase
        {
            DataLogin,
        }

        private static GameLogin current;

        /// <summary>
        /// The login screen now shown, or null.
        /// </summary>
        public static GameLogin GetGameLogin()
        {
            return current;
        }

        void Awake()
        {
            current = this;
        }

        void OnDestroy()
        {
            if (current == this)
            {
                current = null;
            }
        }

        public void SetLoginPhase(Phase phase)
        {
            Debug.Log("login phase: " + phase);
        }

        /// <summary>
        /// A login goes on to the main level; a failed one is only noted, and the screen stays
        /// for the next try.
        /// </summary>
        public void OnLoginResult(bool bSuccess)
        {
            if (bSuccess)
            {
                GameUtil_Level.GotoMainLevel();
            }
            else
            {
                Debug.Log("login result: failed");
            }
        }
    }
}
