/*
 * Caches, in Awake, the ParamSettingCtrl on the object named ParamSettings, for MonsterManager to
 * read.
 */
using UnityEngine;

public class ParamSettingManager : MonoBehaviour {
	public ParamSettingCtrl _paramSettingCtrl;

  /// <summary>
  /// Awake this instance.
  /// </summary>
  void Awake () {
    GameObject _param = GameObject.Find("ParamSettings");
    _paramSettingCtrl = _param.GetComponent<ParamSettingCtrl>();
  }
}
