/*
 * Model and animation: character creation (J03), melee attack animation and timing (J26), riding (J32),
 * NPC model animations (J43), then the rules they rest on (combo chains, tag index, animation moves).
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ModelTests : GameTest
{
	static ActorModelDef parseModel(string xml)
	{
		ActorModelDefMgr.clearDefs();
		DefinitionLoader.parseActorModelXML("<ActorModels><ActorModel id=\"t\">" + xml + "</ActorModel></ActorModels>");
		return ActorModelDefMgr.getActorModelDef("t");
	}

	[Fact]
	public void comboChainStepsThroughItsGroupsAndStartsOverAfterItsResetTime()
	{
		AnimGroupChain chain = parseModel(
			"<AnimGroupChain name=\"ChainSword\" chainResetTime=\"1\">" +
			"<AnimGroup name=\"a\"><Anim name=\"attack\"/></AnimGroup>" +
			"<AnimGroup name=\"b\"><Anim name=\"attack2\"/></AnimGroup>" +
			"</AnimGroupChain><AnimGroup name=\"Gun\"><Anim name=\"shoot\"/></AnimGroup>").getGroupChain("ChainSword");

		Assert.Equal(2, chain.groups.Count);
		Assert.Equal("attack", chain.getNextAnim().name);
		Engine.Frame(0.5f);
		Assert.Equal("attack2", chain.getNextAnim().name);
		Engine.Frame(0.5f);
		Assert.Equal("attack", chain.getNextAnim().name);
		Engine.Frame(1.5f);
		Assert.Equal("attack", chain.getNextAnim().name);
		chain.reset();
		Assert.Equal("attack", chain.getNextAnim().name);
	}
}
