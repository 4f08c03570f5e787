/*
 * Checks the stored game rules directly, without playing: setting caching, size clamping, screen
 * scaling, language fallback, rank keys, star totals, car unlocking, repair of saved ranks, ad
 * consent and provider parsing. xUnit builds a new instance for each test, so the constructor's
 * Fresh.Start gives every test its own start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RulesTests
	{
		public RulesTests() { Fresh.Start(); }

		[Fact]
		public void SettingsAreReadOnceAndWrittenThrough()
		{
			// The first read loads the stored value and keeps it, so the later PlayerPrefs change
			// is not seen; a write goes to PlayerPrefs as well.
			PlayerPrefs.SetInt("SettingsSound", 1);
			Assert.Equal(1, GlobalInit.Setting.Sound);
			PlayerPrefs.SetInt("SettingsSound", 0);
			Assert.Equal(1, GlobalInit.Setting.Sound);
			GlobalInit.Setting.Music = 1;
			Assert.Equal(1, PlayerPrefs.GetInt("SettingsMusic"));
			Assert.Equal(1, GlobalInit.Setting.Music);
		}

		[Fact]
		public void ControlSizesAreClampedAndDefaultToZero()
		{
			Assert.Equal(0, GlobalInit.Setting.ControlButtonSize);
			// Out-of-range sizes are clamped: 9 becomes 6 for buttons and -12 becomes -8 for the
			// wheel.
			GlobalInit.Setting.ControlButtonSize = 9;
			GlobalInit.Setting.ControlWheelSize = -12;
			Assert.Equal(6, GlobalInit.Setting.ControlButtonSize);
			Assert.Equal(-8, GlobalInit.Setting.ControlWheelSize);
		}

		[Theory]
		[InlineData(640, 480, "ld", 1f)]
		[InlineData(1280, 720, "md", 1.6f)]
		[InlineData(1920, 1080, "hd", 2.15f)]
		[InlineData(2560, 1440, "hd", 2.7f)]
		public void SizeModesAndMultipliersFollowTheScreen(int width, int height, string mode, float mul)
		{
			Screen.width = width;
			Screen.height = height;
			// Both large screens are hd, yet the multiplier still grows with the screen.
			Assert.Equal(mode, GlobalInit.Setting.SizeMode());
			Assert.Equal(mul, GlobalInit.Setting.SizeMul);
		}

		[Theory]
		[InlineData(SystemLanguage.German, "German")]
		[InlineData(SystemLanguage.Russian, "Russian")]
		[InlineData(SystemLanguage.French, "English")]
		public void LanguagesOtherThanGermanAndRussianFallBackToEnglish(SystemLanguage system, string expected)
		{
			Application.systemLanguage = system;
			Assert.Equal(expected, GlobalInit.Setting.SysLang);
		}

		[Fact]
		public void RanksAreKeyedByCarModeAndMission()
		{
			// Reading a rank creates its key; easy and normal ranks have separate keys that do not
			// mix.
			Assert.Equal(0, GlobalInit.GameState.getRank("Compact", 3, true));
			Assert.True(PlayerPrefs.HasKey("Compact_easy_3"));
			GlobalInit.GameState.setRank("Compact", 3, 2, false);
			Assert.Equal(2, PlayerPrefs.GetInt("Compact3"));
			Assert.Equal(0, GlobalInit.GameState.getRank("Compact", 3, true));
		}

		[Fact]
		public void StarTotalsClampEachMissionToThree()
		{
			GlobalInit.GameState.setRank("Compact", 1, 4, true);
			GlobalInit.GameState.setRank("Compact", 2, -1, true);
			GlobalInit.GameState.setRank("Compact", 3, 2, true);
			GlobalInit.GameState.setRank("Compact", 1, 3, false);
			// Per mission, 4 counts as 3 and -1 as 0, so easy totals 3 + 0 + 2 = 5 and normal is
			// the single 3.
			Assert.Equal(5, GlobalInit.GameState.getRankTotalBase("Compact", true));
			Assert.Equal(3, GlobalInit.GameState.getRankTotalBase("Compact", false));
		}

		[Fact]
		public void ACarUnlocksWithTheStarsOfTheCarBefore()
		{
			// Car 0 starts unlocked. Nine easy stars plus two normal make 11, short of 12, so car
			// 1 stays locked. A third normal star makes 12 and unlocks it, while car 2 stays
			// locked.
			Assert.False(GlobalInit.GameState.checkLock(0));
			for (int mission = 1; mission <= 3; mission++)
				GlobalInit.GameState.setRank("Compact", mission, 3, true);
			GlobalInit.GameState.setRank("Compact", 1, 2, false);
			Assert.True(GlobalInit.GameState.checkLock(1));
			GlobalInit.GameState.setRank("Compact", 1, 3, false);
			Assert.False(GlobalInit.GameState.checkLock(1));
			Assert.True(GlobalInit.GameState.checkLock(2));
		}

		[Fact]
		public void TheMissionCheckFixesMissingAndNegativeRanks()
		{
			PlayerPrefs.SetInt("Elegant_easy_2", -3);
			PlayerPrefs.SetInt("Elegant4", 2);
			// Negative ranks are reset to 0, positive ones are kept, and a key is created for each
			// car's last mission.
			GlobalInit.GameState.checkUpdatedMissions();
			Assert.Equal(0, PlayerPrefs.GetInt("Elegant_easy_2"));
			Assert.Equal(2, PlayerPrefs.GetInt("Elegant4"));
			Assert.All(GlobalInit.CarStates, car => Assert.True(PlayerPrefs.HasKey(car.Name + car.MissionConditions.Length)));
		}

		[Fact]
		public void ConsentIsAskedOnlyWhereNeededAndNotYetGiven()
		{
			// With only the last flag set, consent is needed until both consent and personalized
			// acceptance are given.
			var eea = new AdConsentInfo(false, false, false, true);
			Assert.True(eea.IsConsentNecessary(false));
			Assert.False(eea.MayShowPersonalizedAds);
			eea.HasConsented = eea.HasAcceptedPersonalizedAds = true;
			Assert.False(eea.IsConsentNecessary(true));
			Assert.True(eea.MayShowPersonalizedAds);
			var elsewhere = new AdConsentInfo(false, false, false, false);
			// With all flags off, IsConsentNecessary returns its argument and personalized ads are
			// allowed.
			Assert.False(elsewhere.IsConsentNecessary(false));
			Assert.True(elsewhere.IsConsentNecessary(true));
			Assert.True(elsewhere.MayShowPersonalizedAds);
			var minor = new AdConsentInfo(true, true, true, true);
			// With all flags set, personalized ads are refused and consent is not asked.
			Assert.False(minor.MayShowPersonalizedAds);
			Assert.False(minor.IsConsentNecessary(true));
		}

		[Fact]
		public void ProviderLinesParseAndSkipShortOnes()
		{
			// The empty line and the two-field line are dropped, and fields after the third are
			// discarded, as ToString shows; null gives an empty array.
			AdProviderInfo[] providers = AdProviderInfo.Parse("1|One|http://one\n\nbad|line\n2|Two|http://two|extra");
			Assert.Equal(new[] { "One", "Two" }, providers.Select(p => p.Name));
			Assert.Equal("2|Two|http://two", providers[1].ToString());
			Assert.Empty(AdProviderInfo.Parse(null));
		}
	}
}
