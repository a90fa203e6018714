/*
 * Holds scenario display constants: offsets and scales for a character's base sprite, one
 * face-offset X/Y pair per face variant, two-digit codes for the base and each expression, and
 * lowercase character keys.
 */
using UnityEngine;

public class ConstScenario{
	
	/// <summary>
	/// There are two base layouts, plain and costumed, and each has its own Y offset and scale.
	/// </summary>
	public const float OFFSET_BASE_Y = -1.3f;
	public const float SCALE_BASE = 1.2f;
	public const float OFFSET_COSTUMED_BASE_Y = -2.5f;
	public const float SCALE_COSTUMED_BASE = 1.0f;
	
	/// <summary>
	/// Face offsets come in X/Y pairs. The two HINANO entries have separate pairs for their kid and
	/// adult forms.
	/// </summary>
	public const float OFFSET_FACE_EMIKA_X = 0.11f;
	public const float OFFSET_FACE_EMIKA_Y = 3.15f;
	
	public const float OFFSET_FACE_SERINA_X = 0.126f;
	public const float OFFSET_FACE_SERINA_Y = 2.362f;
	
	public const float OFFSET_FACE_YURI_X = 0.54f;
	public const float OFFSET_FACE_YURI_Y = 3.68f;
	
	public const float OFFSET_FACE_SAKURA_X = 0.23f;
	public const float OFFSET_FACE_SAKURA_Y = 2.7f;
	
	public const float OFFSET_FACE_MIZUKI_X = -0.15f;
	public const float OFFSET_FACE_MIZUKI_Y = 2.8f;
	
	public const float OFFSET_FACE_REN_X = -0.79f;
	public const float OFFSET_FACE_REN_Y = 3.41f;
	
	public const float OFFSET_FACE_HINANO_KID_X = 0.15f;
	public const float OFFSET_FACE_HINANO_KID_Y = 1.03f;
	
	public const float OFFSET_FACE_HINANO_ADULT_X = 0.15f;
	public const float OFFSET_FACE_HINANO_ADULT_Y = 3.06f;
	
	
	/// <summary>
	/// Codes are zero-padded two-digit strings; the base uses "00" and the expressions run from
	/// "01" to "07".
	/// </summary>
	public const string BASE_NUM = "00";
	public const string FACE_NORMAL = "01";
	public const string FACE_SMILE = "02";
	public const string FACE_SAD = "03";
	public const string FACE_ANGRY = "04";
	public const string FACE_SURPRISED = "05";
	public const string FACE_SHAME = "06";
	public const string FACE_AMAZED = "07";
	
	public const string EMIKA = "emika";
	public const string SERINA = "serina";
	public const string YURI = "yuri";
	public const string SAKURA = "sakura";
	public const string MIZUKI = "mizuki";
	public const string REN = "ren";
	public const string HINANO_RORI = "hinanoRori";
	public const string HINANO_ADULT = "hinano";
}
