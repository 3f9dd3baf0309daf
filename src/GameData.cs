/*
 * Loads the game's static content once and keeps it for the whole session in a single persistent
 * object. Awake builds the object maps from the assigned prefabs and sprites, and then a coroutine
 * reads nine JSON files from StreamingAssets one after another, filling one id-keyed dictionary
 * per file. Other code reads the maps through the static instance and should check getIsReady
 * first. Each JSON-based map is null until its section runs, and isReady turns true only after the
 * last file.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

public class GameData : MonoBehaviour {

    public static GameData instance;

    /// <summary>
    /// Each prefab here is instantiated once at load, and its asset name becomes its key in
    /// SituationGameObjectMap.
    /// </summary>
    public GameObject[] situationPrefabList;
    /// <summary>
    /// Sprites are indexed by their asset name in ProfileImageUIImageMap.
    /// </summary>
    public Sprite[] profileImageList;

    private Dictionary<string, StageItem> stageMap;
    /// <summary>
    /// Each property returns the live dictionary, not a copy, so changes made by any caller are
    /// seen by all.
    /// </summary>
    public Dictionary<string, StageItem> StageMap {  get { return stageMap; } }

    private Dictionary<string, ChatRoomItem> chatRoomMap;
    public Dictionary<string, ChatRoomItem> ChatRoomMap { get { return chatRoomMap; } }

    private Dictionary<string, string> situationPrefabMap;
    /// <summary>
    /// Values are fileName strings from situation_prefab.json, not objects.
    /// </summary>
    public Dictionary<string, string> SituationPrefabMap { get { return situationPrefabMap; } }

    private Dictionary<string, GameObject> situationGameObjectMap;
    public Dictionary<string, GameObject> SituationGameObjectMap { get { return situationGameObjectMap; } }

    private Dictionary<string, MessageItem> messageMap;
    public Dictionary<string, MessageItem> MessageMap { get { return messageMap; } }

    private Dictionary<string, UserItem> userMap;
    public Dictionary<string, UserItem> UserMap { get { return userMap; } }

    private Dictionary<string, string> profileImageMap;
    /// <summary>
    /// Like SituationPrefabMap, this maps an id to a fileName string, taken from
    /// profile_image.json.
    /// </summary>
    public Dictionary<string, string> ProfileImageMap { get { return profileImageMap; } }

    private Dictionary<string, Sprite> profileImageUIImageMap;
    public Dictionary<string, Sprite> ProfileImageUIImageMap { get { return profileImageUIImageMap; } }

    private Dictionary<string, ResponseMessageItem> responseMessageMap;
    public Dictionary<string, ResponseMessageItem> ResponseMessageMap { get { return responseMessageMap; } }
    private Dictionary<string, ResponseChoiceItem> responseChoiceMap;
    public Dictionary<string, ResponseChoiceItem> ResponseChoiceMap { get { return responseChoiceMap; } }

    private Dictionary<string, AchievementItem> achievementMap;
    public Dictionary<string, AchievementItem> AchievementMap { get { return achievementMap; } }

    /// <summary>
    /// Set only at the end of LoadFile. It stays false if any file fails to parse or repeats an id,
    /// because the exception ends the coroutine.
    /// </summary>
    private bool isReady;

    // Use this for initialization
    private void Awake() {
        if (instance == null) {
            instance = this;
        }
        // A later copy, for example from reloading a scene that contains this object, is destroyed
        // and returns early. The data is never loaded twice, and the maps keep their first
        // contents.
        if (instance != this) {
            Destroy(this.gameObject);
            return;
        }

        // Loading starts in Awake, before the DontDestroyOnLoad call.
        LoadData();

        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Builds the two object maps synchronously and then starts LoadFile; Awake returns before any
    /// JSON has been read.
    /// </summary>
    void LoadData() {
        
        // situationPrefab -> Prefab (only 1 instance)
        situationGameObjectMap = new Dictionary<string, GameObject>();
        for (int i = 0; i < situationPrefabList.Length; i++) {
            // Each prefab gets one live copy that survives scene loads and stays hidden until
            // something activates it.
            GameObject instantiatedSituationObject = Instantiate(situationPrefabList[i]);

            // Keyed by the prefab asset's name, not the clone's, which gets a "(Clone)" suffix;
            // two prefabs with the same name make Add throw.
            situationGameObjectMap.Add(situationPrefabList[i].name, instantiatedSituationObject);
            DontDestroyOnLoad(instantiatedSituationObject);

            instantiatedSituationObject.SetActive(false);
        }
        
        // Make profile image object map
        profileImageUIImageMap = new Dictionary<string, Sprite>();
        for (int i = 0; i < profileImageList.Length; i++) {
            profileImageUIImageMap.Add(profileImageList[i].name, profileImageList[i]);
        }

        StartCoroutine(LoadFile());
    }

    /// <summary>
    /// Polled by callers to learn when every map from LoadFile exists.
    /// </summary>
    public bool getIsReady() {
        return isReady;
    }

    /// <summary>
    /// Each of the nine sections follows one pattern: create a fresh dictionary, load the file
    /// text, parse it with JsonUtility into its wrapper class, then add every array element by id.
    /// </summary>
    IEnumerator LoadFile() {
        // Make Stage Items
        stageMap = new Dictionary<string, StageItem>();
        //load file
        string filePath = Path.Combine(Application.streamingAssetsPath, "stage.json");
        string itemJson;
        // A path containing "://" is a URL, as streamingAssetsPath is on some platforms, and File
        // can't read it. It is fetched with UnityWebRequest while the coroutine waits one or more
        // frames; otherwise the file is read synchronously within the same frame.
        if (filePath.Contains("://")) {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            itemJson = www.downloadHandler.text;
            // Dispose releases the request's native resources once the text has been copied out.
            www.Dispose();
        } else {
            itemJson = File.ReadAllText(filePath);
        }
        StageData loadedData = JsonUtility.FromJson<StageData>(itemJson);
        for (int i = 0; i < loadedData.stages.Length; i++) {
            // Keys come from each item's own id, so ids must be unique within the file.
            stageMap.Add(loadedData.stages[i].id, loadedData.stages[i]);
        }

        // Make chatRoom Items
        chatRoomMap = new Dictionary<string, ChatRoomItem>();
        //load file
        filePath = Path.Combine(Application.streamingAssetsPath, "chat_room.json");
        if (filePath.Contains("://")) {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            itemJson = www.downloadHandler.text;
            www.Dispose();
        }  else  {
            itemJson = File.ReadAllText(filePath);
        }
        ChatRoomData chatRoomData = JsonUtility.FromJson<ChatRoomData>(itemJson);
        for (int i = 0; i < chatRoomData.chatRooms.Length; i++) {
            chatRoomMap.Add(chatRoomData.chatRooms[i].id, chatRoomData.chatRooms[i]);
        }

        // Make situation prefab items
        situationPrefabMap = new Dictionary<string, string>();
        
        //load file
        filePath = Path.Combine(Application.streamingAssetsPath, "situation_prefab.json");
        if (filePath.Contains("://")) {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            itemJson = www.downloadHandler.text;
            www.Dispose();
        } else {
            itemJson = File.ReadAllText(filePath);
        }
        SituationPrefabData situationPrefabData = JsonUtility.FromJson<SituationPrefabData>(itemJson);
        for (int i = 0; i < situationPrefabData.situationPrefabs.Length; i++) {
            // Only each entry's id and fileName are kept, and the parsed wrapper objects are
            // dropped.
            situationPrefabMap.Add(situationPrefabData.situationPrefabs[i].id, situationPrefabData.situationPrefabs[i].fileName);
        }

        // Make Message Items
        messageMap = new Dictionary<string, MessageItem>();
        //load file
        filePath = Path.Combine(Application.streamingAssetsPath, "message.json");
        if (filePath.Contains("://")) {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            itemJson = www.downloadHandler.text;
            www.Dispose();
        } else {
            itemJson = File.ReadAllText(filePath);
        }
        MessageData messageData = JsonUtility.FromJson<MessageData>(itemJson);
        for (int i = 0; i < messageData.messages.Length; i++) {
            messageMap.Add(messageData.messages[i].id, messageData.messages[i]);
        }
        
        // Make User Items
        userMap = new Dictionary<string, UserItem>();
        //load file
        filePath = Path.Combine(Application.streamingAssetsPath, "user.json");
        if (filePath.Contains("://")) {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            itemJson = www.downloadHandler.text;
            www.Dispose();
        } else {
            itemJson = File.ReadAllText(filePath);
        }
        UserData userData = JsonUtility.FromJson<UserData>(itemJson);
        for (int i = 0; i < userData.users.Length; i++) {
            userMap.Add(userData.users[i].id, userData.users[i]);
        }

        // Make profileImage Items
        profileImageMap = new Dictionary<string, string>();
        //load file
        filePath = Path.Combine(Application.streamingAssetsPath, "profile_image.json");
        if (filePath.Contains("://")) {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            itemJson = www.downloadHandler.text;
            www.Dispose();
        } else {
            itemJson = File.ReadAllText(filePath);
        }
        ProfileImageData profileImageData = JsonUtility.FromJson<ProfileImageData>(itemJson);
        for (int i = 0; i < profileImageData.profileImages.Length; i++) {
            profileImageMap.Add(profileImageData.profileImages[i].id, profileImageData.profileImages[i].fileName);
        }

        // Make ResponseMessage Items
        responseMessageMap = new Dictionary<string, ResponseMessageItem>();
        //load file
        filePath = Path.Combine(Application.streamingAssetsPath, "response_message.json");
        if (filePath.Contains("://")) {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            itemJson = www.downloadHandler.text;
            www.Dispose();
        } else {
            itemJson = File.ReadAllText(filePath);
        }
        ResponseMessageData responseMessageData = JsonUtility.FromJson<ResponseMessageData>(itemJson);
        for (int i = 0; i < responseMessageData.responseMessages.Length; i++) {
            responseMessageMap.Add(responseMessageData.responseMessages[i].id, responseMessageData.responseMessages[i]);
        }

        // Make ResponseChoice Items
        responseChoiceMap = new Dictionary<string, ResponseChoiceItem>();
        //load file
        filePath = Path.Combine(Application.streamingAssetsPath, "response_choice.json");
        if (filePath.Contains("://")) {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            itemJson = www.downloadHandler.text;
            www.Dispose();
        } else {
            itemJson = File.ReadAllText(filePath);
        }
        ResponseChoiceData responseChoiceData = JsonUtility.FromJson<ResponseChoiceData>(itemJson);
        for (int i = 0; i < responseChoiceData.responseChoices.Length; i++) {
            responseChoiceMap.Add(responseChoiceData.responseChoices[i].id, responseChoiceData.responseChoices[i]);
        }

        // Make Achievement Items
        achievementMap = new Dictionary<string, AchievementItem>();
        //load file
        filePath = Path.Combine(Application.streamingAssetsPath, "achievement.json");
        if (filePath.Contains("://")) {
            UnityWebRequest www = UnityWebRequest.Get(filePath);
            yield return www.SendWebRequest();
            itemJson = www.downloadHandler.text;
            www.Dispose();
        } else {
            itemJson = File.ReadAllText(filePath);
        }
        AchievementData achievementData = JsonUtility.FromJson<AchievementData>(itemJson);
        for (int i = 0; i < achievementData.achievements.Length; i++) {
            achievementMap.Add(achievementData.achievements[i].id, achievementData.achievements[i]);
        }

        // Reached only after all nine files have been parsed and added, in the order above.
        isReady = true;
    }

}
