/*
 * Types Text into the attached UI Text one character at a time, pausing Time seconds after each
 * character and appending to any existing text.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ConfessionTextShower : MonoBehaviour
{

    public string Text;
    public float Time = 0.3f;

    // Use this for initialization
    void Start()
    {
        Debug.Log(Text);
        StartCoroutine(AddOneWord());
    }

    IEnumerator AddOneWord()
    {
        foreach (char word in Text)
        {
            gameObject.GetComponent<UnityEngine.UI.Text>().text += word;
            // A 10-character string with Time 0.3 finishes after about 3 seconds.
            yield return new WaitForSeconds(Time);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
