/*
 * Drives the title screen. It plays menu music and accepts input after a short delay. On first run
 * it asks for the phone-state permission, records that it asked, and reloads the scene. Play swaps
 * the prompt for a loading view and loads the store scene asynchronously while updating a progress
 * bar.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using PartaGames.Android;

public class TitleScene : MonoBehaviour
{
	public const string READ_PERMISSION = "android.permission.READ_PHONE_STATE";
	[SerializeField]
	private FloatingMessage message;
	[SerializeField]
	private Slider progressBar;
	[SerializeField]
	private GameObject loading;
	[SerializeField]
	private GameObject pressAnyKey;

	private bool canPlay;

	private void Start()
	{
		AudioManager.PlayMusic("bgm_ui", 0.3f);
		Action CanClick = delegate
		{
			canPlay = true;
			
		};
		StartCoroutine (CanClick.After (0.3f));

		// The stored flag defaults to the current permission state, so a permission that is
		// already granted skips the prompt.
		bool isReadPermmsionChecked = PlayerPrefs.GetInt("READ_PERMISSION", PermissionGranterUnity.IsPermissionGranted(READ_PERMISSION) ? 1 : 0) == 1;

		if (!isReadPermmsionChecked)
		{
			FloatCheckPermission ();
		}
	}

	private void FloatCheckPermission()
	{
		message.Float(delegate
		{
			PermissionGranterUnity.GrantPermission(READ_PERMISSION, delegate (string pName, bool isGranted)
			{
				// A denial leaves canPlay false. The flag is stored either way, and the reloaded
				// scene reads it, so the prompt does not appear again.
				canPlay = isGranted;
				if(isGranted)
				{
					Analytics.CustomEvent("READ_PERMISSION");
				}
				PlayerPrefs.SetInt ("READ_PERMISSION", 1);
				SceneManager.LoadScene ("TitleScene");
			});
		});
	}

	public void Play()
	{
		if (!canPlay)
		{
			return;
		}
		pressAnyKey.gameObject.SetActive(false);
		loading.gameObject.SetActive(true);
		StartCoroutine(Starting ());
	}

	private IEnumerator Starting()
	{
		AsyncOperation op = SceneManager.LoadSceneAsync("StoreScene");
		Player player = Player.instance;
		// Updates the bar each frame until loading finishes; progress reaches 1 only when the load
		// completes.
		while(op.progress < 1)
		{
			progressBar.value = op.progress;
			yield return new WaitForEndOfFrame();
		}
	}

	private void ConvertPlayerData()
	{
		FileManager.LoadPlayerData();
	}
}
