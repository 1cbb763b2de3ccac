using CNBData;
using CNBGame;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class GuideTests : GameTest
{
	// Level 1, first round: a falling brick next to the cart stops play and opens the swipe guide
	// once; a touch moves the cart and play resumes with the guide closed.
	[Fact]
	public void FallingBrickNearTheCartOpensTheSwipeGuide()
	{
		CNBGameData.Instance.GameLevel = 1;
		CNBGameData.Instance.GameGuideTimes = 0;
		Game.StartRound();

		// The brick goes right of the cart, 50 units off its edge on each axis as the controller
		// measures (brick y + 357), and falls from there.
		CNBBrick brick = CNBBrickLauncher.Instance.transform.GetChild(0).GetComponent<CNBBrick>();
		float edge = CNBGameDataSetting.BrickSizeList[brick.LeftSplitCount] / 2 + 50;
		System.Action near = () => ((RectTransform)brick.transform).anchoredPosition = ((RectTransform)CNBGunCarriage.Instance.transform).anchoredPosition + new Vector2(edge, edge - 357);
		near();
		Engine.Run(0.3f);
		GameObject guide = WindowManagerV2.GetView("CNBGameGuideView", 5);
		Assert.Equal(CNBGameStatus.Guide, Game.Status);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Swipe left to survive.", Views.Text(guide, "Content/GuideMessage"));
		Assert.Equal(1, CNBGameData.Instance.GameGuideTimes);

		// The finger stays down and swipes left: time slows, the cart follows, and once play
		// resumes the cannon fires.
		int bullets = CNBBulletLauncher.Instance.transform.childCount;
		float x = CNBGunCarriage.Instance.transform.position.x;
		Engine.TouchDown(new Vector2(300, 600));
		Engine.Step();
		Assert.Equal(0.11f, Time.timeScale);
		Engine.TouchMove(new Vector2(200, 600));
		Engine.Run(0.6f);
		Assert.Null(WindowManagerV2.GetView("CNBGameGuideView", 5));
		Assert.Equal(CNBGameStatus.Gaming, Game.Status);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(CNBGunCarriage.Instance.transform.position.x < x);
		Assert.True(CNBBulletLauncher.Instance.transform.childCount > bullets);
		Engine.TouchUp(new Vector2(200, 600));

		// The same brick, back by the cart, does not open the guide again.
		near();
		Engine.Run(0.2f);
		Assert.Null(WindowManagerV2.GetView("CNBGameGuideView", 5));

		// Once the guide has shown its limit of times, no falling brick by the cart opens it.
		CNBGameData.Instance.GameGuideTimes = CNBGameDataSetting.GuideLimitTimes;
		brick.HasCheckGuide = false;
		near();
		Engine.Run(0.2f);
		Assert.Null(WindowManagerV2.GetView("CNBGameGuideView", 5));
		Assert.Equal(CNBGameStatus.Gaming, Game.Status);
		Assert.True(brick.IsFallingDown);
	}
}
