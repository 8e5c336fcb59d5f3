/*
 * A persistent object that creates the Tapstream instance with a default config at start, except
 * in Amazon builds.
 */
using UnityEngine;

public class TapStreamManager : MonoBehaviour {

    void Awake() {
        DontDestroyOnLoad(this);
    }

    void Start () {
            if (Constants.isAmazonBuild == false) {
                Tapstream.Config config = new Tapstream.Config();
                Tapstream.Create("YOUR_TAPSTREAM_ACCOUNT", "YOUR_TAPSTREAM_SDK_SECRET", config);
            }
	}
}
