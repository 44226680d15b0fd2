/*
 * Holds the two images a skill gauge segment switches between.
 */
using UnityEngine.UI;
using UnityEngine;

public class SkillGauge : MonoBehaviour
{
	public Image _offImg;

	public Image _onImg;
}
