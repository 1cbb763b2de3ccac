using CNBData;
using CNBGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class GuideTests
{
	// Level 1, first round: a falling brick next to the cart stops play and opens the swipe guide
	// once; a touch moves the cart and play resumes with the guide closed.
	[Fact]
	public void FallingBrickNearTheCartOpensTheSwipeGuide()
	{
		int level = CNBGameData.Instance.GameLevel, guides = CNBGameData.Instance.GameGuideTimes;
		Engine.Errors.Clear();
		try
		{
			CNBGameData.Instance.GameLevel = 1;
			CNBGameData.Instance.GameGuideTimes = 0;
			Game.StartRound();
			Assert.Null(WindowManagerV2.GetView("CNBGameGuideView", 5));

			// The brick goes right of the cart, 50 units off its edge on each axis as the controller
			// measures (brick y + 357), and falls from there.
			Vector2 cart = ((RectTransform)CNBGunCarriage.Instance.transform).anchoredPosition;
			CNBBrick brick = CNBBrickLauncher.Instance.transform.GetChild(0).GetComponent<CNBBrick>();
			float edge = CNBGameDataSetting.BrickSizeList[brick.LeftSplitCount] / 2 + 50;
			((RectTransform)brick.transform).anchoredPosition = cart + new Vector2(edge, edge - 357);
			Engine.Run(0.3f);
			GameObject guide = WindowManagerV2.GetView("CNBGameGuideView", 5);
			Assert.NotNull(guide);
			Assert.Equal(CNBGameStatus.Guide, CNBGameController.Instance.CurGameStatus);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(Views.Child(guide, "Content").activeSelf);
			Assert.Equal("Swipe left to survive.", Views.Child(guide, "Content/GuideMessage").GetComponent<Text>().text);
			Assert.Equal(1, CNBGameData.Instance.GameGuideTimes);

			int bullets = CNBBulletLauncher.Instance.transform.childCount;
			float x = CNBGunCarriage.Instance.transform.position.x;
			// The finger stays down and swipes left: the cart follows, and once play resumes
			// the cannon fires.
			Engine.TouchDown(new Vector2(300, 600));
			Engine.Step();
			Assert.Equal(0.11f, Time.timeScale);
			Assert.False(Views.Child(guide, "Content").activeSelf);
			Engine.TouchMove(new Vector2(200, 600));
			Engine.Run(0.6f);
			Assert.Null(WindowManagerV2.GetView("CNBGameGuideView", 5));
			Assert.Equal(CNBGameStatus.Gaming, CNBGameController.Instance.CurGameStatus);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(CNBGunCarriage.Instance.transform.position.x < x);
			Assert.True(CNBBulletLauncher.Instance.transform.childCount > bullets);
			Engine.TouchUp(new Vector2(200, 600));

			// The same brick, back by the cart, does not open the guide again.
			cart = ((RectTransform)CNBGunCarriage.Instance.transform).anchoredPosition;
			((RectTransform)brick.transform).anchoredPosition = cart + new Vector2(edge, edge - 357);
			Engine.Run(0.2f);
			Assert.Null(WindowManagerV2.GetView("CNBGameGuideView", 5));
			Assert.Equal(1, CNBGameData.Instance.GameGuideTimes);
			Assert.Empty(Engine.Errors);
		}
		finally
		{
			CNBGameData.Instance.GameLevel = level;
			CNBGameData.Instance.GameGuideTimes = guides;
			Game.BackHome();
		}
	}
}
