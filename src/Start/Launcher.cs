using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

// The start of the game: what the player would do on opening the build. It declares the input
// settings, registers the two scenes (0 loading, 1 main) and loads scene 0; the loading scene's
// Preloader then loads the main scene. Typed commands come from standard input.
public static class Launcher
{
	public static void Main(string[] args)
	{
		load();
		EngineHost.Run(Console.In, true);
	}

	public static void load()
	{
		EngineHost.Reset();
		declareInput();
		// The project's script execution order: the menu items, then the menu, then the game, which
		// loads the saved data that the other scripts' Start reads.
		EngineHost.SetExecutionOrder(typeof(Welcome3DItem), -3);
		EngineHost.SetExecutionOrder(typeof(Gui3D), -2);
		EngineHost.SetExecutionOrder(typeof(Game), -1);
		EngineHost.RegisterScene(0, loadingScene);
		EngineHost.RegisterScene(1, MainScene.build);
		SceneManager.LoadSceneAsync(0);
	}

	// The project's input settings: arrows and WASD steer and drive, Space and Return submit,
	// Backspace cancels, C camera, R restart; the pad's buttons and axes.
	static void declareInput()
	{
		EngineHost.DefineAxis("HorizontalKey", KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.A, KeyCode.D);
		EngineHost.DefineAxis("VerticalKey", KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.S, KeyCode.W);
		EngineHost.DefineAxis("Mouse X", KeyCode.None, KeyCode.None);
		EngineHost.DefineAxis("Mouse Y", KeyCode.None, KeyCode.None);
		EngineHost.DefineButton("Submit", KeyCode.Space, KeyCode.Return, KeyCode.JoystickButton0);
		EngineHost.DefineButton("Cancel", KeyCode.Backspace, KeyCode.JoystickButton1);
		EngineHost.DefineButton("Restart", KeyCode.R, KeyCode.JoystickButton2);
		EngineHost.DefineButton("Camera", KeyCode.C, KeyCode.JoystickButton3);
		EngineHost.DefineButton("LeftShoulder", KeyCode.JoystickButton4);
		EngineHost.DefineButton("RightShoulder", KeyCode.JoystickButton5);
		EngineHost.DefineButton("Start", KeyCode.JoystickButton7);
		for (int i = 1; i <= 10; i++)
			EngineHost.DefineAxis("Joy Axis " + i, KeyCode.None, KeyCode.None, KeyCode.None, KeyCode.None, i);
	}

	static void loadingScene()
	{
		GameObject go = Build.obj("Loading");
		Build.camera("LoadingCamera", go.transform);
		Text txt = Build.text("LoadingText", go.transform);
		go.AddComponent<Preloader>().txt = txt;
		Build.activate();
	}
}
