using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests
{
	static Transform Canvas()
	{
		GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(UGUI_RootHelper));
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1136, 640);
		return canvas.transform;
	}

	// The alert's sure button, clicked as the EventSystem would, runs the caller's function through its
	// EventTriggerListener, and the alert closes.
	[Fact]
	public void AlertSureButtonRunsCallbackAndCloses()
	{
		EngineHost.Reset();
		Canvas();
		GameObject clicked = null;
		GameObject alert = FPAlertDialog.showDialog(null, go => clicked = go, FPAlertDialog.AlertStyle.Message, "Quit?");
		GameObject sure = alert.transform.Find("sureButton").gameObject;
		EngineHost.Tick();

		EngineHost.Click(sure);
		Assert.Same(sure, clicked);
		Assert.True(alert == null);
	}

	// A toast's text fades in to full alpha; after a while it fades out and the fade's finish callback removes it.
	[Fact]
	public void ToastFadesInThenRemovesItself()
	{
		EngineHost.Reset();
		Transform canvas = Canvas();
		GameIPHONEMessageShowBoard.showBoard("No previous bet");
		GameIPHONEMessageShowBoard board = canvas.GetComponentInChildren<GameIPHONEMessageShowBoard>();
		Text text = board.textLabel;
		Assert.Equal("No previous bet", text.text);

		Assert.True(EngineHost.RunUntil(() => text.color.a == 1f, 2));
		Assert.True(EngineHost.RunUntil(() => board == null, 4));
		Assert.Equal(0f, text.color.a);
	}
}
