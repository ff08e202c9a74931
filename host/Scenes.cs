// Builds the scenes in code, as the engine would load them: the persistent objects of the first
// scene, "MainScene" (MainScene.cs) and the level scenes "1" to "25" (Level.cs).
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Build(string name)
	{
		if (name == "MainScene") MainScene();
		else Level(int.Parse(name));
	}

	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		var g = new GameObject(name, components);
		g.transform.SetParent(parent, false);
		return g;
	}

	public static GameObject Obj(string name, GameObject parent, params Type[] components)
	{
		return Obj(name, parent == null ? null : parent.transform, components);
	}

	public static Text Label(string name, GameObject parent, string text = "")
	{
		Text t = Obj(name, parent, typeof(RectTransform)).AddComponent<Text>();
		t.text = text;
		return t;
	}

	// Hides a screen under a CanvasGroup at alpha 0; its show and hide clips, when named, fade it
	// in and out over the given length.
	public static void Hide(GameObject g, string show, string hide, float length)
	{
		CanvasGroup group = g.GetComponent<CanvasGroup>() ?? g.AddComponent<CanvasGroup>();
		group.alpha = 0;
		group.blocksRaycasts = false;
		if (show == null) return;
		Clip(g, show, length, 1);
		Clip(g, hide, length, 0);
	}

	// Gives the object's Animator a clip for each state, trigger or bool value ("Opened=true"):
	// its length, the CanvasGroup alpha it ends on (NaN: none) and the event sent at its end.
	public static Animator Clip(GameObject g, string state, float length, float alpha = float.NaN, string endEvent = null)
	{
		Animator a = g.GetComponent<Animator>() ?? g.AddComponent<Animator>();
		a.clips[state] = new AnimationClip { length = length, alpha = alpha, endEvent = endEvent };
		return a;
	}
}
