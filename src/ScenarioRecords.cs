/*
 * Declares the serializable scenario records. Each Data class wraps an array of Item records, and
 * items refer to one another by string id: a stage, for example, lists chat room ids and a
 * response message id, and that message's responseChoiceIds name choice records.
 */
using UnityEngine;
using SimpleJSON;
using System;

[Serializable]
public class ProfileImageItem
{
    public string id;
    public string fileName;
}

[Serializable]
public class ResponseChoiceData
{
    public ResponseChoiceItem[] responseChoices;
}

[Serializable]
public class ResponseChoiceItem
{
    public string id;
    public string localizationChoice;
    public string[] gameOverMessageIds;
    public string localizationGameOverMessage;
    public string localizationGameOverReason;
    public string achievementId;
    public string nextResponseMessageId;
    public string localizationGameClearMessage;
    public string localizationGameClearReason;
    public string overChatRoomId;
    public string[] messageIds;
    public string[] situationMessageIds;
    public string situationPrefabId;
    public bool isActiveViewSituation;
    public bool isRateUs;
}

[Serializable]
public class ResponseMessageData
{
    public ResponseMessageItem[] responseMessages;
}

[Serializable]
public class ResponseMessageItem
{
    public string id;
    public string chatRoomId;
    public string[] responseChoiceIds;
}

[Serializable]
public class SituationPrefabData
{
    public SituationPrefabItem[] situationPrefabs;
}

[Serializable]
public class SituationPrefabItem
{
    public string id;
    public string fileName;
}

[Serializable]
public class StageData
{
    public StageItem[] stages;
}

[Serializable]
public class StageItem
{
    public string id;
    public string[] chatRoomIds;
    public string responseMessageId;
    public string situationPrefabId;
}

[Serializable]
public class UserData
{
    public UserItem[] users;
}

[Serializable]
public class UserItem
{
    public string id;
    /// <summary>
    /// ChatOtherUI passes this to LocalizationManager.GetLocalizedValue, so it holds a lookup key
    /// rather than display text.
    /// </summary>
    public string localizationName;
    /// <summary>
    /// Key into GameData.ProfileImageMap, whose value in turn keys the sprite map.
    /// </summary>
    public string profileImageId;
}
