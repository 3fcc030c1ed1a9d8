/*
 * Plays the scene from example/ through Engine.Frame and checks the phases, texts and forces that
 * result. Console output and errors go to a StringWriter, so a test can find lines a Text showed
 * and then cleared. Each test instance rebuilds the scene, and Build first unloads the previous
 * one.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Plays the scene that example/ builds, frame by frame, as a player would.
public class GameTests {
	readonly StringWriter output = new StringWriter();
	readonly GameManager gmgr = Program.Build();

	public GameTests () {
		Console.SetOut(output);
		Console.SetError(output);
	}

	// One frame with the keys pressed, then frames until the seconds have passed.
	static void Play (float seconds, params KeyCode[] keys) {
		Engine.Frame(1 / 60f, keys);
		// Play(0) and any time up to 1/60 s run exactly one frame, so a key is down for one frame
		// only; Play(0.3f) runs about 18 frames.
		for (float t = 1 / 60f; t < seconds; t += 1 / 60f) Engine.Frame(1 / 60f);
	}

	T Hand<T> (string field) => (T)typeof(GameManager).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(gmgr);

	// The other hand comes straight at the player's hand once it has stepped into its path.
	void Catch () {
		Play(5.1f);
		// Four 0.25 steps bring the hand to x = 1, the thrower's x, into the other hand's path.
		for (int i = 0; i < 4; i++) Play(0, KeyCode.RightArrow);
		Play(2.5f);
	}

	[Fact]
	public void TheCharacterAppearsAndAnswersOnlyTheFirstGreeting () {
		Play(5.1f);
		Assert.Equal(GameManager.GamePhase.Approach, gmgr.Phase);
		TextManager.Character character = gmgr.GetComponent<TextManager>().Characters.Single(c => c.appearingPhrase == gmgr.screenText.text);
		// Alpha1 plus the greeting's enum index is the key MainCharacterController maps to that
		// greeting.
		Play(2.1f, KeyCode.Alpha1 + (int)character.lines[0].type);
		// After 2.1 s the answer is already cleared, so only the captured output shows it was
		// written.
		Assert.Equal(string.Empty, gmgr.screenText2.text);
		Assert.Contains("screenText2: " + character.lines[0].line, output.ToString());
		Play(0, KeyCode.Alpha1 + (int)character.lines[1].type);
		Assert.Equal(string.Empty, gmgr.screenText2.text);
	}

	[Fact]
	public void AHandThatNeverMovesIsMissedAndTheBackEndsTheGame () {
		Play(9);
		Assert.Equal("Game Over", gmgr.screenText.text);
		Assert.Equal(GameManager.GamePhase.End, gmgr.Phase);
		Assert.Contains("Pepus", output.ToString());
		Play(2.5f);
		Assert.Contains("Loading scene 2", output.ToString());
		Assert.Null(GameObject.FindGameObjectWithTag("GameController"));
	}

	[Fact]
	public void AHandMovedIntoItsPathCatchesItAndTheFingersGradeTheGrip () {
		Catch();
		Assert.Equal("Close enough!", gmgr.screenText.text);
		Play(3);
		Assert.Equal("Very good sir", gmgr.screenText.text);
		Assert.Equal(GameManager.GamePhase.ShakeIt, gmgr.Phase);
		MainCharacterController mainHand = Hand<MainCharacterController>("mainHand");
		BasicEnemy enemyHand = Hand<BasicEnemy>("enemyHand");
		Assert.Same(enemyHand.Rb, mainHand.GetComponent<FixedJoint>().connectedBody);
		Assert.Same(mainHand.Rb, enemyHand.GetComponent<FixedJoint>().connectedBody);
	}

	[Fact]
	public void FingersThatLeaveTheOtherHandDuringTheGripLowerTheGrade () {
		Catch();
		Play(0, KeyCode.UpArrow);
		Play(3);
		Assert.Equal("Almost good!", gmgr.screenText.text);
	}

	[Fact]
	public void TheShakeEndsWithTheScoreOfBothHandsThenTheGameIsOver () {
		Catch();
		Play(3);
		for (int i = 0; i < 3; i++) {
			Play(0.3f, KeyCode.UpArrow);
			Play(0.3f, KeyCode.DownArrow);
		}
		Play(2);
		MainCharacterController mainHand = Hand<MainCharacterController>("mainHand");
		BasicEnemy enemyHand = Hand<BasicEnemy>("enemyHand");
		// The loop pressed Up three times during ShakeIt, each a push of 100: 3 × 100 = 300.
		Assert.Equal(new Vector3(0, 300, 0), mainHand.AcumulativeForce);
		Assert.Equal(new Vector3(0, -300, 0), mainHand.NegativeAcumulativeForce);
		// The score starts at 10000 and loses the distance between the two hands' totals, once for
		// the positive sums and once for the negative ones.
		int score = 10000 - (int)Vector3.Distance(enemyHand.AcumulativeForce, mainHand.AcumulativeForce) - (int)Vector3.Distance(enemyHand.NegativeAcumulativeForce, mainHand.NegativeAcumulativeForce);
		Assert.Equal("Shake over", gmgr.screenText.text);
		Assert.Equal(Math.Max(score, 0).ToString(), gmgr.screenText2.text);
		Play(2.1f);
		Assert.Equal("Game Over", gmgr.screenText.text);
		// print writes to Console.Error, which the constructor also captures.
		Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("Acumulative Hand You"));
	}
}
