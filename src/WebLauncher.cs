/*
 * Logs the URL field and then opens it through Application.OpenURL, either when OpenURL is called
 * or when the object's collider is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class WebLauncher : MonoBehaviour
{
	public string URL;
	
	public void OpenURL()
	{
		// Only a null URL is skipped, and in that case nothing is logged either.
		if (URL != null)
		{
			Debug.Log(URL);
			Application.OpenURL(URL);
		}
	}

	void OnMouseDown(){
		if (URL != null)
		{
			Debug.Log(URL);
			Application.OpenURL(URL);
		}
	}
}
