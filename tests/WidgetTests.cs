/*
 * Tests that start a fresh host on a named scene, advance simulated time with Wait, drive input
 * through Command strings, and then check the components found by object name. Several tests read
 * or write shared static state (PlayerPrefs, GlobalInit.Setting, BrGlobals, Keyboard), so the
 * values they set can carry into later tests unless they are restored, as the label test does at
 * its end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class WidgetTests
	{
		/// <summary>
		/// Looks up the object by name in the running scene, so a renamed or missing object fails
		/// the test with a null reference rather than an assertion.
		/// </summary>
		static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

		[Fact]
		public void PolicyTextScrollsByDragAndAgreeWaitsForTheFades()
		{
			var host = Fresh.Start("policy");
			host.Wait(1f);
			// A click one second in must leave the scene unchanged, which is why the test checks
			// the scene and waits again before dragging.
			host.Command("click Agree");
			Assert.Equal("policy", EngineHost.LoadedScene);
			host.Wait(1f);
			GUIText text = Find<GUIText>("text");
			string top = text.text;
			float y = Find<Transform>("ScrollBucket").position.y;
			host.Command("drag base 0 -200 0.5");
			// A drag of -200 over half a second is expected to give a bias of 0.2, and the shown
			// text must change with it.
			Assert.Equal(0.2f, Find<PolicyController>("policy").txBias, 3);
			Assert.NotEqual(top, text.text);
			// The bucket follows 1.15 times the bias over 0.715 of the panel's height.
			Assert.Equal(y - 0.23f * 0.715f * 448 / 720, Find<Transform>("ScrollBucket").position.y, 3);
			// Only this later click moves on to the loader, and it must also store FirstStart and
			// the consent key.
			host.Command("click Agree");
			Assert.Equal("loader_aml", EngineHost.LoadedScene);
			Assert.Equal(1, PlayerPrefs.GetInt("FirstStart"));
			Assert.True(PlayerPrefs.HasKey("sysConsent"));
		}

		[Fact]
		public void PolicyPanelAndTextAreSizedForTheScreen()
		{
			var host = Fresh.Start("policy", width: 1920, height: 1080);
			host.Wait(2f);
			// On a 1920 by 1080 screen, the inset is centred on the object: -602 and -301 are half
			// of 1204 and 602.
			Assert.Equal(new Rect(-602, -301, 1204, 602), Find<GUITexture>("base").pixelInset);
			GUIText text = Find<GUIText>("text");
			Assert.Equal(22, text.fontSize);
			Assert.Same(Resources.Load<Font>("UI/Policy/text"), text.font);
			Assert.Null(text.GetComponent<UiTextBuilder>());
			Assert.StartsWith("<b><size=33>", text.text);
		}

		[Fact]
		public void MissingUiTextureTakesTheFallbackAndItsSize()
		{
			var host = Fresh.Start("logo");
			var go = new GameObject("missing");
			// The object stays inactive until SubPath and TexName are set, so the builder reads
			// them when activation starts it.
			go.SetActive(false);
			UiTextureBuilder builder = go.AddComponent<UiTextureBuilder>();
			builder.SubPath = string.Empty;
			builder.TexName = "nothing";
			go.SetActive(true);
			GUITexture tex = go.GetComponent<GUITexture>();
			Assert.Equal("fallback", tex.texture.name);
			// The inset takes the fallback's size, centred horizontally, so the width of 2 starts
			// at -1.
			Assert.Equal(new Rect(-1, 0, 2, 2), tex.pixelInset);
			Assert.Contains(host.Log, l => l.StartsWith("[error] [UiTextureBuilder]: <missing>"));
		}

		[Fact]
		public void LogoIsDoneJustAfterItsClip()
		{
			var host = Fresh.Start("logo");
			WsLogoController logo = Find<WsLogoController>("logo");
			// Being false at 2.15 s and true at 2.25 s pins the end of the clip between those
			// times.
			host.Wait(2.15f);
			Assert.False(logo.done);
			host.Wait(0.1f);
			Assert.True(logo.done);
		}

		[Fact]
		public void LogoTypeFadesAndSlidesIn()
		{
			var host = Fresh.Start("logo");
			GUITexture fading = Find<GUITexture>("Games");
			Transform sliding = Find<Transform>("Parking");
			// One that slides within a moved parent ends where it was placed.
			var local = new GameObject("local_slide").AddComponent<UiShwubble>();
			local.AnimateLocal = true;
			local.transform.parent = new GameObject("local_base").transform;
			// The parent is moved before any frame runs, so a world x of 0.2 at the end means the
			// slide finished at its local start.
			local.transform.parent.position = new Vector3(0.2f, 0f, 0f);
			host.Wait(0.25f);
			Assert.Equal(Color.clear, fading.color);
			Assert.InRange(sliding.position.x, 0.15f, 0.3f);
			host.Wait(1.2f);
			Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.5f), fading.color);
			Assert.Equal(0.5f, sliding.position.x);
			Assert.True(sliding.GetComponent<UiShwubble>().FinalPos);
			Assert.Equal(0.2f, local.transform.position.x, 3);
		}

		[Fact]
		public void HudButtonMirrorsWithTheHudSetting()
		{
			var host = Fresh.Start();
			// The setting is changed before the scene starts, so the badge picks it up when it is
			// built.
			GlobalInit.Setting.MirrorHud = 1;
			host.Start("logo");
			host.Wait(0.1f);
			Assert.Equal(0.92f, Find<Transform>("badge").position.x, 5);
			Assert.Equal(new Rect(-24, -24, 48, 48), Find<GUITexture>("badge").pixelInset);
		}

		[Fact]
		public void LabelsShowTheScoreAndTheTrimmedNameAndTheCaretBlinks()
		{
			var host = Fresh.Start("logo");
			host.Wait(1 / 60f);
			BrGlobals.bestScore = 1234567;
			Keyboard.keyboardString = new string('W', 60);
			var alphas = new HashSet<float>();
			// 48 frames cover 0.8 s, long enough to see the caret in both of its alpha states.
			for (int i = 0; i < 48; i++)
			{
				host.Wait(1 / 60f);
				alphas.Add(Find<Image>("caret").color.a);
			}
			Assert.Equal("1 234 567", Find<Text>("score").text);
			// 42 characters of 14 px at 0.55 em are the most that stay within 330 units.
			Assert.Equal(new string('W', 42), Find<Text>("name").text);
			// The name is trimmed in the keyboard string itself, not only in the label.
			Assert.Equal(new string('W', 42), Keyboard.keyboardString);
			Assert.Equal(new[] { 0f, 0.6f }, alphas.OrderBy(a => a));
			BrGlobals.bestScore = 0;
			Keyboard.keyboardString = string.Empty;
		}

		[Fact]
		public void LoadIndicatorTurnsInSteps()
		{
			var host = Fresh.Start("loader_mm");
			Transform indicator = Find<Transform>("indicator");
			var angles = new HashSet<float>();
			for (int i = 0; i < 30; i++)
			{
				host.Wait(1 / 60f);
				// Rounding to three decimals keeps float noise from counting one step as several
				// angles.
				angles.Add(Mathf.Round(indicator.localEulerAngles.z * 1000f) / 1000f);
			}
			// Over 30 frames the indicator should hold five or six distinct angles, each a
			// multiple of 45 degrees.
			Assert.InRange(angles.Count, 5, 6);
			Assert.All(angles, a => Assert.Equal(0f, a % 45f));
		}

		[Fact]
		public void DebugOverlaysDrawTheirGuiAndTheColliderGizmos()
		{
			var host = Fresh.Start("logo");
			host.Wait(0.6f);
			Assert.Contains(GUI.LastFrame, c => c.Kind == "Label" && c.Text == "62 fps" && c.Rect == new Rect(10, 100, 50, 30));
			Assert.Contains(GUI.LastFrame, c => c.Kind == "Texture" && c.Text == "progress_LD" && c.Rect == new Rect(1166, 606, 64, 64));
			Gizmos.DrawAll();
			// Exactly one gizmo is expected, and its description must start with this cube's
			// centre and size.
			Assert.StartsWith("cube (0.0, 1.0, 5.0) size (4.0, 2.0, 0.1)", Assert.Single(Gizmos.Drawn));
		}
	}
}
