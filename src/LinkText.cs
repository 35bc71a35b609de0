/*
 * Turns a UI Text into a clickable link: Start clones the Text into a child "Underline" stretched
 * over it and filled with underscores to match its width, then hooks a Button whose click opens
 * linkURL; OnDestroy removes the clone.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LinkText : MonoBehaviour
{
    Text linkText;
    public string linkURL;

    Text underline;

    void Awake()
    {
        linkText = GetComponent<Text>();
    }

    void Start()
    {
        CreateLink(linkText, onButtonClick);
    }

    public void CreateLink(Text text, UnityAction onClickBtn)
    {
        if (text == null)
            return;

        underline = Instantiate(text);
        // The clone copies this LinkText, which would otherwise run its own Start and spawn
        // another underline.
        DestroyImmediate(underline.GetComponent<LinkText>());
        underline.name = "Underline";
        underline.transform.SetParent(text.transform);
        RectTransform rectTransform = underline.rectTransform;
        rectTransform.anchoredPosition3D = Vector3.zero;
        rectTransform.offsetMax = Vector2.zero;
        rectTransform.offsetMin = Vector2.zero;
        rectTransform.anchorMax = Vector2.one;
        rectTransform.anchorMin = Vector2.zero;
        rectTransform.SetScaleX(1f);
        rectTransform.SetScaleY(1f);

        underline.text = "_";
        float underlineWidth = underline.preferredWidth;
        float textWidth = text.preferredWidth;
        // E.g. text 96 wide and "_" 8 wide gives 12, so the loop adds 11 to the first.
        int count = Mathf.RoundToInt(textWidth / underlineWidth);
        for (int i = 1; i < count; i++)
            underline.text += "_";

        Button button = text.gameObject.GetComponent<Button>();
        if (button == null)
            button = text.gameObject.AddComponent<Button>();

        // Each CreateLink call adds one more listener.
        button.onClick.AddListener(onClickBtn);
    }

    void onButtonClick()
    {
        if (!string.IsNullOrEmpty(linkURL))
            Application.OpenURL(linkURL);
    }

    void OnDestroy()
    {
        if(underline != null)
            Destroy(underline.gameObject);
    }
}
