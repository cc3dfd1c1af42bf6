/*
 * Keeps one lazily created instance that, on construction, checks whether the carnival plugin is
 * enabled through PlatformBridge and, if so, creates the Android driver and keeps it only when
 * that driver reports IsAvailable. Each public operation forwards to the driver when one was kept.
 * When there is no driver, the operation logs a warning and calls the caller's callback
 * immediately with ESamsungCarnivalResult.Error, or with no arguments for Initialize.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Valbezo;

namespace Valbezo
{
    public class SamsungCarnivalSystem
    {
        #region Instance

        /// <summary>
        /// Created on the first read of Instance, then shared by every later caller.
        /// </summary>
        static SamsungCarnivalSystem _instance = null;
        ISamsungCarnivalDriver _driver = null;
        /// <summary>
        /// Starts true so the constructor's first check queries the plugin. It ends true only when
        /// a driver was kept, so IsEnabled and a non-null _driver go together.
        /// </summary>
        bool _enabled = true;

        /// <summary>
        /// Private, so Instance is the only way to create the object. Both failure paths leave
        /// _driver null and _enabled false.
        /// </summary>
        SamsungCarnivalSystem()
        {
            // Check plugin enabled state
            if(_enabled)
            {
                _enabled = PlatformBridge.Instance.IsPluginEnabled( "com.valbezo.samsungcarnival" );
            }
            
            // Create driver
            if(_enabled)
            {
                SamsungCarnivalAndroidDriver driver = new SamsungCarnivalAndroidDriver();

                // An unavailable driver is dropped, and the early return leaves the object
                // disabled.
                if(driver.IsAvailable)
                {
                    _driver = driver;
                }
                else
                {
                    ValbezoDebug.Log("[SamsungCarnival] Samsung Carnival is not available on this device.");
                    _enabled = false;

                    return;
                }
            }
            else
            {
                ValbezoDebug.Log("[SamsungCarnival] Samsung Carnival has been disabled or is not available on this platform.");
                _driver = null;
                _enabled = false;
            }
        }

        public static SamsungCarnivalSystem Instance
        {
            get
            {
                // The object is created even when the carnival is disabled, so callers should
                // check IsEnabled rather than compare Instance with null.
                if( _instance == null )
                {
                    _instance = new SamsungCarnivalSystem();
                }

                return _instance;
            }
        }

        public bool IsEnabled
        {
            get { return _enabled; }
        }
        
        #endregion Instance

        #region Public Interface

        /// <summary>
        /// Internal access to the driver; it is null whenever IsEnabled is false.
        /// </summary>
        internal ISamsungCarnivalDriver Driver
        {
            get { return _driver; }
        }

        public bool IsLoggedIn
		{
			get
			{
				// Without a driver this reports false and logs a warning on every read.
				if(_driver != null)
				{
					return _driver.IsLoggedIn;
				}
				else
				{
					ValbezoDebug.LogWarning("[SamsungCarnival][IsLogged] Could not find SamsungCarnival Driver.");
					return false;
				}
			}
		}

        /// <summary>
        /// Initialize the SDK and check login status.
        /// This is asynchronous and the initCompleted delegate will be called when it is done.
        /// </summary>
        public void Initialize(Action initCompleted)
        {
            if(_driver != null)
            {
                _driver.Initialize(initCompleted);
            }
            else
            {
                ValbezoDebug.LogWarning("[SamsungCarnival][Initialize] Could not find SamsungCarnival Driver or SamsungCarnival has been disabled.");

                // Without a driver, initCompleted runs synchronously before Initialize returns,
                // unlike the documented asynchronous driver path.
                if(initCompleted != null)
                {
                    initCompleted();
                }
            }
        }

        /// <summary>
        /// Connect to SamsungCarnival and to try to retrieve pending prizes.
        /// </summary>
        public void Connect(Action<ESamsungCarnivalResult, List<SamsungCarnivalPrize>> onComplete)
        {
            if(_driver != null)
            {
                _driver.Connect(onComplete);
            }
            else
            {
                ValbezoDebug.LogWarning("[SamsungCarnival][Connect] Could not find SamsungCarnival Driver or SamsungCarnival has been disabled.");
                
                if (onComplete != null)
                {
                    // The prize list is null on this path, so handlers must check the result
                    // before using the list.
                    onComplete(ESamsungCarnivalResult.Error, null);
                }
            }
        }

        /// <summary>
        /// Mark the passed collection of prizes as delivered in the SamsungCarnival SDK.
        /// </summary>
        public void MarkPrizesDelivered(List<SamsungCarnivalPrize> prizes, Action<ESamsungCarnivalResult> onComplete)
        {
            if(_driver != null)
            {
                // The prizes list is passed on as given, with no check at this level.
                _driver.MarkPrizesDelivered(prizes, onComplete);
            }
            else
            {
                ValbezoDebug.LogWarning("[SamsungCarnival][MarkPrizesDelivered] Could not find SamsungCarnival Driver or SamsungCarnival has been disabled.");
                
                if(onComplete != null)
                {
                    onComplete(ESamsungCarnivalResult.Error);
                }
            }
        }

        /// <summary>
        /// Get a description of the current Carnival Activity
        /// </summary>
        public void GetCurrentCarnivalActivity(Action<ESamsungCarnivalResult, SamsungCarnivalActivity> onComplete)
        {
            if(_driver != null)
            {
                _driver.GetCurrentCarnivalActivity(onComplete);
            }
            else
            {
                ValbezoDebug.LogWarning("[SamsungCarnival][GetCurrentCarnivalActivity] Could not find SamsungCarnival Driver or SamsungCarnival has been disabled.");
                
                if(onComplete != null)
                {
                    // The activity is null when the result is Error.
                    onComplete(ESamsungCarnivalResult.Error, null);
                }
            }
        }

        /// <summary>
        /// Request Carnival activity completion, will show the confirm ui
        /// </summary>
        public void RequestCurrentCarnivalActivityCompletion( Action<ESamsungCarnivalResult> onComplete )
        {
            if(_driver != null)
            {
                _driver.RequestCurrentCarnivalActivityCompletion(onComplete);
            }
            else
            {
                ValbezoDebug.LogWarning("[SamsungCarnival][RequestCurrentCarnivalActivityCompletion] Could not find SamsungCarnival Driver or SamsungCarnival has been disabled.");
                
                if(onComplete != null)
                {
                    // No confirmation UI is shown without a driver; the callback receives Error at
                    // once.
                    onComplete(ESamsungCarnivalResult.Error);
                }
            }
        }
        #endregion Public Interface
    }
}
