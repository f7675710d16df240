using UnityEngine;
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
}
