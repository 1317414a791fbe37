/*
 * Keeps the open UI layers as a static stack shared by every LayoutController, along with the
 * current and previous scene. Each push or pop sets CurrentUIState from the top entry, and
 * LoadNewScene restarts the stack with one Main layer.
 */
using System.Collections.Generic;
using UnityEngine;

public struct LayoutState
{
	public UIStates State;
	public string Name;
	public GameObject Element;
}

public enum SceneState
{
	Shake,
	StartUp,
	SongMenu,
	MainMenu,
	Game,
	Store,
	Recovery,
	DailyChallenge,
	DailyChallengeAnswers,
	AnswerSheet,
	Tutorial,
	Achievement,
	Party,
	MainMenu1,
	SongBook1,
	None,
	SongBook,
}

internal class LayoutController : MonoBehaviourBase, ICanvasRaycastFilter
{
	public UIStates State = UIStates.Default;

	private static List<LayoutState> layoutQueue = new List<LayoutState>();

	public static SceneState PreviousScene = SceneState.StartUp;

	public static SceneState CurrentScene = SceneState.StartUp;

	private static UIStates currentUIState = UIStates.Default;

	public static UIStates CurrentUIState
	{
		get
		{
			return currentUIState;
		}
		set
		{
			currentUIState = value;
		}
	}

	public bool IsRaycastLocationValid(Vector2 Positon, Camera Camera)
	{
		// Only the GameObject stored as Element of the top entry passes, so objects of lower
		// layers get no pointer hits while a layer sits above them.
		return base.gameObject == layoutQueue[layoutQueue.Count - 1].Element;
	}

	public static LayoutState GetCurrentLayout()
	{
		if (layoutQueue.Count > 0)
		{
			return layoutQueue[layoutQueue.Count - 1];
		}
		// With no layers, the default entry has a null Name and Element.
		return default(LayoutState);
	}

	public static void LoadNewScene(SceneState newScene, GameObject element = null)
	{
		ClearLayouts();
		PushLayout(UIStates.Main, string.Empty, element);
		// Reloading the same scene leaves PreviousScene untouched.
		if (newScene != CurrentScene)
		{
			PreviousScene = CurrentScene;
		}
		CurrentScene = newScene;
		currentUIState = UIStates.Main;
	}

	public static void ClearLayouts()
	{
		layoutQueue.Clear();
	}

	public static void PushLayout(UIStates state, string name = "", GameObject element = null)
	{
		currentUIState = state;
		LayoutState item = default(LayoutState);
		item.State = state;
		item.Name = name;
		item.Element = element;
		layoutQueue.Add(item);
	}

	public static void PopLayout()
	{
		layoutQueue.RemoveAt(layoutQueue.Count - 1);
		// Expects at least two entries, since the state is read from the entry left on top.
		currentUIState = layoutQueue[layoutQueue.Count - 1].State;
	}
}
