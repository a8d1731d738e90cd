/*
 * Boots the app. It activates the Facebook SDK, initialising it first if needed, and starts
 * SRDebug only in debug builds. It initialises each manager singleton in a fixed order during
 * Awake, then loads the Root scene in Start.
 */
using UnityEngine;
using Facebook.Unity;

public class StartupController : MonoBehaviour {

    void Awake () {

        if (FB.IsInitialized) {
            FB.ActivateApp();
        } else {
          // ActivateApp runs inside the init callback because it requires the SDK to be
          // initialised.
          FB.Init(() => { FB.ActivateApp(); }, null, null);
        }
        
       if (Debug.isDebugBuild) {
            SRDebug.Init ();
        }

        ConfigManager.Instance.Initialize();
        NameManager.Instance.Initialize();
        ShopManager.Instance.Initialize();
        AnalyticsManager.Instance.Initialize();
        AdsManager.Instance.Initialize();
        ShareManager.Instance.Initialize();
        ReminderManager.Instance.Initialize();
        SpriteManager.Instance.Initialize();
        InputManager.Instance.Initialize();
        PermissionManager.Instance.Initialize();
        GameManager.Instance.Initialize();
        QualityManager.Instance.Initialize();
    }

    void Start() {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Root");
    }
}
