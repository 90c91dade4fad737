/*
 * The animation definition of one actor model (modelPlayer/modelNpc definitions, looked up by the
 * model prefab's modelId): its named AnimGroups and AnimGroupChains, the AnimMove and AnimSound
 * that go with an animation name, and whether the model dies as a ragdoll. Unknown or null names
 * give null.
 */
using System.Collections.Generic;

public class ActorModelDef
{
	public string id;
	public bool ragdollDeath = false;

	protected Dictionary<string, AnimGroup> dictGroup = new Dictionary<string, AnimGroup>();
	protected Dictionary<string, AnimGroupChain> dictGroupChain = new Dictionary<string, AnimGroupChain>();
	protected Dictionary<string, AnimMove> dictMove = new Dictionary<string, AnimMove>();
	protected Dictionary<string, AnimSound> dictSound = new Dictionary<string, AnimSound>();

	public ActorModelDef(string id) {
		this.id = id;
	}

	public void addAnimGroup(AnimGroup grp) {
		if (!dictGroup.ContainsKey(grp.name)) {
			dictGroup.Add(grp.name, grp);
		}
	}

	public void addAnimGroupChain(AnimGroupChain chain) {
		if (!dictGroupChain.ContainsKey(chain.name)) {
			dictGroupChain.Add(chain.name, chain);
		}
	}

	public void addAnimMove(string name, AnimMove move) {
		dictMove[name] = move;
	}

	public void addAnimSound(string name, AnimSound sound) {
		dictSound[name] = sound;
	}

	public bool hasGroup(string name) {
		return getGroup(name) != null;
	}

	public AnimGroup getGroup(string name) {
		return get(dictGroup, name);
	}

	public AnimGroupChain getGroupChain(string name) {
		return get(dictGroupChain, name);
	}

	public AnimMove getAnimMove(string name) {
		return get(dictMove, name);
	}

	public AnimSound getAnimSound(string name) {
		return get(dictSound, name);
	}

	static T get<T>(Dictionary<string, T> dict, string name) where T : class {
		T t = null;
		if (name != null) {
			dict.TryGetValue(name, out t);
		}
		return t;
	}
}
