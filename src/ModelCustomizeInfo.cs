/*
 * Scene component of the character-creation screen: the male and female base models and the head models the
 * player can pick from (ChooseModelPanel cycles through them).
 */
using UnityEngine;

public class ModelCustomizeInfo : MonoBehaviour
{
	public GameObject maleModel;
	public GameObject femaleModel;
	public GameObject[] maleModelHeads;
	public GameObject[] femaleModelHeads;
}
