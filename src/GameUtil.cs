/*
 * Static helpers: find a descendant by name (exactly, or by a case-insensitive name prefix), set
 * the layer or active state of a hierarchy, switch all lights and particle effects under an object
 * on or off, hide trail renderers, bool <-> int for PlayerPrefs, a random value within a fraction
 * of a base value, a random point in bounds, and a screen delta as a fraction of the screen size.
 */
using UnityEngine;

public static class GameUtil
{
	public static Transform FindTFromBase(GameObject root, string name)
	{
		return findT(root.transform, name, false);
	}

	public static GameObject FindFromBase(GameObject root, string name)
	{
		Transform t = findT(root.transform, name, false);
		return t != null ? t.gameObject : null;
	}

	// "abc" also matches "ABC_xxx"
	public static Transform FindTFromBaseWildcard(GameObject root, string name)
	{
		return findT(root.transform, name, true);
	}

	private static Transform findT(Transform t, string name, bool wildcard)
	{
		if (wildcard ? t.name.StartsWith(name, System.StringComparison.OrdinalIgnoreCase) : t.name == name)
		{
			return t;
		}
		foreach (Transform child in t)
		{
			Transform found = findT(child, name, wildcard);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static void setLayerRecursively(GameObject root, int layer)
	{
		root.layer = layer;
		foreach (Transform child in root.transform)
		{
			setLayerRecursively(child.gameObject, layer);
		}
	}

	public static void setActiveState(GameObject obj, bool active)
	{
		obj.SetActive(active);
	}

	public static void setActiveRecursively(Transform root, bool active)
	{
		root.gameObject.SetActiveRecursively(active);
	}

	public static void enableAllLights(GameObject root)
	{
		setLights(root, true);
	}

	public static void disableAllLights(GameObject root)
	{
		setLights(root, false);
	}

	private static void setLights(GameObject root, bool on)
	{
		foreach (Light l in root.GetComponentsInChildren<Light>(true))
		{
			l.enabled = on;
		}
	}

	public static void enableAllParticleEffects(GameObject root)
	{
		setParticles(root, true);
	}

	public static void disableAllParticleEffects(GameObject root)
	{
		setParticles(root, false);
	}

	private static void setParticles(GameObject root, bool on)
	{
		foreach (ParticleEmitter pe in root.GetComponentsInChildren<ParticleEmitter>(true))
		{
			pe.emit = on;
		}
		foreach (ParticleSystem ps in root.GetComponentsInChildren<ParticleSystem>(true))
		{
			ps.enableEmission = on;
		}
	}

	public static void hideAllTrailRenderers(GameObject root)
	{
		foreach (TrailRenderer tr in root.GetComponentsInChildren<TrailRenderer>(true))
		{
			tr.enabled = false;
		}
	}

	public static int convertBoolToInt(bool b)
	{
		return b ? 1 : 0;
	}

	public static bool convertIntToBool(int i)
	{
		return i != 0;
	}

	// value plus or minus up to variance (a fraction of value)
	public static float getRandomVariance(float value, float variance)
	{
		return value + value * Random.Range(-variance, variance);
	}

	public static Vector3 getRandomPosInBounds(Bounds b)
	{
		return new Vector3(Random.Range(b.min.x, b.max.x), Random.Range(b.min.y, b.max.y), Random.Range(b.min.z, b.max.z));
	}

	public static Vector2 getPosDeltaScreenPercent(Vector2 posDelta)
	{
		return new Vector2(posDelta.x / Screen.width, posDelta.y / Screen.height);
	}
}
