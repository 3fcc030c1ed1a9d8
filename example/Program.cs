// The start: does the Unity player's part. It builds the scene that the Unity editor would hold,
// then runs frames in real time, with the console's arrows, digits and Enter as the keys.
using System;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	static void Main () {
		// After Build, Frame returns false once LoadScene has unloaded the scene, which ends the
		// loop. Sleeping 16 ms stays near the 1/60 s that each frame is told has passed.
		Build();
		while (Engine.Frame(1 / 60f, Keys())) Thread.Sleep(16);
	}

	// One console key a frame, so that a key pressed twice moves twice.
	static KeyCode[] Keys () {
		// KeyAvailable throws when input is redirected, so that check must come first. With no key
		// waiting, the frame gets no keys.
		if (Console.IsInputRedirected || !Console.KeyAvailable) return new KeyCode[0];
		ConsoleKey key = Console.ReadKey(true).Key;
		if (key == ConsoleKey.Enter) return new[] { KeyCode.Return };
		// ConsoleKey names the digits D1 to D3, and no KeyCode has those names. D2 gives Alpha1 +
		// 1, which is Alpha2.
		if (key >= ConsoleKey.D1 && key <= ConsoleKey.D3) return new[] { KeyCode.Alpha1 + (key - ConsoleKey.D1) };
		return Enum.TryParse(key.ToString(), out KeyCode code) ? new[] { code } : new KeyCode[0];
	}

	// The scene: the player's hand at the origin, the other hand thrown at it from one side, the Back behind.
	public static GameManager Build () {
		// Each test builds the scene again. Unloading first keeps an older GameController from
		// being the one found by tag.
		Engine.Unload();
		GameObject controller = Make("GameController", "GameController", null, Vector3.zero);
		GameManager gmgr = controller.AddComponent<GameManager>();
		controller.AddComponent<TextManager>();
		gmgr.screenText = Make("screenText", null, null, Vector3.zero).AddComponent<Text>();
		gmgr.screenText2 = Make("screenText2", null, null, Vector3.zero).AddComponent<Text>();
		gmgr.textTime = 1.5f;

		GameObject hand = Make("Hand", null, null, Vector3.zero, new Vector3(1, 1, 0.2f));
		hand.AddComponent<Rigidbody>();
		Serialize(gmgr, "mainHand", hand.AddComponent<MainCharacterController>());
		Make("Palm", null, hand, new Vector3(0, 0, 0.5f), new Vector3(1, 1, 0.4f)).AddComponent<DetectGood>();
		string[] fingers = { "Pulgar", "Indice", "Corazon", "Anular", "Menique" };
		float[] x = { -0.4f, -0.3f, 0, 0.3f, 0.4f }, y = { -0.2f, 0.4f, 0.4f, 0.4f, 0.1f };
		for (int i = 0; i < fingers.Length; i++)
			Make(fingers[i], fingers[i], hand, new Vector3(x[i], y[i], 0.5f), new Vector3(0.2f, 0.2f, 0.4f));

		// The hand starts one unit to the side of this line, so four steps of 0.25 put it at x 1.
		GameObject thrower = Make("Thrower", null, null, new Vector3(1, 0, 10));
		thrower.transform.forward = new Vector3(0, 0, -1);
		GameObject other = Make("EnemyHand", null, thrower, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f));
		other.AddComponent<Rigidbody>();
		BasicEnemy enemy = other.AddComponent<BasicEnemy>();
		Serialize(gmgr, "enemyHand", enemy);
		Serialize(enemy, "speed", 4f);
		Serialize(enemy, "behavioursShake", new[] {
			new BasicEnemy.behaviourStruct { timeToChange = 0.5f, velocity = new Vector3(0, 5, 0) },
			new BasicEnemy.behaviourStruct { timeToChange = 0.5f, velocity = new Vector3(0, -5, 0) } });

		Make("Back", "Back", null, new Vector3(0, 0, -3), new Vector3(10, 10, 0.2f)).AddComponent<BackController>();
		return gmgr;
	}

	static GameObject Make (string name, string tag, GameObject parent, Vector3 position, Vector3? box = null) {
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.parent = parent?.transform;
		g.transform.localPosition = position;
		if (box != null) g.AddComponent<BoxCollider>().size = box.Value;
		return g;
	}

	// As Unity's serializer fills a [SerializeField] private field.
	static void Serialize (object script, string field, object value) =>
		script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
}
