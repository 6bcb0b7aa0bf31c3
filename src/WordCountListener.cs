using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets this RectTransform's width every frame from the character count of Text.
/// </summary>
public class WordCountListener : MonoBehaviour
{
    public Text Text;
    public bool IsShower = false;

    void Update ()
    {
        //字数检查
        int wordCount = Text.text.Length;
        Vector2 vect;
        vect = gameObject.GetComponent<RectTransform>().sizeDelta;
        // Width is 50 per character, at least 150 and at most 800, so 5 characters give 250. Empty
        // text gives 0 when IsShower is set, otherwise 350.
        vect.x = 50 * wordCount;
        if (vect.x < 150)
            vect.x = 150;
        if (wordCount == 0)
            vect.x = IsShower ? 0 : 350;
        if (vect.x > 800)
            vect.x = 800;
        gameObject.GetComponent<RectTransform>().sizeDelta = vect;
    }
}
