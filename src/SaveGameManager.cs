using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps SaveGame.data as JSON in a file under Application.persistentDataPath.
/// </summary>
public static class SaveGameManager {
	private const string FileName = "SaveGame.json";
	private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

	private static string SavePath {
		get { return Path.Combine(Application.persistentDataPath, FileName); }
	}

	/// <summary>
	/// Reads the save file; with no file, or one that cannot be read, SaveGame.data is a fresh save.
	/// </summary>
	public static void Load() {
		SaveGame loaded = null;
		if (File.Exists(SavePath)) {
			try {
				loaded = JsonSerializer.Deserialize<SaveGame>(File.ReadAllText(SavePath), options);
			} catch (Exception e) {
				Debug.LogError("Could not read save game: " + e.Message);
			}
		}
		SaveGame.data = loaded ?? new SaveGame();
	}

	public static void Save() {
		if (SaveGame.data == null) {
			SaveGame.data = new SaveGame();
		}
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(SavePath, JsonSerializer.Serialize(SaveGame.data, options));
	}
}
