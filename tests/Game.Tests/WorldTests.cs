// World jobs (issue 8): lock-picking, hacking, jail, gates/elevators/hazards/turrets/platforms/portal, day cycle
// and fog; then the rules they rest on.
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class WorldTests : GameTest
{
	[Fact]
	public void J47_DayCycleFollowsTimeOfDayAndFogFollowsItsSettings()
	{
		RenderSettings.fog = true;
		RenderSettings.fogColor = Color.white;
		RenderSettings.fogStartDistance = 10;
		RenderSettings.fogEndDistance = 100;
		Light sun = null;
		ConfigureFog cf = null;
		Material mat = new Material();
		Engine.Build(() => {
			new GameObject("MyGameMgr").AddComponent<MyGameMgr>();
			GameObject objSun = new GameObject("Sun");
			sun = objSun.AddComponent<Light>();
			DayCycleLight dcl = objSun.AddComponent<DayCycleLight>();
			dcl.lights = new Light[0];
			dcl.lightColors = new[] { Color.red };
			dcl.lightIntensities = new[] { 0f };
			dcl.disableAtIntensity = 0.1f;
			objSun.AddComponent<DayCycleTransform>().cycleRotation = DayCycleTransform.RotationCycle.SPIN_X;
			DayCycleRenderSettings dcr = new GameObject("Sky").AddComponent<DayCycleRenderSettings>();
			dcr.fogColors = new[] { Color.black };
			dcr.ambientColors = new Color[0];
			cf = new GameObject("Fog").AddComponent<ConfigureFog>();
			cf.mats = new[] { mat };
		});
		MyGameMgr.globalState = MyGameMgr.GlobalState.PLAY;
		MyGameMgr.gameTick = MyGameMgr.TICKS_PER_DAY / 4 - 1;
		Engine.Frame();              // the clock ticks: a quarter of the day gone, morning

		Assert.Equal(0.25f, MyGameMgr.getPercentDay());
		Assert.Equal(Color.Lerp(Color.white, Color.red, 0.5f), sun.color);
		Assert.Equal(0.5f, sun.intensity, 3);
		Assert.True(sun.enabled);
		Assert.Equal(90f, sun.transform.eulerAngles.x, 1);
		Assert.Equal(Color.Lerp(Color.white, Color.black, 0.5f), RenderSettings.fogColor);

		MyGameMgr.gameTick = MyGameMgr.TICKS_PER_DAY / 2 - 1;
		// noon: the light's darkest step switches it off
		Assert.True(Host.Boot.runUntil(() => MyGameMgr.gameTick == MyGameMgr.TICKS_PER_DAY / 2, 40));
		Assert.Equal(Color.red, sun.color);
		Assert.False(sun.enabled);
		Assert.Equal(Color.black, RenderSettings.fogColor);

		// the fog configuration copies the render settings' fog into the fog materials, or its own values
		cf.onConfigure();
		Assert.Equal(Color.black, mat.GetColor("_FogColor"));
		Assert.Equal(100f, mat.GetFloat("_FogFar"));
		cf.overrideRenderSettings = true;
		cf.fogColor = Color.blue;
		cf.fogEndDistance = 50;
		cf.onConfigure();
		Assert.Equal(Color.blue, mat.GetColor("_FogColor"));
		Assert.Equal(50f, mat.GetFloat("_FogFar"));

		new GameObject("BtnFog").AddComponent<BtnToggleFog>().onEvent(null);
		Assert.False(RenderSettings.fog);
		Assert.Empty(Engine.errors);
	}
}
