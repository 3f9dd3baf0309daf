/*
 * Sets up the persistent managers in a fixed order, creating each prefab only while its singleton
 * instance is null. Camera control and localization come first, and the rest wait until
 * localization reports ready; the entry UI is shown last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EntryLoader : MonoBehaviour {

    public GameObject cameraControl;
    public GameObject localizationManager;
    public GameObject canvasList;
    public GameObject entryUI;
    public GameObject soundManager;
    public GameObject adsManager;

    // Use this for initialization
    IEnumerator Start() {
        if (CameraControl.instance == null) {
            Instantiate(cameraControl);
        }
        // Awake runs during Instantiate and sets instance, so it is non-null here; panning and
        // zooming stay off until something re-enables it.
        CameraControl.instance.enabled = false;

        if (LocalizationManager.instance == null) {
            Instantiate(localizationManager);
        }
        while (!LocalizationManager.instance.GetIsReady()) {
            yield return null;
        }

        if (CanvasList.instance == null) {
            Instantiate(canvasList);
        }
        if (GameUI.EntryUI.instance == null) {
            Instantiate(entryUI);
        }

        if (SoundManager.instance == null) {
            Instantiate(soundManager);
        }
        if (AdsManager.instance == null) {
            Instantiate(adsManager);
        }

        GameUI.EntryUI.instance.gameObject.SetActive(true);
    }
}
