// The data rules the jobs rest on: sound tables, enum descriptions, item equality, holders, analytics names, scene ids, texts.
using System.Collections.Generic;
using System.Linq;
using RenreRia.GlobalCommon;
using TabTale.Zenmenia;
using UnityEngine;
using Xunit;

public class DataRuleTests
{
	/// <summary>
	/// Calls pick 400 times and keeps the distinct results, so a source that picks one name at
	/// random shows each of its names.
	/// </summary>
	static HashSet<T> Draw<T>(System.Func<T> pick) => new HashSet<T>(Enumerable.Range(0, 400).Select(_ => pick()));

	[Theory]
	[InlineData(GameAudioType.MoveIn, "1.08,1.09")]
	[InlineData(GameAudioType.Gift_Effect, "")]
	public void SoundTypesYieldEachOfTheirNamesAndUnknownTypesNothing(GameAudioType type, string names)
	{
		var got = Draw(() => GameAudioData.Instance.GetAudioName(type));
		// The set must hold exactly the listed names; an empty list splits to one empty name, the
		// result expected for a type with no sounds.
		Assert.Equal(names.Split(',').OrderBy(n => n), got.OrderBy(n => n));
	}

	[Theory]
	[InlineData(GameSceneID.Party, "cake_maker_party_music")]
	[InlineData(GameSceneID.Photo, "cake_maker_activities_music")]
	public void SceneMusicFallsBackToTheDefaultForUnlistedScenes(GameSceneID scene, string music)
	{
		// Party has its own music; Photo is expected to get the shared activities track.
		Assert.Equal(music, GameAudioData.Instance.GetBgName(scene));
	}

	[Fact]
	public void EnumDescriptionsComeFromTheirAttributesAndAMissingOneIsLogged()
	{
		TestHost.Start();
		Assert.Equal("balloon", CCEnum.Get(PartyDecorateCategory.Balloons));
		Assert.Equal("glass", CCEnum.Get(DressCategory.Glasses));
		Assert.Equal("stockings", CCEnum.Get(DressCategory.Stocking));
		Assert.Equal("cakegirl", DressType.Cakegirl.ToCCString(1));
		// An undefined value yields an empty string and a log line naming both the value and the
		// enum type.
		Assert.Equal("", CCEnum.Get((DressCategory)999));
		Assert.Contains(TestHost.Log, l => l.Contains("Can not found such desc for field `999` in type `DressCategory`"));
	}

	[Theory]
	[InlineData(PartyDecorateCategory.Napkins, 2, true)]
	[InlineData(PartyDecorateCategory.Napkins, 3, false)]
	[InlineData(PartyDecorateCategory.Balloons, 2, false)]
	public void DecorationItemsAreEqualWhenCategoryAndIndexMatch(PartyDecorateCategory category, int index, bool equal)
	{
		var a = new DecItemData(PartyDecorateCategory.Napkins, 2);
		var b = new DecItemData(category, index);
		// Only Napkins 2 equals a; a different index or category differs, and != must be the exact
		// negation of ==.
		Assert.Equal(equal, a == b);
		Assert.Equal(!equal, a != b);
	}

	[Fact]
	public void OneToNHolderKeepsOneCopyOfEachRelatedValue()
	{
		var holder = new TallenorOneToNObjectHolder<string>("cake");
		holder.AddNContent("cherry");
		// The repeated add must not make a second copy, and removing a value never added must
		// leave the holder as it was.
		holder.AddNContent("cherry");
		holder.AddNContent("cream");
		holder.RemoveNContent("absent");
		holder.RemoveNContent("cream");
		Assert.True(holder.ContainNContent("cherry"));
		Assert.False(holder.ContainNContent("cream"));
		Assert.Single(holder.NContents);
	}

	[Fact]
	public void ReferenceCountNeverGoesBelowZero()
	{
		var counted = new TallenorRCObject<string>("icon");
		counted.Reference();
		counted.Reference();
		counted.Unreference();
		Assert.True(counted.hasReferences);
		counted.Unreference();
		// A third Unreference after two References must not drive the count negative, as the final
		// Reference shows by yielding 1.
		counted.Unreference();
		Assert.False(counted.hasReferences);
		counted.Reference();
		Assert.Equal(1, counted.ReferenceCount);
	}

	/// <summary>
	/// Food scenes take a Contest_ prefix only when the vote flag is set; the Contest scene has its
	/// own name in vote mode, and None is reported as null.
	/// </summary>
	[Theory]
	[InlineData(GameSceneID.CoverPage, false, "CoverPage")]
	[InlineData(GameSceneID.BirthdayCake, false, "Birthday Cake")]
	[InlineData(GameSceneID.BirthdayCake, true, "Contest_Birthday Cake")]
	[InlineData(GameSceneID.WeddingCake, true, "Contest_Wedding Cake")]
	[InlineData(GameSceneID.CupCake, true, "Contest_CupCake")]
	[InlineData(GameSceneID.Drinks, false, "Drinks")]
	[InlineData(GameSceneID.Contest, true, "Cake Contest")]
	[InlineData(GameSceneID.Dress, false, "Kim Chef DU")]
	[InlineData(GameSceneID.Photo, false, "Photo Booth")]
	[InlineData(GameSceneID.None, false, "null")]
	public void AnalyticsSceneNamesTakeTheContestPrefixForFoodMadeForAVote(GameSceneID scene, bool forVote, string name)
	{
		// The flag lives on the shared GameData singleton, so it is restored in finally for later
		// tests.
		bool was = GameData.Instance.needCompleteCakeForVote;
		GameData.Instance.needCompleteCakeForVote = forVote;
		try
		{
			Assert.Equal(name, scene.GetFlurrySceneName());
		}
		finally
		{
			GameData.Instance.needCompleteCakeForVote = was;
		}
	}

	[Fact]
	public void AnalyticsKeysJoinSceneNameAndLockState()
	{
		TestHost.Start();
		// Cleared so the keys use plain scene names without the contest prefix.
		GameData.Instance.needCompleteCakeForVote = false;
		Assert.Equal("Birthday Cake_duration_locked", CCFlurry.GetSceneDurationKey(GameSceneID.BirthdayCake, true));
		Assert.Equal("Map_entry_unlocked", CCFlurry.GetSceneEntryKey(GameSceneID.Map, false));
		CCFlurry.setRecipeSelected(GameSceneID.WeddingCake, "Lemon", true);
		// Recording a recipe choice logs an analytics event named from scene, lock state and
		// suffix, with the recipe as its parameter.
		Assert.Contains("Analytics: Wedding Cake_2_locked_Recipe_Selected {Recipe=Lemon}", TestHost.Log);
	}

	[Fact]
	public void EverySceneNameMapsToItsIdAndBack()
	{
		TestHost.Start();
		foreach (string name in EngineHost.Scenes.Keys)
		{
			GameSceneID id = GameSceneIDExtensions.GetSceneID(name);
			// Round trip over every scene the host knows; Empty is the one exception, mapping to
			// None.
			Assert.Equal(name == "Empty" ? "None" : name, id.GetSceneName());
		}
		// Lookup is by exact name, so lower-case map finds nothing.
		Assert.Equal(GameSceneID.None, GameSceneIDExtensions.GetSceneID("map"));
	}

	[Fact]
	public void TextsComeFromTheLocalizationFileAndAMissingKeyShowsItself()
	{
		Assert.Equal("Chocolate Cake", GameLocalization.Get("txt_cakename_brithday_chocolate"));
		// An unknown key comes back unchanged.
		Assert.Equal("txt_no_such_text", GameLocalization.Get("txt_no_such_text"));
	}
}
