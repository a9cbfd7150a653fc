/*
 * At Start, spawns the real HeroSkillButton prefab under this object's parent at the same
 * position, passes on the configured skill type, category and links, then destroys itself.
 */
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class HeroSkillButtonSimple : MonoBehaviour
{
	public HeroSkillType heroSkillType;
	public HeroSkillCategoryType heroSkillCategoryType;
    public Image[] links;
	public GameObject buttonPrefab;

	void Start()
	{
		GameObject newButton = UnityUtils.InstantiateFromPrefab(buttonPrefab, gameObject.transform.parent);
		HeroSkillButton simple = newButton.GetComponent<HeroSkillButton>();
		newButton.transform.position = gameObject.transform.position;
		simple.Init(heroSkillType, heroSkillCategoryType, this.links);
		Destroy(gameObject);
	}
}
