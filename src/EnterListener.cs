/*
 * Sets the input field's height from its line count and is meant to be called when the text
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnterListener : MonoBehaviour
{

    public void CheckEnter()
    {
        //检查Input Field中\n的数量
        int enterCount = 0;
        string str = gameObject.GetComponent<InputField>().text;
        for (int i = 0; i < str.Length; i++)
        {
            char k = str[i];
            if (k == '\n')
                enterCount++;
        }

        //根据Input Field中的\n数量对应改变长度
        Vector2 vect;
        vect = gameObject.GetComponent<RectTransform>().sizeDelta;
        // One line is 50 high and each newline adds 50, capped at 350. Two newlines give 150; six
        // or more give 350.
        vect.y = 50 + 50*enterCount;
        if (vect.y > 350)
            vect.y = 350;
        gameObject.GetComponent<RectTransform>().sizeDelta = vect;

    }
}
