using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// The high-score table, kept in a local file: scoresFile, which the HIGHSCORES_FILE environment variable
/// sets. Lines are "score[tab]name", best first.
/// </summary>
public class HighScores : MonoBehaviour
{
	public static bool showing = false;
	public static bool namePrompt = false;
	public static bool scoreUploaded = false;
	/// <summary>
	/// Every score may go in the table, not only one that beats its last entry.
	/// </summary>
	public static bool alwaysUpload = false;
	public static int scoreToUpload = 0;
	public static int maxScores = 10;
	public static string scoresFile = Environment.GetEnvironmentVariable("HIGHSCORES_FILE") ?? "highscores.txt";
	
	private static List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();
	
	public Button btnClose = new Button { text = "Close", alignment = AlignableArea.Alignment.Bottom, offset = new Vector2(0, -20) };
	public Button btnSubmit = new Button { text = "Submit", alignment = AlignableArea.Alignment.Center, offset = new Vector2(0, 50) };
	
	private string playerName = string.Empty;
	
	void Start()
	{
		getScores();
	}
	
	/// <summary>
	/// Reads the table from its file.
	/// </summary>
	public static List<KeyValuePair<string, int>> getScores()
	{
		scores.Clear();
		
		if (File.Exists(scoresFile))
		{
			foreach (string line in File.ReadAllLines(scoresFile))
			{
				string[] parts = line.Split('\t', 2);
				scores.Add(new KeyValuePair<string, int>(parts[1], int.Parse(parts[0])));
			}
		}
		
		return scores;
	}
	
	/// <summary>
	/// A score makes the table when it is above zero and the table has room or it beats the last entry.
	/// </summary>
	public static bool scoreValid(int score)
	{
		return alwaysUpload || (score > 0 && (scores.Count < maxScores || score > scores[scores.Count - 1].Value));
	}
	
	public static void saveScore(string name, int score)
	{
		getScores();
		scores.Add(new KeyValuePair<string, int>(name, score));
		scores = scores.OrderByDescending(s => s.Value).Take(maxScores).ToList();
		File.WriteAllLines(scoresFile, scores.Select(s => s.Value + "\t" + s.Key));
	}
	
	void OnGUI()
	{
		if (namePrompt)
		{
			GUI.Label(new Rect(0, Screen.height / 2 - 60, Screen.width, 30), "New high score: " + scoreToUpload + "! Your name:");
			playerName = GUI.TextField(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 20, 200, 30), playerName);
			
			if (btnSubmit.Draw())
			{
				saveScore(playerName, scoreToUpload);
				scoreUploaded = true;
				namePrompt = false;
			}
		}
		else if (showing)
		{
			GUI.Label(new Rect(0, 40, Screen.width, 30), "HIGH SCORES");
			
			for (int i = 0; i < scores.Count; i++)
				GUI.Label(new Rect(0, 80 + i * 30, Screen.width, 30), (i + 1) + ". " + scores[i].Key + " " + scores[i].Value.ToString("#000000"));
			
			if (btnClose.Draw())
				showing = false;
		}
	}
}
