// The start: builds the game's scene and plays it from typed keys. Each word of a line is a key
// (Unity's key names), pressed in one frame and followed by a quarter of a second; "wait N" lets
// N seconds pass. After each line it prints what the screen shows.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

var scene = GameScene.Build();
Host.Frame(1 / 60f);
Console.Write(scene.Screen());
for (string line; (line = Console.ReadLine()) != null;)
{
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	for (int i = 0; i < words.Length; i++)
		if (words[i] == "wait" && i + 1 < words.Length)
			scene.Run(float.Parse(words[++i], CultureInfo.InvariantCulture));
		else
			scene.Press(words[i]);
	if (scene.Ended)
	{
		Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
		return;
	}
	Console.Write(scene.Screen());
}
