#if (UNITY_ANDROID || UNITY_IPHONE || UNITY_EDITOR) && (!UNITY_WSA && !UNITY_WP8 && !UNITY_METRO)

using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Manages events on the main thread.
    /// </summary>
    public class MobileAdsEventExecutor : MonoBehaviour
    {
        public static MobileAdsEventExecutor instance = null;

        private static List<Action> adEventsQueue = new List<Action>();

        private static bool adEventsQueueEmpty = true;

        /// <summary>
        /// Creates the hidden main-thread executor if it does not exist yet.
        /// </summary>
        public static void Initialize()
        {
            if (IsActive())
            {
                return;
            }

            GameObject gameObject = new GameObject("MobileAdsMainThreadExecuter");
            gameObject.hideFlags = HideFlags.HideAndDontSave;
            DontDestroyOnLoad(gameObject);
            MobileAdsEventExecutor.instance =
                    gameObject.AddComponent<MobileAdsEventExecutor>();
        }

        /// <summary>
        /// Determines whether this instance is active.
        /// </summary>
        /// <returns><c>true</c> if this instance is active; otherwise,
        /// <c>false</c>.</returns>
        public static bool IsActive()
        {
            return MobileAdsEventExecutor.instance != null;
        }

        /// <summary>
        /// Keeps the executor alive across scene loads.
        /// </summary>
        public void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Queues an action to be executed on the main thread.
        /// </summary>
        public static void ExecuteInUpdate(Action action)
        {
            lock (adEventsQueue)
            {
                adEventsQueue.Add(action);
                adEventsQueueEmpty = false;
            }
        }

        /// <summary>
        /// Executes queued actions on main thread on a Monobehavior Update
        /// call.
        /// </summary>
        public void Update()
        {
            if (adEventsQueueEmpty)
            {
                return;
            }

            List<Action> tempQueue = new List<Action>();
            lock (adEventsQueue)
            {
                tempQueue.AddRange(adEventsQueue);
                adEventsQueue.Clear();
                adEventsQueueEmpty = true;
            }

            foreach (Action action in tempQueue)
            {
                action();
            }
        }

        /// <summary>
        /// Clears the instance reference when disabled.
        /// </summary>
        public void OnDisable()
        {
            MobileAdsEventExecutor.instance = null;
        }
    }
}
#endif
