/*
 * Carries the attribute, color and impact value of an explosion and applies damage when it touches
 * a monster. Collisions arrive through RedirectedOnTriggerEnter rather than Unity's own trigger
 * callback.
 */
using UnityEngine;





public class ImpactExplosion : MonoBehaviour
{
	public void setAttribute(ConstValues.ATTRIBUTE pAttribute)
	{
		attribute = (pAttribute);
	}

	public void setColor(Color pColor)
	{
		if (GetComponent<SpriteRenderer>() != null)
		{
			GetComponent<SpriteRenderer>().color = pColor;
		}
		else
		{
			// Without a SpriteRenderer, the color goes to the material's _EmisColor property
			// instead.
			gameObject.renderer.material.SetColor("_EmisColor", pColor);
		}

	}


	void setImpact(float pValue)
	{
		impactValue = pValue;
	}

	public ConstValues.ATTRIBUTE attribute;

	public float impactValue;

	public SpriteRenderer _SpriteRenderer;

	public int getAttribute()
	{
		return (int)attribute;
	}

	void RedirectedOnTriggerEnter(Collider collider)
	{

		Debug.Log("RedirectedOnTriggerEnter" + collider.gameObject);
		if (collider.gameObject.tag == "Monsters" || collider.gameObject.tag == "Bullets")
		{
			GameObject colObj = collider.gameObject;

			// Objects tagged Bullets pass the first check, but only Monsters take any action.
			if (colObj.tag == "Monsters")
			{
				Transform monstersParent = colObj.transform.parent;
				BattleMonsterBase monster = monstersParent.parent.gameObject.GetComponent<BattleMonsterBase>();

				// Unlike a frame hit, the explosion passes itself to the monster.
				float resDealType = monster.hitExp(attribute, impactValue, this.gameObject);

				Debug.Log("number is... " + resDealType);

				Debug.Log("name is... " + monster);
			}
		}

	}

	void RedirectedOnTriggerStay(Collider collider)
	{
	}
	
}
