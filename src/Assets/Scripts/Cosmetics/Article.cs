/*
 * Wraps the Text labels of one news entry as string properties, so callers set date, title,
 * message and link label through plain strings, and opens the stored url when asked.
 */
using UnityEngine;
using UnityEngine.UI;

public class Article : MonoBehaviour
{
	// Exposed in the inspector for performance benefits
	public Text postDateTM;
	public Text titleTM;
	public Text messageTM;
	public string url;
	public Text urlTextTM;

	public string date {
		get { return postDateTM.text; }
		set { postDateTM.text = value; }
	}

	public string title {
		get { return titleTM.text; }
		set { titleTM.text = value; }
	}

	public string message {
		get { return messageTM.text; }
		set { messageTM.text = value; }
	}

	public string urlText {
		get { return urlTextTM.text; }
		set { urlTextTM.text = value; }
	}

	public void OpenURL()
	{
		// The url is opened only when it fails the IsNullOrEmpty check, so an entry without a link
		// does nothing when clicked.
		if (!url.IsNullOrEmpty())
		{
			Application.OpenURL(url);
		}
	}

}
