/*
 * Keeps only the object named "room" active when a HutManager instance exists, otherwise only the
 * one named "out", and fills the label from the stored notice when enabled.
 */
using UnityEngine;

public class NoticeShower : MonoBehaviour
{

	public UILabel Label;
	// Use this for initialization
	void Start()
	{
		if (HutManager.Instance != null)
		{
			if (this.gameObject.name == "room")
			{
				this.gameObject.SetActive(true);
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
		else
		{
			if (this.gameObject.name == "out")
			{
				this.gameObject.SetActive(true);
			}
			else
			{
				this.gameObject.SetActive(false);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnEnable()
	{
		Label = this.gameObject.GetComponent<UILabel>();
		// An empty or missing notice leaves the label text unchanged.
		if (!string.IsNullOrEmpty(PlayerPrefs.GetString("notice")))
		{
			Label.text = PlayerPrefs.GetString("notice");
		}
	}
}
