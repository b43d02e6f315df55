/*
 * On start, hides the banner through Singleton and loads the Game scene.
 */
using UnityEngine;

public class LoadingController : MonoBehaviour
{
	void Start()
	{
		Singleton.instance.HideBanner();
		Application.LoadLevel("Game");
	}
}
