using UnityEngine;

// Referenced only as an inspector field (MonsterManager.alertTextBlinkActionText).
public class BlinkActionText : MonoBehaviour
{
}
