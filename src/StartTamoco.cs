/*
 * Reads an API id and secret from MELTALOR.SDKInfo. If both are present, it waits for the
 * "StartAgeDependentPlugins" event before passing them to an Android proximity service through
 * Java calls. A static flag makes the native setup run at most once per process, even across
 * several instances or repeated events.
 */
using UnityEngine;

public class StartTamoco : MonoBehaviour 
{
	/// <summary>
	/// Static, so it is shared by every instance and survives scene reloads.
	/// </summary>
	private static bool isInited;
    private string apiId = string.Empty;
    private string apiSecret = string.Empty;

    void Awake()
    {
        apiId = MELTALOR.SDKInfo.GetKey("tamocoapiid");
        apiSecret = MELTALOR.SDKInfo.GetKey("tamocoapisecret");

        if (string.IsNullOrEmpty(apiId) || string.IsNullOrEmpty(apiSecret))
            return;

		// Removing before adding keeps this delegate registered at most once.
		LANRIDOREventManager.RemoveEventListener("StartAgeDependentPlugins", StartPlugin);
		LANRIDOREventManager.AddEventListener("StartAgeDependentPlugins", StartPlugin);
    }

	void StartPlugin()
	{
		if (!isInited)
			Init ();
	}

    private void Init()
    {
		// The flag is set before the native calls, so a failed setup is not retried.
		isInited = true;

        try
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {

                AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                using (AndroidJavaClass javaClass = new AndroidJavaClass("co.tamo.proximity.ProximityServiceManager"))
                {
                    javaClass.CallStatic("setApiIdAndSecret", currentActivity, apiId, apiSecret);
                    javaClass.CallStatic("onApplicationCreate", currentActivity);
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }
}
