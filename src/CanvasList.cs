using UnityEngine;

public class CanvasList : MonoBehaviour
{
    public static CanvasList instance = null;

    public RectTransform[] contaniners;
    public RectTransform topMargin;
    public RectTransform bottomMargin;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void addChild(int index, GameObject child)
    {
        if(index >= contaniners.Length)
        {
            return;
        }

        child.transform.SetParent(contaniners[index].gameObject.transform, false);
    }

    public void updateSafeArea()
    {
        float stretchSize = 0;
#if UNITY_EDITOR_WIN
#elif UNITY_ANDROID
        if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_SHOW_BANNER, true))
        {
            stretchSize = GoogleMobileAds.Api.AdSize.Banner.Height * (Screen.dpi / 160);
        }
#elif UNITY_IOS
        if (SecurityPlayerPrefs.GetBool(SecurityPlayerPrefs.Keys.IS_SHOW_BANNER, true))
        {
            stretchSize = GoogleMobileAds.Api.AdSize.Banner.Height * (Screen.dpi / 160);
        }
#else
#endif

        Rect safeArea = Screen.safeArea;

        Vector2 minAnchor = safeArea.position;
        Vector2 maxAnchor = safeArea.position + safeArea.size;
        
        for (int i = 0; i < contaniners.Length; i++)
        {
            contaniners[i].offsetMin = new Vector2(contaniners[i].offsetMin.x, minAnchor.y + stretchSize);
            contaniners[i].offsetMax = new Vector2(contaniners[i].offsetMax.x, -(Screen.height - maxAnchor.y));
        }

        bottomMargin.sizeDelta = new Vector2(bottomMargin.sizeDelta.x, minAnchor.y + stretchSize);
        topMargin.sizeDelta = new Vector2(topMargin.sizeDelta.x, (Screen.height - maxAnchor.y));
    }
}
