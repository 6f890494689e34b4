/*
 * Keeps a static stack of scene names so navigation can go back to earlier scenes. ChangeScene
 * pushes the scene being left, but if the target is already on top it pops that entry instead, so
 * returning does not grow the stack. BackToPreviousScene loads the top entry, or the home scene
 * when the stack is empty.
 */
using UnityEngine;
using System.Collections;

public class SceneUtility
{
		
	public static string currentScene;
	public const string homeScene = "Lobby";

	public static System.Collections.Generic.Stack<string> stackScene = new System.Collections.Generic.Stack<string> ();
	public static void AddLastScene (string scene)
	{
		stackScene.Push (scene);
	}

	public static string RemoveLastScene ()
	{
		string s = string.Empty;
		if (stackScene.Count > 0) {
			s = stackScene.Pop ();
		}
		return s;
	}

	public static string ReadLastScene ()
	{
		string s = string.Empty;
		if (stackScene.Count > 0) {
			s = stackScene.Peek ();
		}
		return s;
	}

	public static void ClearAllScene ()
	{
		stackScene.Clear ();
	}
	public static void ChangeScene (string nextScene)
	{
		currentScene = Application.loadedLevelName;
		if (ReadLastScene () == nextScene) {
			RemoveLastScene ();
		} else {
			AddLastScene (currentScene);
		}

		// Poker is tracked under its own name, while Loading, Login and Create Character are not
		// tracked. Every other scene is tracked as the home scene.
		if (nextScene == "Poker") {
			GlobalSystem.instance.TrackScene ("Poker");
		} else if (nextScene == "Loading" || nextScene == "Login" || nextScene == "Create Character") {
		
		} else {
			GlobalSystem.instance.TrackScene (homeScene);
		}

		Resources.UnloadUnusedAssets ();
		currentScene = nextScene;
		Application.LoadLevel (nextScene);
	}

	public static void BackToPreviousScene ()
	{
		if (!string.IsNullOrEmpty (ReadLastScene ())) {
			string s = ReadLastScene ();
			ChangeScene (s);
		} else {
			ChangeScene (homeScene);
		}
	}

	public static void ShowSceneTrack ()
	{
	}
}
