/*
 * Switches the game between stages. LoadStage resets the previous stage through quitGame, then
 * looks up the stage in GameData, shows its situation object, plays the alarm, optionally
 * vibrates, enables the camera and fills the chat rooms and response choices. Situation objects
 * already exist and are only activated and deactivated; updateSituation swaps the visible one
 * during a stage.
 */
using UnityEngine;

public class StageManager : MonoBehaviour
{
    public static StageManager instance;

    private StageItem stageItem;
    private GameObject situationGameObject;

    public GameObject SituationGameObject 
    { 
        get
        {
            return situationGameObject; 
        }
    }

    private void Awake()
    {
        if (instance == null)
            instance = this;
        if (instance != this)
            Destroy(gameObject);
        DontDestroyOnLoad(gameObject);
    }

    public void LoadStage(string stageId)
    {
        quitGame();
        stageItem = GameData.instance.StageMap[stageId];
        // Two lookups: the stage's situation prefab id maps to a prefab, which keys the already
        // created object for it.
        situationGameObject = GameData.instance.SituationGameObjectMap[GameData.instance.SituationPrefabMap[stageItem.situationPrefabId]];
        situationGameObject.SetActive(true);
        SoundManager.instance.PlaySingle(SoundManager.EfxType.ALARM);

        // Vibration is off unless the player has saved it on.
        if(SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_ENABLE_VIBRATION,false))
            Handheld.Vibrate();
        CameraControl.instance.enabled = true;
        CameraControl.instance.moveCameraToStartPosition();
        
        string[] chatRoomIds = stageItem.chatRoomIds;
        for (int i = 0; i < chatRoomIds.Length; i++)
        {
            GameUI.ChatRoomListUI.instance.setChatRoom(GameData.instance.ChatRoomMap[chatRoomIds[i]]);
        }

        GameUI.SelectResponseUI.instance.SetResponseMessage(GameData.instance.ResponseMessageMap[stageItem.responseMessageId]);

    }


    public void quitGame()
    {
        if (situationGameObject != null)
        {
            situationGameObject.SetActive(false);
        }

        GameUI.MessengerButtonUI.instance.DeleteAlertCount();
        GameUI.MessengerTopBarUI.instance.IsInvokeOnceAction=true;
        GameUI.SelectResponseUI.instance.DeleteResponseChoice();

        stageItem = null;

        GameUI.ChatRoomListUI.instance.unActiveAllChatRoom();
        GameUI.SelectResponseUI.instance.IsActiveViewSituation = false;
        CameraControl.instance.enabled = false;

    }


    /// <summary>
    /// Needs a stage loaded first, since it deactivates the current situation object without a null
    /// check.
    /// </summary>
    public void updateSituation(string situationPrefabId)
    {
        situationGameObject.gameObject.SetActive(false);
        situationGameObject = GameData.instance.SituationGameObjectMap[GameData.instance.SituationPrefabMap[situationPrefabId]];
        situationGameObject.SetActive(true);
    }
}
