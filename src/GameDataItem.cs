/*
 * Serializable shapes for JsonUtility: each *Data class wraps one array, and that field's name
 * must match the top-level key in its JSON file, because JsonUtility parses only objects, not bare
 * arrays.
 */
using UnityEngine;

[System.Serializable]
public class MessageData {
    public MessageItem[] messages;
}
[System.Serializable]
public class MessageItem {
    /// <summary>
    /// Used as the key in GameData.MessageMap.
    /// </summary>
    public string id;
    public string chatRoomId;
    public string userId;
    public string localizationMessage;
    public int MessageSize;
    public string sendTime;
}

[System.Serializable]
public class ChatRoomData {
    public ChatRoomItem[] chatRooms;
}
[System.Serializable]
public class ChatRoomItem {
    public string id;
    public string localizationName;
    public string[] messageIds;
    public string profileImageId;
}

[System.Serializable]
public class ProfileImageData {
    public ProfileImageItem[] profileImages;
}

[System.Serializable]
public class AchievementData {
    public AchievementItem[] achievements;
}
[System.Serializable]
public class AchievementItem {
    public string id;
    public string achievementId;
}
