using UnityEngine;

public class UIManager : USingleton<UIManager>
{
    public RectTransform CanvasRectTransform;
    public UIController UIController;
    public KeySpamController KeySpamController;
    public UIBlocker Blocker;
    public UIBlocker GameOverBlocker;
    public bool ActivePrompt;

    private Transform m_UIAnchor;
    protected UIManager() { }

    public override void Init()
    {
        base.Init();
    }

    public void SetAnchor(Transform uiAnchor)
    {
        m_UIAnchor = uiAnchor;
        CanvasRectTransform = m_UIAnchor.GetComponent<RectTransform>();
    }
   
    /// <summary>
    /// Looks up the asset and creates an instance of the prefab asset under the UI anchor. 
    /// The name of the instantiated asset is stripped of the (Clone) text automatically created by Unity client pipeline.
    /// </summary>
    /// <typeparam name="T">Type you are expecting.</typeparam>
    /// <param name="assetKey">The name of the asset you want to load.</param>
    /// <returns>The component of the requested type on the instantiated asset.</returns>
    public T Show<T>(string assetKey) where T : Component
    {
        var uiElement = Instantiate(AssetManager.Instance.GetAsset<GameObject>(assetKey));
        uiElement.name = uiElement.name.Replace("(Clone)", string.Empty);

        RectTransform rectTransform = uiElement.GetComponent<RectTransform>();
        rectTransform.SetParent(m_UIAnchor);
        rectTransform.localPosition = Vector3.zero;
        rectTransform.localRotation = Quaternion.identity;
        rectTransform.localScale = Vector3.one;
        rectTransform.sizeDelta = Vector2.zero;
        rectTransform.gameObject.SetActive(true);

        // Returns null when the instance has no component of type T.
        return rectTransform.GetComponent<T>();
    }

    public override void Clear()
    {
        base.Clear();
        UIController = null;
        KeySpamController = null;
        m_UIAnchor = null;
        Blocker = null;
        GameOverBlocker = null;
    }
}
