// Slips in first-commit code, each failing before its mend. (The last weapon of a band is
// caught by JobTests.WeaponChoice_RankOneGivesEveryWeaponOfItsBandsAndNoneOfTheOthers.)
using System;
using Object = UnityEngine.Object;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Covers edge cases through the Play helpers: the constant-speed spline walk over its full range,
/// the chest countdown when fewer than ten seconds remain past the minute, and the wings and hands
/// left showing when one monster's skin replaces another's.
/// </summary>
public class FaultTests
{
	[Fact]
	public void InterpConstantSpeed_RunsTheDrawnCurveFromEndToEndWithoutThrowing()
	{
		// Six evenly spaced points on the x axis make the spline even-speed, so at each of the
		// eleven samples the constant-speed walk must match plain Interp to three decimals.
		var pts = Enumerable.Range(0, 6).Select(i => new Vector3(i, 0)).ToArray();
		for (int i = 0; i <= 10; i++)
			Assert.Equal(CRSpline.Interp(pts, i / 10f).x, CRSpline.InterpConstantSpeed(pts, i / 10f).x, 3);
		// The end values 0 and 1 are checked on their own; the curve runs from the second point (x
		// 1) to the second-to-last (x 4).
		Assert.Equal(1, CRSpline.InterpConstantSpeed(pts, 0).x, 3);
		Assert.Equal(4, CRSpline.InterpConstantSpeed(pts, 1).x, 3);
	}

	[Fact]
	public void ChestNotDue_CountsDownWithPaddedSecondsOnTheChestAndInItsDialog()
	{
		Play.Reset();
		// 55:56 ago against the hour a fresh claim shows as 59:59 leaves about 4:04, so the
		// seconds need a leading zero.
		PlayerPrefs.SetString("LAST_TIME_OPEN_TREASURE", DateTime.Now.AddMinutes(-55).AddSeconds(-56).ToString());
		var scene = Play.Build();
		Assert.Matches(new Regex(@"^4:0\d$"), scene.chest.GetComponentInChildren<TextMesh>().text);
		Object.Instantiate(scene.chest.GetComponent<ChestCtr>().adsPanelRecieveWeapon);
		Play.Run(0.1f);
		Assert.Matches(new Regex(@"^4:0\d$"), Play.Showing("Countdown").GetComponent<Text>().text);
		Assert.Null(Play.Showing("ClaimDialog"));
	}

	[Fact]
	public void WingedMonsterAfterAWinglessOne_ShowsItsWings()
	{
		Play.Start();
		var rows = MainGame.levelDesign;
		int wingless = Enumerable.Range(1, 42).First(i => rows[i][10].Length > 1);
		// The search starts at the wingless row and reaches row 41 at most.
		int winged = Enumerable.Range(wingless, 42 - wingless).First(i => rows[i][10].Length == 1);
		Play.Enemy.SetSkinEnemy(wingless, rows[wingless]);
		Assert.Null(Play.Showing("left_wing"));
		Play.Enemy.SetSkinEnemy(winged, rows[winged]);
		Assert.NotNull(Play.Showing("left_wing"));
		Assert.NotNull(Play.Showing("right_wing"));
	}

	[Fact]
	public void MonsterWithOnlyALeftHandAfterATwoHandedOne_ShowsNoRightHand()
	{
		Play.Start();
		var rows = MainGame.levelDesign;
		// A copy of row 5 with its column 9 set to "no", so the shared level design stays
		// untouched.
		var leftOnly = rows[5].ToList();
		leftOnly[9] = "no";
		Play.Enemy.SetSkinEnemy(6, rows[6]);
		Assert.NotNull(Play.Showing("right_hand"));
		Play.Enemy.SetSkinEnemy(5, leftOnly);
		Assert.NotNull(Play.Showing("left_hand"));
		Assert.Null(Play.Showing("right_hand"));
		Assert.Null(Play.Showing("l_right_hand"));
	}
}
