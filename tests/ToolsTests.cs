/*
 * Loads the tool scenes, drives them with typed and clicked commands, and checks labels, label
 * colours, a file written to the run's data folder, and model transforms. The helper opens the
 * tools scene on one tab. The second helper fetches the result label that both the generate and
 * event tests read. Every test disposes its run through using.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The tool scenes: the sentence generator's tabs (generate, search, event) and the character
// customizer.
public class ToolsTests {
	/// <summary>
	/// The three-second wait before the tab click gives the scene time to set up its tabs.
	/// </summary>
	private static GameRun tools(string aTab) {
		GameRun run = new GameRun(Scenes.TOOLS);
		run.run("wait 3", "click " + aTab);
		return run;
	}

	private static UILabel result() {
		return GameObject.Find("GenerateResultText").GetComponent<UILabel>();
	}

	[Fact]
	public void generateBuildsACrimeFromTypedTypesAndTheTestWritesItsFileToTheDataFolder() {
		using (GameRun run = tools("tab_generate")) {
			run.run("type ActionInput violence", "type TargetInput named", "click Panel_Generator/GenerateButton GenerateClickScript");
			Assert.Contains("GenerateResultText: Punched the mayor\\nJust for fun", run.run("show Panel_Generator"));
			Assert.Equal(Color.black, result().color);

			run.run("click Panel_Generator/GenerateTestButton GenerateClickScript");
			Assert.Equal("COMPLETE 0 ERRORS ENCOUNTERED", result().text);
			// The test button writes its error count to sentenceGeneratorError.txt in the run's
			// data folder, and that file should hold the same zero the label reports.
			Assert.Equal("0", File.ReadAllText(Path.Combine(run.dataDir, "sentenceGeneratorError.txt")).Trim());
		}
	}

	[Fact]
	public void generateShowsInRedWhichPartNothingFits() {
		using (GameRun run = tools("tab_generate")) {
			run.run("type ActionInput flying", "click Panel_Generator/GenerateButton GenerateClickScript");
			Assert.StartsWith("action not found", result().text);
			Assert.Equal(Color.red, result().color);
			// No apathy motive takes a named target.
			run.run("type ActionInput", "type TargetInput named", "type MotiveInput apathy", "click Panel_Generator/GenerateButton");
			Assert.StartsWith("motive not found", result().text);
		}
	}

	[Fact]
	public void searchListsAllIdsOfTheChosenTableAndShowsOne() {
		using (GameRun run = tools("tab_search")) {
			string list = run.run("type TableDropdown_bg RefTarget", "click Panel_Search/SearchNowButton SearchClickScript", "show ResultGrid");
			Assert.Contains("targetidList_T01/ResultText: T01", list);
			Assert.Contains("targetidList_T06/ResultText: T06", list);
			string shown = run.run("click targetidList_T02 SearchClickScript", "show ResultGrid");
			Assert.Contains("targetText/ResultText: Text: the mayor", shown);
			Assert.DoesNotContain("T01", shown);
		}
	}

	[Fact]
	public void eventPicksTheHeaviestPartAndBuildsACrimeAroundIt() {
		using (GameRun run = tools("tab_event")) {
			// A closing ';' adds no entry.
			run.run("type ActionInput debauchery@100000;", "type TargetInput object@0", "type MotiveInput malice@0", "click Panel_Event/EventButton EventClickScript");
			// This reads the label's text directly, so it has a real newline, where "show" output
			// prints newlines escaped as \\n.
			Assert.StartsWith("Partied all night at the town library\nBecause it was Tuesday", result().text);
		}
	}

	[Fact]
	public void customizerButtonsAndSlidersChangeTheModel() {
		using (GameRun run = new GameRun(Scenes.CUSTOMIZER)) {
			Transform model = GameObject.Find("CustomizeController").GetComponent<CharacterCustomizeScript>().characterObject.transform;
			Transform arm = model.Find("Model/Spud_Normal/Arm_R_Group_Normal/Arm_R_Normal");
			Renderer eye = model.Find("Model/Spud_Normal/Body_Normal/face_root/Eye_Normal").GetComponent<SkinnedMeshRenderer>();

			Assert.Contains("Canvas/Hair/Text: hair-spiky", run.run("click Hair", "show Canvas"));
			// Four more clicks after hair-spiky cycle the hair option round to Bald.
			Assert.Contains("Canvas/Hair/Text: Bald", run.run("click Hair", "click Hair", "click Hair", "click Hair", "show Canvas"));
			run.run("click Canvas/Eye_3 CustomizeButtonClickScript");
			Assert.Equal(new Vector2(0.5f, 0.875f), eye.material.mainTextureOffset);
			run.run("type WeightSlider 100", "type HeightSlider -50");
			// The third argument compares to three decimal places, so small float error in the
			// slider-driven position still passes.
			Assert.Equal(1.23f, arm.localPosition.x, 3);
			Assert.Equal(1.5f, arm.localPosition.y, 3);
		}
	}
}
