/*
 * Boots the persistent UI as a coroutine, instantiating each singleton prefab only when its
 * instance is still null, so reloading the scene does not create duplicates. Creation runs in two
 * phases split by a wait on GameData, so everything created after the wait can read loaded data in
 * its Awake. The UI Awake methods call CanvasList and LocalizationManager, but neither is created
 * here, so both must already exist when Start runs. At the end it switches on the title screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameUI;

public class GameLoader : MonoBehaviour
{
    public GameObject hardwareButtonManager;

    public GameObject backgroundUI;
    public GameObject titleUI;
    public GameObject topBarUI;
    public GameObject popUpUI;
    public GameObject settingUI;
    public GameObject stageSelectUI;
    public GameObject creditsUI;
    public GameObject localizationBlockerUI;

    public GameObject gameData;

    public GameObject stageManager;
    public GameObject messengerButtonUI;
    public GameObject messengerTopBarUI;
    public GameObject chatRoomListUI;
    public GameObject chatListUI;
    public GameObject selectResponseUI;
    public GameObject messengerInputBlockerUI;
    public GameObject fadeOutFadeInUI;
    public GameObject adStargeUI;

    public GameObject gameOverUI;

    public GameObject openingUI;

    // Use this for initialization
    public IEnumerator Start()
    {
        if(HardwareButtonManager.instance == null)
        {
            Instantiate(hardwareButtonManager);
        }

        if(BackgroundUI.instance == null)
        {
            Instantiate(backgroundUI);            
        }

        if (TitleUI.instance == null)
        {
            Instantiate(titleUI);
        }

        if (TopBarUI.instance == null)
        {
            Instantiate(topBarUI);
        }

        if (PopUpUI.instance == null)
        {
            Instantiate(popUpUI);
        }

        if (SettingUI.instance == null)
        {
            Instantiate(settingUI);
        }

        if (StageSelectUI.instance == null)
        {
            Instantiate(stageSelectUI);
        }

        if (CreditsUI.instance == null)
        {
            Instantiate(creditsUI);
        }

        if (LocalizationBlockerUI.instance == null)
        {
            Instantiate(localizationBlockerUI);
        }

        if(GameData.instance == null)
        {
            Instantiate(gameData);
        }

        // This waits frame by frame until GameData reports ready.
        while(GameData.instance.getIsReady() == false)
        {
            // Yielding null resumes on the next frame, so waiting for GameData does not block
            // rendering; if it never reports ready, nothing after this loop runs.
            yield return null;
        }

        if (StageManager.instance == null)
        {
            Instantiate(stageManager);
        }

        if (MessengerButtonUI.instance == null)
        {
            Instantiate(messengerButtonUI);
        }

        // MessengerTopBarUI is created before ChatListUI, whose OnEnable passes
        // MessengerTopBarUI.instance.backButtonEvent to HardwareButtonManager.
        if (MessengerTopBarUI.instance == null)
        {
            Instantiate(messengerTopBarUI);
        }

        if (ChatRoomListUI.instance == null)
        {
            Instantiate(chatRoomListUI);
        }

        if (ChatListUI.instance == null)
        {
            Instantiate(chatListUI);
        }

        if (SelectResponseUI.instance == null)
        {
            Instantiate(selectResponseUI);
        }

        if (MessengerInputBlockerUI.instance == null)
        {
            Instantiate(messengerInputBlockerUI);
        }

        if (FadeOutFadeInUI.instance == null)
        {
            Instantiate(fadeOutFadeInUI);
        }

        if(ADStageUI.instance == null)
        {
            Instantiate(adStargeUI);
        }

        if(GameOverUI.instance == null)
        {
            Instantiate(gameOverUI);
        }

        if(OpeningUI.instance == null)
        {
            Instantiate(openingUI);
        }

        // The UI Awake methods shown here deactivate their own objects, so the title screen has to
        // be switched on explicitly, with the title top bar set up before the bar becomes active.
        BackgroundUI.instance.gameObject.SetActive(true);
        TitleUI.instance.gameObject.SetActive(true);
        TopBarUI.instance.ShowTitleTopBar();
        TopBarUI.instance.gameObject.SetActive(true);
    }
}
