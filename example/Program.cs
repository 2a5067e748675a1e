// The start: the game's menu on the stand-in engine, fed typed commands one a line until input ends or
// the game quits (the README lists them).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

Scenes.Start();
string line;
while (!Host.hasQuit && (line = Console.ReadLine()) != null) {
	var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	float Number (int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
	try {
		switch (words.Length == 0 ? "" : words[0]) {
			case "": break;
			case "click": if (!Scenes.Click(words[1])) Console.WriteLine("No active button " + words[1]); break;
			case "key": Host.Press(Enum.Parse<KeyCode>(words[1])); break;
			case "axis": Host.SetAxis(words[1], Number(2)); break;
			case "tilt": Host.Tilt(Number(1), Number(2)); break;
			case "frames": Host.Frame(int.Parse(words[1])); break;
			case "background": Host.Send("OnApplicationPause", true); break;
			case "resume": Host.Send("OnApplicationPause", false); break;
			case "show": Show(); break;
			default: Console.WriteLine("Unknown command: " + line); break;
		}
	} catch (Exception e) {
		Console.WriteLine(e.Message);
	}
}

// What a screen would show: the scene, its texts, canvases and bodies.
static void Show () {
	Console.WriteLine("Scene " + Application.loadedLevelName);
	foreach (Text text in UnityEngine.Object.FindObjectsOfType(typeof(Text))) {
		Console.WriteLine($"Text {text.gameObject.name}: {text.text}");
	}
	foreach (GameObject shown in UnityEngine.Object.FindObjectsOfType(typeof(GameObject))) {
		if (shown.name.EndsWith("Canvas")) Console.WriteLine("Canvas " + shown.name);
	}
	foreach (Rigidbody2D body in UnityEngine.Object.FindObjectsOfType(typeof(Rigidbody2D))) {
		var t = body.transform;
		Console.WriteLine(FormattableString.Invariant($"Body {body.gameObject.name} at ({t.position.x:0.00}, {t.position.y:0.00}), size {t.localScale.x:0.00}, angle {t.eulerAngles.z:0}"));
	}
}
