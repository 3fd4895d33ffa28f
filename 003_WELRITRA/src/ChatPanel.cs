using TMPro;
using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class ChatPanel : MonoBehaviour
{
    public float textDuration = 999;
    public float elapsed;
    public Image image;
    public TextMeshProUGUI text;
    public RectTransform rectTransform;

    void Reset()
    {
        image = GetComponent<Image>();
        text = GetComponentInChildren<TextMeshProUGUI>();
        rectTransform = GetComponent<RectTransform>();
    }
    
    public void resetDuration()
    {
        elapsed = 0;
        // if it's -1, then it means infinite duration, so dont bother running Update()
        if(textDuration <= 0)
        {
            enabled = false;
        } 
    }
    
     void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= textDuration)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - Time.deltaTime);
            image.color = new Color(image.color.r, image.color.g, image.color.b, image.color.a - Time.deltaTime);
            if (text.color.a <= 0)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
