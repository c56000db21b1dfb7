// A fresh game for each test: an empty world, its own save folder, every scene builder registered.
using System;
using System.IO;
using UnityEngine;

public static class World {
	public static void New() {
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Scenes.RegisterAll();
	}
}
